/*
 * Immediate-mode GL helpers for outlines, dashes, rings, pie slices, a quad, a diamond and an
 * arrow. Every method opens and closes its own GL.Begin/GL.End batch, so the caller sets a
 * material pass first (CircleGizmo uses GLMat.whiteMat). A colour, when one is given, is applied
 * once per batch; otherwise the current GL colour stays.
 */
using UnityEngine;

public static class GLUtils
{
	/// <summary>
	/// Draws the four corner brackets of a rectangle centred on position, with size as half
	/// extents. Each side is a two-dash dotted line, so only a dash at each end of every side
	/// appears.
	/// </summary>
	public static void DrawSquareReticle(Vector2 position, Vector2 size, float dotWidth, float dotLenght, Color? color = null)
	{
		Vector2 start = position + Vector2.up * size.y - Vector2.right * size.x;
		Vector2 toRight = position + Vector2.up * size.y + Vector2.right * size.x;
		Vector2 toBottomLeft = position - Vector2.up * size.y - Vector2.right * size.x;
		Vector2 toBottomRight = position - Vector2.up * size.y + Vector2.right * size.x;

		float dotOffset = dotWidth * 0.5f;

		// Each side runs half a dash width past both corners so the horizontal and vertical dashes
		// overlap into a closed corner.
		DrawDottedLine(start - Vector2.right * dotOffset, toRight + Vector2.right * dotOffset, 2, dotWidth, dotLenght, color);
		DrawDottedLine(toRight + Vector2.up * dotOffset, toBottomRight - Vector2.up * dotOffset, 2, dotWidth, dotLenght, color);
		DrawDottedLine(toBottomLeft - Vector2.right * dotOffset, toBottomRight + Vector2.right * dotOffset, 2, dotWidth, dotLenght, color);
		DrawDottedLine(start + Vector2.up * dotOffset, toBottomLeft - Vector2.up * dotOffset, 2, dotWidth, dotLenght, color);
	}

	public static void DrawDottedEllipse(Math2D.Ellipse ellipse, float dotsPerMeter, float dotWidth, float dotLenght, Color? color = null)
	{
		// The dash count is the circumference times the density, rounded: circumference 31.4 at 2
		// per metre gives 63 dashes.
		DrawDottedEllipse(ellipse, Mathf.RoundToInt(ellipse.circumferance * dotsPerMeter), dotWidth, dotLenght, color);
	}

	public static void DrawDottedEllipse(Math2D.Ellipse ellipse, int numDots, float dotWidth, float dotLenght, Color? color = null)
	{
		GL.Begin(GL.QUADS);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		float circumferance = ellipse.circumferance;
		// On the closed loop there are as many gaps as dashes; circumference 10 with 5 dashes of
		// length 1 leaves gaps of 1.
		float dotPadding = (circumferance - numDots * dotLenght) / numDots;
		float halfWidth = dotWidth / 2f;
		float sign = -1;
		float offset = 0;

		for (int c = 0; c < numDots * 2; c++)
		{
			// The offset advances before each vertex pair, gap first, so in that example the first
			// dash spans 1 to 2 and the last ends exactly at the full circumference.
			offset += sign > 0 ? dotLenght : dotPadding;
			float t = offset / circumferance;

			Vector2 point = Math2D.PointOnEllipse(ellipse, t);
			Vector2 n = Math2D.NormalOfEllipse(ellipse,t);

			float a = sign > 0 ? 1 : 0;
			float b = sign * -1 > 0 ? 1 : 0;

			// Flipping sign each step emits the start pair plus-side then minus-side and the end
			// pair the reverse, so every four vertices walk around one quad instead of crossing
			// it.
			Vector2 pt = point - n * sign * halfWidth;
			GL.TexCoord2(a, a);
			GL.Vertex(new Vector3(pt.x, 0, pt.y));

			Vector2 pt2 = point + n * sign * halfWidth;
			GL.TexCoord2(b, a);
			GL.Vertex(new Vector3(pt2.x, 0, pt2.y));

			sign *= -1;
		}

		GL.End();
	}

	public static void DrawDottedLine(Vector2 a, Vector2 b, int numDots, float dotWidth, float dotLenght, Color? color = null)
	{
		GL.Begin(GL.QUADS);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		Vector2 dir = b - a;
		float magnitude = dir.magnitude;
		Vector2 norm = dir / magnitude;
		Vector2 n = Math2D.Right(norm);
		// Dashes are pinned to both endpoints, so there is one gap fewer than there are dashes:
		// length 10 with 2 dashes of 2 gives one gap of 6 (dashes 0–2 and 8–10). numDots must be
		// at least 2.
		float dotPadding = (magnitude - numDots * dotLenght) / (numDots - 1);
		float halfWidth = dotWidth / 2f;
		float sign = -1;
		float offset = 0;

		for (int c = 0; c < numDots * 2; c++)
		{
			float t = offset / magnitude;

			Vector2 point = Vector2.Lerp(a, b, t);
			float x = sign > 0 ? 1 : 0;
			float y = sign * -1 > 0 ? 1 : 0;

			Vector2 pt = point - n * sign * halfWidth;
			GL.TexCoord2(x, x);
			GL.Vertex(new Vector3(pt.x, 0, pt.y));

			Vector2 pt2 = point + n * sign * halfWidth;
			GL.TexCoord2(y, x);
			GL.Vertex(new Vector3(pt2.x, 0, pt2.y));

			sign *= -1;
			// The offset advances after each pair, so the first dash begins exactly at a.
			offset += sign > 0 ? dotLenght : dotPadding;
		}

		GL.End();
	}

	/// <summary>
	/// Fills a wedge between startDistance and endDistance, centred on direction, with angle as a
	/// fraction of a full turn (times 360 for Math2D.Rotate). The strip alternates inner and outer
	/// vertices, so each triangle bridges the two radii. u follows the arc; v is 0 inside and 1
	/// outside.
	/// </summary>
	public static void DrawPieSlice(Vector2 center, Vector2 direction, float startDistance, float endDistance, float angle, float angleStep = 0.01f, Color? color = null)
	{
		GL.Begin(GL.TRIANGLE_STRIP);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		float halfAngle = angle * 0.5f;
		GL.TexCoord2(0, 1);
		GL.Vertex((center + Math2D.Rotate(direction, -halfAngle * 360) * endDistance).x0y());

		int divisions = Mathf.RoundToInt(1 / angleStep);
		bool outside = false;

		for (int c = 0; c <= divisions; c++)
		{
			float t = c / (float)divisions;
			float currAngle = Mathf.Lerp(-halfAngle, halfAngle, t) * 360;

			GL.TexCoord2(t, outside ? 1 : 0);
			GL.Vertex((center + Math2D.Rotate(direction, currAngle) * (outside ? endDistance : startDistance)).x0y());

			outside = !outside;
		}

		// With an even division count (0.01 gives 100) the loop ends on an inner vertex, so this
		// closing vertex lands on the outer edge, matching the leading outer vertex.
		GL.TexCoord2(1, outside ? 1 : 0);
		GL.Vertex((center + Math2D.Rotate(direction, halfAngle * 360) * (outside ? endDistance : startDistance)).x0y());

		GL.End();
	}

	public static void DrawFilledCircle(Vector2 center, float radius, float angleStep = 0.01f, Color? color = null)
	{
		// A full-turn slice with zero inner distance fans out from the centre and fills the disc.
		DrawPieSlice(center, Vector2.up, 0, radius, 1, angleStep, color);
	}

	public static void DrawCircle(Math2D.Circle circle, float angleStep = 0.01f, Color? color = null)
	{
		GL.Begin(GL.LINES);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		Vector2 start = Math2D.PointOnCircle(circle, 0);
		Vector2 last = start;

		// The first pass draws a zero-length segment. Accumulated float steps need not land
		// exactly on 1, and the closing segment back to start covers whatever arc remains.
		for (float angle = 0; angle <= 1; angle += angleStep)
		{
			Vector2 point = Math2D.PointOnCircle(circle, angle);
			GL.Vertex(last.x0y());
			GL.Vertex(point.x0y());
			last = point;
		}

		GL.Vertex(last.x0y());
		GL.Vertex(start.x0y());

		GL.End();
	}

	public static void DrawEllipse(Math2D.Ellipse ellipse, float angleStep = 0.01f)
	{
		GL.Begin(GL.LINES);

		Vector2 start = Math2D.PointOnEllipse(ellipse, 0);
		Vector2 last = start;

		for (float angle = 0; angle <= 1; angle += angleStep)
		{
			Vector2 point = Math2D.PointOnEllipse(ellipse, angle);
			GL.Vertex(last.x0y());
			GL.Vertex(point.x0y());
			last = point;
		}

		GL.Vertex(last.x0y());
		GL.Vertex(start.x0y());

		GL.End();
	}

	public static void DrawBand(Vector2 center, float radius, float width, float angleStep = 0.01f, Color? color = null)
	{
		GL.Begin(GL.TRIANGLE_STRIP);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		float outside = -1;
		int divisions = Mathf.RoundToInt(1 / angleStep);

		// c runs from -1 to divisions+1 with t clamped, so both ends of the seam get an outer and
		// an inner vertex and the ring closes. Odd c lie at radius+width and even c at
		// radius-width: for radius 5 and width 0.5, that is 5.5 and 4.5.
		for (int c = -1; c <= divisions + 1; c++)
		{
			float t = Mathf.Clamp01(c / (float)divisions);
			Vector2 dir = Math2D.Rotate(Vector2.up, t * 360);
			Vector2 center_dir = center + dir * radius;
			GL.Vertex((center_dir + dir * width * (outside *= -1)).x0y());
		}

		GL.End();
	}

	public static void DrawEllipseBand(Math2D.Ellipse ellipse, float width, float angleStep = 0.01f, Color? color = null)
	{
		GL.Begin(GL.TRIANGLE_STRIP);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		float outside = -1;
		int divisions = Mathf.RoundToInt(1 / angleStep);

		for (int c = -1; c <= divisions + 1; c++)
		{
			float t = Mathf.Clamp01(c / (float)divisions);
			Vector2 p = Math2D.PointOnEllipse(ellipse, t);
			Vector2 n = Math2D.NormalOfEllipse(ellipse, t);
			GL.Vertex((p + n * width * (outside *= -1)).x0y());
		}

		GL.End();
	}

	public static void DrawQuad(Vector3 pos, Vector3 direction, Vector2 size, Color? color = null)
	{
		GL.PushMatrix();

		// Scales a unit quad lying in its local XZ plane by size.x sideways and size.y along
		// direction, then places it at pos. PushMatrix and PopMatrix keep this transform from
		// affecting later draws.
		GL.MultMatrix(Matrix4x4.TRS(pos, Quaternion.LookRotation(direction), new Vector3(size.x, 1, size.y)));
		GL.Begin(GL.QUADS);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		GL.TexCoord2(0, 0);
		GL.Vertex3(-0.5f, 0, 0.5f);

		GL.TexCoord2(1, 0);
		GL.Vertex3(0.5f, 0, 0.5f);

		GL.TexCoord2(1, 1);
		GL.Vertex3(0.5f, 0, -0.5f);

		GL.TexCoord2(0, 1);
		GL.Vertex3(-0.5f, 0, -0.5f);

		GL.End();

		GL.PopMatrix();
	}

	public static void DrawDiamond(Vector3 pos, float radius, Color? color = null)
	{
		// Six points at ±radius on each axis form an octahedron around pos. Four triangles share
		// the top point and four share the bottom point.
		Vector3 forward = new Vector3(0, radius, 0);
		Vector3 left = new Vector3(radius, 0, 0);
		Vector3 back = new Vector3(0, 0, radius);
		Vector3 right = new Vector3(-radius, 0, 0);
		Vector3 bottom = new Vector3(0, -radius, 0);
		Vector3 forward_bottom = new Vector3(0, 0, -radius);

		GL.PushMatrix();

		GL.MultMatrix(Matrix4x4.TRS(pos, Quaternion.identity, Vector3.one));
		GL.Begin(GL.TRIANGLES);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		GL.Vertex(forward);
		GL.Vertex(left);
		GL.Vertex(back);

		GL.Vertex(forward);
		GL.Vertex(back);
		GL.Vertex(right);

		GL.Vertex(forward);
		GL.Vertex(right);
		GL.Vertex(forward_bottom);

		GL.Vertex(forward);
		GL.Vertex(forward_bottom);
		GL.Vertex(left);


		GL.Vertex(bottom);
		GL.Vertex(back);
		GL.Vertex(left);

		GL.Vertex(bottom);
		GL.Vertex(right);
		GL.Vertex(back);

		GL.Vertex(bottom);
		GL.Vertex(forward_bottom);
		GL.Vertex(right);
		
		GL.Vertex(bottom);
		GL.Vertex(left);
		GL.Vertex(forward_bottom);

		GL.End();

		GL.PopMatrix();
	}

	public static void DrawArrow(Vector2 center, Vector2 direction, float angel, float size, Color? color = null)
	{
		GL.Begin(GL.TRIANGLES);

		if (color != null)
		{
			GL.Color(color.Value);
		}

		// Before rotation by angel, the tip is at (-size/2, 0), the wings at (size/2, ±size/2) and
		// the notch at (size/4, 0). Size 2 gives tip (-1,0), wings (1,±1) and notch (0.5,0).
		Vector2 left = new Vector2(-size / 2, 0);
		Vector2 right = new Vector2(size / 4, 0);
		Vector2 forward = new Vector2(size / 2, size / 2);
		Vector2 back = new Vector2(size / 2, -size / 2);

		GL.Vertex((center + Math2D.Rotate(left, angel)).x0y());
		GL.Vertex((center + Math2D.Rotate(forward, angel)).x0y());
		GL.Vertex((center + Math2D.Rotate(right, angel)).x0y());

		GL.Vertex((center + Math2D.Rotate(left, angel)).x0y());
		GL.Vertex((center + Math2D.Rotate(right, angel)).x0y());
		GL.Vertex((center + Math2D.Rotate(back, angel)).x0y());

		GL.End();
	}
}
