// Stand-in for the Unity engine's rendering, particles, lights, animation, immediate-mode GUI and Android bridge: objects keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum HideFlags { None = 0, HideAndDontSave = 61 }
	public enum TextureFormat { ARGB32 = 5 }
	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3 }
	public enum LightType { Spot, Directional, Point }

	[Serializable]
	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color32(Color c) { return new Color32((byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255f)); }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
	}

	// Keeps its pixels; an image loaded from bytes keeps those bytes and its PNG size (its pixels are not decoded).
	public class Texture2D : Texture {
		Color[] pixels;
		byte[] image;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		/// <summary>
		/// The format and mipmap arguments are ignored here, and pixels are always kept as Color
		/// values; Unity stores the texture in the format asked for.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
		// A texture asset read by Resources: a blank one-pixel placeholder.
		Texture2D() : this(1, 1) { }
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; image = null; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		// Reads from the active render target, which holds no drawing: the pixels read are clear.
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height) SetPixel(destX + x, destY + y, Color.clear);
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); image = null; }
		public Color32[] GetPixels32() { return Array.ConvertAll(pixels, c => (Color32)c); }
		public void SetPixels32(Color32[] colors) { SetPixels(Array.ConvertAll(colors, c => (Color)c)); }
		/// <summary>
		/// Apply does nothing here, unlike Unity, which uploads the pixels set so far to the GPU.
		/// </summary>
		public void Apply() { }
		public bool LoadImage(byte[] data) {
			bool png = data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			// A JPEG is accepted here but keeps the texture's earlier size, while Unity resizes
			// the texture to the image it decodes.
			if (!png && !(data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8)) return false;
			if (png) Resize(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
			image = data;
			return true;
		}
		// A loaded PNG gives its bytes back; pixels are written as an RGBA PNG, rows from the top.
		public byte[] EncodeToPNG() {
			if (image != null && image[0] == 0x89) return image;
			var raw = new System.IO.MemoryStream();
			using (var zlib = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--) {
					zlib.WriteByte(0);
					for (int x = 0; x < width; x++) {
						Color32 c = pixels[y * width + x];
						zlib.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4);
					}
				}
			var png = new System.IO.MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(System.IO.Stream png, string type, byte[] data) {
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			png.Write(head, 0, 8);
			png.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			byte[] end = new byte[4];
			BigEndian(end, 0, ~crc);
			png.Write(end, 0, 4);
		}
	}

	// A render target: nothing is drawn into it, so what is read from it stays clear.
	public class RenderTexture : Texture {
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Shader : Object {
		internal static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
		// Nothing is rendered, so no shader runs.
		public bool isSupported { get { return false; } }
		public static void SetGlobalVector(string propertyName, Vector4 vector) { globals[propertyName] = vector; }
	}

	public class Material : Object {
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(string contents) { shader = new Shader(); }
		// A material asset in Resources (a placeholder) is made through this.
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; properties = new Dictionary<string, object>(source.properties); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
		public void SetTextureScale(string propertyName, Vector2 scale) { properties[propertyName + "_ST"] = scale; }
		public bool SetPass(int pass) { return true; }
	}

	public class Mesh : Object {
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Color[] colors { get; set; } = new Color[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }
		internal int[] indices = new int[0];
		internal MeshTopology topology;
		/// <summary>
		/// The submesh argument is ignored, so a later call replaces the indices set by any earlier
		/// one; Unity keeps a separate index list for each submesh.
		/// </summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { this.indices = indices; this.topology = topology; }
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Renderer : Component {
		public bool enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		// A renderer without a material (missing art) gets a blank one.
		public Material material {
			get { if (m_Materials.Length == 0) m_Materials = new Material[] { new Material((Shader)null) }; return m_Materials[0]; }
			set { m_Materials = new Material[] { value }; }
		}
		/// <summary>
		/// Both getters return the same Material objects in a new array, whereas Unity's materials
		/// getter gives the renderer its own copies of shared materials.
		/// </summary>
		public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
		/// <summary>
		/// A zero-size box at the transform's position, where Unity gives the world-space box
		/// around what the renderer draws.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		public bool useWorldSpace = true;
		internal Vector3[] positions = new Vector3[0];
		internal float startWidth = 1f, endWidth = 1f;
		internal Color startColor = Color.white, endColor = Color.white;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Light : Behaviour {
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
	}

	// No particles are simulated, so none are alive.
	public class ParticleSystem : Component {
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public int particleCount { get { return 0; } }
		public void Emit(int count) { }
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
		public float minSize, maxSize;
		public int particleCount { get { return 0; } }
	}

	public class ParticleRenderer : Renderer { }

	public class Animator : Behaviour {
		internal readonly List<string> triggers = new List<string>();
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	// The Android bridge: not on this platform, so calls only log.
	public class AndroidJavaObject { }
	public class AndroidJavaClass : AndroidJavaObject {
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args) { Debug.Log("AndroidJavaClass " + className + "." + methodName + ": not on Android"); }
		public T GetStatic<T>(string fieldName) { return default(T); }
	}

	/// <summary>
	/// Every GL call here is empty, unlike Unity, where these calls draw immediate-mode geometry;
	/// Graphics and Gizmos below likewise draw nothing.
	/// </summary>
	public static class GL {
		public const int LINES = 1, TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void TexCoord2(float x, float y) { }
		public static void TexCoord3(float x, float y, float z) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void LoadOrtho() { }
	}

	public static class Graphics {
		public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}

	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class SystemInfo {
		/// <summary>
		/// These are fixed answers here, where Unity reports what the running device supports.
		/// </summary>
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsRenderTextures { get { return true; } }
	}
}
