using System;
using UnityEngine;

/// <summary>
/// A colour by hue, saturation, brightness and alpha, each from 0 to 1. The player colours are
/// kept and picked in this form and turned into RGB with ToColor.
/// </summary>
[Serializable]
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public Color ToColor()
	{
		// The hue circle is cut into six sectors; within each, one channel is at full brightness,
		// one at the floor left by the saturation, and one runs between them.
		float sector = h * 6f;
		int i = (int)sector;
		float f = sector - i;
		float p = b * (1f - s);
		float q = b * (1f - s * f);
		float t = b * (1f - s * (1f - f));
		switch (i % 6)
		{
		case 0: return new Color(b, t, p, a);
		case 1: return new Color(q, b, p, a);
		case 2: return new Color(p, b, t, a);
		case 3: return new Color(p, q, b, a);
		case 4: return new Color(t, p, b, a);
		default: return new Color(b, p, q, a);
		}
	}
}
