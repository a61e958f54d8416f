/*
 * Stores a color as hue, saturation, brightness and alpha, each normally between 0 and 1, with hue
 * kept as a fraction of a full turn. FromColor and ToColor convert to and from Unity's RGB Color
 * using the six-sector hue formula. Lerp blends two HSB colors and takes the hue the short way
 * round the color wheel.
 */
using System;
using UnityEngine;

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

	public HSBColor(float h, float s, float b)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		// Alpha defaults to fully opaque.
		this.a = 1f;
	}

	public HSBColor(Color col)
	{
		HSBColor hSBColor = HSBColor.FromColor(col);
		this.h = hSBColor.h;
		this.s = hSBColor.s;
		this.b = hSBColor.b;
		this.a = hSBColor.a;
	}

	public static HSBColor FromColor(Color color)
	{
		HSBColor result = new HSBColor(0f, 0f, 0f, color.a);

		float r = color.r;
		float g = color.g;
		float b = color.b;

		float max = Mathf.Max(r, Mathf.Max(g, b));

		// Pure black returns hue and saturation of 0, which also keeps the saturation step below
		// from dividing by zero.
		if (max <= 0f)
		{
			return result;
		}

		float min = Mathf.Min(r, Mathf.Min(g, b));
		float dif = max - min;

		// Equal channels make a gray with no defined hue, so hue is set to 0.
		if (max > min)
		{
			if (g == max)
			{
				result.h = (b - r) / dif * 60f + 120f;
			}
			else if (b == max)
			{
				result.h = (r - g) / dif * 60f + 240f;
			}
			else if (b > g)
			{
				result.h = (g - b) / dif * 60f + 360f;
			}
			else
			{
				// Example: for (1, 0.2, 0), red is the max and g > b, so h = (0.2 - 0) / 1 * 60 =
				// 12 degrees.
				result.h = (g - b) / dif * 60f;
			}
			if (result.h < 0f)
			{
				result.h += 360f;
			}
		}
		else
		{
			result.h = 0f;
		}

		// Degrees are scaled into the 0 to 1 range, and saturation is the channel spread relative
		// to the max.
		result.h *= 1f / 360f;
		result.s = (dif / max) * 1f;
		result.b = max;

		return result;
	}

	public static Color ToColor(HSBColor hsbColor)
	{
		float r = hsbColor.b;
		float g = hsbColor.b;
		float b = hsbColor.b;
		if (hsbColor.s != 0)
		{
			float max = hsbColor.b;
			float dif = hsbColor.b * hsbColor.s;
			float min = hsbColor.b - dif;

			// Hue goes back to degrees to pick one of six 60-degree sectors; in each sector one
			// channel sits at max, one at min and one on a linear ramp between them.
			float h = hsbColor.h * 360f;

			if (h < 60f)
			{
				r = max;
				g = h * dif / 60f + min;
				b = min;
			}
			else if (h < 120f)
			{
				r = -(h - 120f) * dif / 60f + min;
				g = max;
				b = min;
			}
			else if (h < 180f)
			{
				r = min;
				g = max;
				b = (h - 120f) * dif / 60f + min;
			}
			else if (h < 240f)
			{
				r = min;
				g = -(h - 240f) * dif / 60f + min;
				b = max;
			}
			else if (h < 300f)
			{
				r = (h - 240f) * dif / 60f + min;
				g = min;
				b = max;
			}
			else if (h <= 360f)
			{
				r = max;
				g = min;
				b = -(h - 360f) * dif / 60 + min;
			}
			else
			{
				// A hue beyond a full turn yields black, keeping only alpha.
				r = 0f;
				g = 0f;
				b = 0f;
			}
		}

		// Clamping keeps out-of-range input components from producing channels outside 0 to 1.
		return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), hsbColor.a);
	}

	public Color ToColor()
	{
		return HSBColor.ToColor(this);
	}

	public override string ToString()
	{
		return "H:" + h + " S:" + s + " B:" + b;
	}

	public static HSBColor Lerp(HSBColor a, HSBColor b, float t)
	{
		float h,s;

		//check special case were a or b is gray
		if(a.b==0){
			//Local a is gray, use bs hue and saturation
			h = b.h;
			s = b.s;
		} else if (b.b==0) {
			//Local b is gray, use as hue and saturation
			h = a.h;
			s = a.s;
		} else {
			// An endpoint with zero saturation has no meaningful hue, so the other endpoint's hue
			// is used unchanged.
			if(a.s==0){
				h = b.h;
			} else if (b.s==0) {
				h=a.h;
			} else {
				// works around bug with LerpAngle
				float angle = Mathf.LerpAngle(a.h*360f,b.h*360f,t);
				// LerpAngle can return angles outside 0 to 360, so the result is wrapped back;
				// e.g. from 350 to 10 degrees at t = 0.5 it gives 360, which is kept as hue 1.
				while(angle<0f)
					angle+= 360f;
				while(angle>360f)
					angle-=360f;
				h = angle/360f;
			}
			s = Mathf.Lerp(a.s, b.s, t);
		}
		return new HSBColor(h, s, Mathf.Lerp(a.b, b.b, t),Mathf.Lerp(a.a, b.a, t));
	}
}
