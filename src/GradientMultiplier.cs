/*
 * Camera image effect that multiplies the rendered image by a vertical color gradient running from
 * bottom to top. The gradient texture is rebuilt lazily whenever the colors or the size change. A
 * fixed-function shader, built from source at runtime, does the multiply in a single blit. The
 * material is shared by all instances and destroyed on disable, then recreated on next use.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/GradientMultiplier")]
public class GradientMultiplier : MonoBehaviour {

    public Color top;
    public Color bottom;
    public int gradientSize = 32;
    private Color _gt = Color.clear;
    private Color _gb = Color.clear;
    private int _gs = -1;
    private Texture2D _grad;
    
    private Texture2D gradient {
        get {
            // Rebuilds only when a color or the size differs from the cached copies, or when the
            // texture is missing; the old texture is destroyed first so it does not pile up.
            if (top != _gt || bottom != _gb || _grad == null || _gs != gradientSize) {
                if (_grad != null)
                    DestroyImmediate(_grad);
                _grad = new Texture2D (1, gradientSize, TextureFormat.ARGB32, false);
                var colors = new Color[gradientSize];
                for (var i = 0; i < gradientSize; i++) {
                    // Row 0 is bottom and the last row is top; with size 32, row 16 gets t =
                    // 16/31, about 0.52.
                    colors[i] = Color.Lerp (bottom, top, i / (gradientSize - 1.0f));
                }
                _grad.SetPixels(colors);
                _grad.Apply();
                _gt = top;
                _gb = bottom;
                _gs = gradientSize;
            }
            return _grad;
        }
    }

	private static string matString =
		"Shader \"GradientBlend\" {\n" +
		"\tProperties\n" +
		"\t{ \n" +
		"\t\t_MainTex\t(\"\", any)\t= \"\" {} \n" +
		"\t\t_Gradient\t(\"\", any)\t= \"\" {}\n" +
		"\t}\n" +
		"\tSubShader \n" +
		"\t{\n" +
		"\t\tPass \n" +
		"\t\t{\n" +
		"\t\t\tZTest Always Cull Off ZWrite Off Fog { Mode Off }\n" +
		"\t\t\tSetTexture [_MainTex] {combine texture}\n" +
		"\t\t\tSetTexture [_Gradient] {combine texture * previous}\n" +
		"\t\t}\n" +
		"\t}\n" +
		"\tFallback off\n" +
		"}";

	private static Material m_Material;
	protected static Material material {
		get {
			if (m_Material == null) {
				m_Material = new Material(matString);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
				m_Material.shader.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

   protected void OnDisable() {
       if (m_Material) {
           DestroyImmediate(m_Material.shader);
           DestroyImmediate(m_Material);
       }
   }
	
	protected void Start() {
	    if (!SystemInfo.supportsImageEffects) {
	        enabled = false;
	        return;
	    }
	    if (!material.shader.isSupported) {
	        enabled = false;
	        return;
	    }
	}
	
	// Called by the camera to apply the image effect
	public void OnRenderImage (RenderTexture source, RenderTexture destination) {
		// source is read
		// destination is write 
		material.SetTexture("_Gradient", gradient);
		// Runs the shader over the whole frame, writing the product into destination.
		Graphics.Blit(source, destination, material);	
	}
}
