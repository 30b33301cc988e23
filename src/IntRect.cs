/*
 * Integer rectangle stored as origin plus size, with edge accessors, half-open containment, value
 * equality and implicit conversion to Rect. Intersect narrows a working copy rect by rect and
 * gives null once any rect fails to overlap.
 */
using System;
using UnityEngine;

[Serializable()]
public struct IntRect
{
	public int x;
	public int y;
	public int width;
	public int height;

	public IntRect(IntRect source) : this(source.x, source.y, source.width, source.height) {}

	public IntRect (int x, int y, int width, int height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
	
	public int xMin {
		get {
			return x;
		}
		set {
			// Moves the left edge while keeping the right edge fixed, so width is computed before
			// x changes: x 2, width 5, set to 4 gives x 4, width 3.
			width = xMax - value;
			x = value;
		}
	}
	
	public int xMax {
		get {
			return x + width;
		}
		set {
			width = value - x;
		}
	}
	
	public int yMin {
		get {
			return y;
		}
		set {
			height = yMax - value;
			y = value;
		}
	}
	
	public int yMax {
		get {
			return y + height;
		}
		set {
			height = value - y;
		}
	}
	
	public Vector2 center {
		get {
			return new Vector2(x + width * .5f, y + height * .5f);
		}
		set {
			// Keeps the size and moves the origin, rounding to whole units.
			x = Mathf.RoundToInt(value.x - width * .5f);
			y = Mathf.RoundToInt(value.y - height * .5f);
		}
	}
	
	public bool Contains (Vector2 p) => Contains(p.x, p.y);
	public bool Contains (float x, float y) {
		// Right and top edges are excluded, so a rect with x 0 and width 10 holds 9.5 but not 10.
		return x >= xMin && x < xMax && y >= yMin && y < yMax;
	}

	/// <summary>
	/// The overlap of this rect with all given rects, or null as soon as one does not overlap.
	/// </summary>
	public IntRect? Intersect(params IntRect[] rects)
	{
		IntRect me = new IntRect(this);

		foreach(var r in rects) {
			// Edges that merely touch do not count as overlap. Otherwise each edge of r lying
			// strictly inside the working rect replaces that edge, so (0,0,10,10) and (5,5,10,10)
			// give (5,5,5,5).
			if(r.xMin < me.xMax && r.xMax > me.xMin && r.yMin < me.yMax && r.yMax > me.yMin) {
				if(r.xMin > me.xMin && r.xMin < me.xMax) me.xMin = r.xMin;
				if(r.xMax > me.xMin && r.xMax < me.xMax) me.xMax = r.xMax;
				if(r.yMin > me.yMin && r.yMin < me.yMax) me.yMin = r.yMin;
				if(r.yMax > me.yMin && r.yMax < me.yMax) me.yMax = r.yMax;
			} else {
				return null;
			}
		}

		return me;
	}
	
	public static IntRect MinMaxRect (int left, int top, int right, int bottom) {
        return new IntRect(left, top, right - left, bottom - top);
    }
	public override string ToString () {
		return String.Format("[IntRect: x={0}, y={1}, w={2}, h={3}]", x, y, width, height);
	}

	public override int GetHashCode() => base.GetHashCode();

	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;
		if (obj is IntRect)
			return this == (IntRect)obj;
		else
			return false;
	}
	
	public static bool operator == (IntRect a, IntRect b) {
		return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
	}
	
	public static bool operator != (IntRect a, IntRect b) {
		return !(a == b);
	}

	public static implicit operator Rect(IntRect r) => new Rect(r.x, r.y, r.width, r.height);
}
