// Replaces the outside TextureScale script that PostRend calls: own code, written from its caller.
using UnityEngine;

public class TextureScale
{
	/// <summary>
	/// Resizes tex in place, each new pixel sampled bilinearly from the four old pixels around it.
	/// </summary>
	public static void Bilinear(Texture2D tex, int width, int height)
	{
		Color[] old = tex.GetPixels();
		int oldWidth = tex.width;
		int oldHeight = tex.height;
		Color[] pixels = new Color[width * height];
		for (int y = 0; y < height; y++)
		{
			// The source point, in old pixels, of this pixel's centre.
			float sy = Mathf.Clamp((y + 0.5f) * oldHeight / height - 0.5f, 0, oldHeight - 1);
			int y0 = (int)sy;
			int y1 = System.Math.Min(y0 + 1, oldHeight - 1);
			for (int x = 0; x < width; x++)
			{
				float sx = Mathf.Clamp((x + 0.5f) * oldWidth / width - 0.5f, 0, oldWidth - 1);
				int x0 = (int)sx;
				int x1 = System.Math.Min(x0 + 1, oldWidth - 1);
				Color bottom = Lerp(old[y0 * oldWidth + x0], old[y0 * oldWidth + x1], sx - x0);
				Color top = Lerp(old[y1 * oldWidth + x0], old[y1 * oldWidth + x1], sx - x0);
				pixels[y * width + x] = Lerp(bottom, top, sy - y0);
			}
		}
		tex.Resize(width, height);
		tex.SetPixels(pixels);
	}

	private static Color Lerp(Color a, Color b, float t)
	{
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
