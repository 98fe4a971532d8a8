// Stand-in for the HSBColor script: a colour as hue, saturation, brightness and alpha (each 0 to 1), from and to Color.
using System;
using UnityEngine;

public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(Color color)
    {
        float max = Math.Max(color.r, Math.Max(color.g, color.b));
        float delta = max - Math.Min(color.r, Math.Min(color.g, color.b));
        h = 0f;
        if (delta > 0f)
        {
            if (max == color.r)
                h = (color.g - color.b) / delta;
            else if (max == color.g)
                h = 2f + (color.b - color.r) / delta;
            else
                h = 4f + (color.r - color.g) / delta;
            h /= 6f;
            if (h < 0f)
                h += 1f;
        }
        s = max > 0f ? delta / max : 0f;
        b = max;
        a = color.a;
    }

    public Color ToColor()
    {
        float hue = (h - MathF.Floor(h)) * 6f;
        float sector = MathF.Floor(hue);
        float f = hue - sector;
        float p = b * (1f - s);
        float q = b * (1f - s * f);
        float t = b * (1f - s * (1f - f));
        switch ((int)sector)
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
