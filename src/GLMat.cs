/*
 * Lazily builds and caches three untextured materials from inline fixed-function shader source,
 * for immediate-mode GL drawing: plain white, vertex-coloured with alpha blending, and
 * vertex-coloured with depth testing off so it draws over everything. None of them writes depth.
 * Each is created on first access and is rebuilt if the cached material has been destroyed, since
 * Unity's null check is true for destroyed objects.
 */
using UnityEngine;

public static class GLMat
{
	private static Material _whiteMat;
	private static Material _vertexColorMat;
	private static Material _vertexColorMatOnTop;

	public static Material whiteMat
	{
		get
		{
			if (_whiteMat == null)
			{
				_whiteMat = new Material(
@"
Shader ""Hidden/GUIVTX"" 
{
	SubShader 
	{
		ZWrite Off
		BindChannels { Bind ""Vertex"", vertex } 
		Pass { SetTexture [_] { constantColor(1,1,1,1) combine constant } }
	}
}");
			}
			return _whiteMat;
		}
	}

	public static Material vertexColorMat
	{
		get
		{
			if (_vertexColorMat == null)
			{
				_vertexColorMat = new Material(
@"
Shader ""Hidden/GUIVTX"" 
{
	SubShader 
	{ 
		ZWrite Off
		BindChannels { Bind ""Vertex"", vertex Bind ""Color"", color } 
		Blend SrcAlpha OneMinusSrcAlpha
		Pass { SetTexture [_] { combine primary } }
	}
}");
			}
			return _vertexColorMat;
		}
	}

	public static Material vertexColorMatOnTop
	{
		get
		{
			if (_vertexColorMatOnTop == null)
			{
				_vertexColorMatOnTop = new Material(
@"
Shader ""Hidden/GUIVTX"" 
{
	SubShader 
	{
		ZTest Off 
		ZWrite Off
		BindChannels { Bind ""Vertex"", vertex Bind ""Color"", color } 
		Blend SrcAlpha OneMinusSrcAlpha
		Pass { SetTexture [_] { combine primary } }
	}
}");
			}
			return _vertexColorMatOnTop;
		}
	}
}
