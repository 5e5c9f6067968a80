/*
 * A colour given by hue, saturation and brightness, each from 0 to 1, converted to RGB by ToColor.
 */
using UnityEngine;

public struct HSBColor {
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor (float h, float s, float b) {
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = 1f;
	}

	public static Color ToColor (HSBColor hsb) {
		float sector = Mathf.Repeat(hsb.h, 1f) * 6f;
		int i = (int)sector;
		float f = sector - i;
		float v = hsb.b;
		float p = v * (1f - hsb.s);
		float q = v * (1f - hsb.s * f);
		float t = v * (1f - hsb.s * (1f - f));
		switch (i) {
			case 0: return new Color(v, t, p, hsb.a);
			case 1: return new Color(q, v, p, hsb.a);
			case 2: return new Color(p, v, t, hsb.a);
			case 3: return new Color(p, q, v, hsb.a);
			case 4: return new Color(t, p, v, hsb.a);
			default: return new Color(v, p, q, hsb.a);
		}
	}
}
