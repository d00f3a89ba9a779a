// Stand-in for Unity's cameras, renderers and textures: nothing is drawn. Renderers keep their values,
// a texture keeps its pixels and PNG files are read and written with StbImageSharp and
// StbImageWriteSharp.
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float aspectSet;
		public float orthographicSize = 5;

		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get { return Engine.objects.Where(go => go.activeInHierarchy && go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		// Screen.width / Screen.height until set.
		public float aspect
		{
			get { return aspectSet > 0 ? aspectSet : (float)Screen.width / Screen.height; }
			set { aspectSet = value; }
		}

		public void ResetAspect()
		{
			aspectSet = 0;
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 centre = transform.position;
			// Treats the camera as orthographic and ignores its rotation, unlike Unity, which maps
			// the point through the camera's full transform and projection; z is simply added to
			// the camera's z.
			return new Vector3(centre.x + (2 * p.x - 1) * orthographicSize * aspect, centre.y + (2 * p.y - 1) * orthographicSize, centre.z + p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 centre = transform.position;
			return new Vector3(((p.x - centre.x) / (orthographicSize * aspect) + 1) / 2 * Screen.width, ((p.y - centre.y) / orthographicSize + 1) / 2 * Screen.height, p.z - centre.z);
		}
	}

	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
		private float emissionRate = 10;

		public struct EmissionModule
		{
			internal ParticleSystem system;

			// Writes through to the particle system, as Unity's module does.
			public float rate
			{
				get { return system.emissionRate; }
				set { system.emissionRate = value; }
			}

			public override string ToString()
			{
				return "rate " + rate;
			}
		}

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// Rect, pivot and pixelsPerUnit are ignored in this stub, unlike Unity, which uses
			// them to cut the sprite from the texture and place it.
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Texture2D : Object
	{
		private Color[] pixels;

		public int width { get; private set; }

		public int height { get; private set; }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			Resize(width, height);
		}

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			return true;
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			pixels = (Color[])colors.Clone();
		}

		/// <summary>
		/// Nothing is drawn, so the screen read is blank: one colour.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < source.height && destY + y < height; y++)
			{
				for (int x = 0; x < source.width && destX + x < width; x++)
					pixels[(destY + y) * width + destX + x] = new Color(0.19f, 0.3f, 0.47f);
			}
		}

		/// <summary>
		/// Unity uploads the pixels to the GPU here; this stub does nothing, as GetPixels and
		/// EncodeToPNG read the array itself.
		/// </summary>
		public void Apply()
		{
		}

		// Rows are kept bottom first, as in Unity; a PNG holds them top first.
		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[width * height * 3];
			for (int i = 0; i < pixels.Length; i++)
			{
				Color c = pixels[(height - 1 - i / width) * width + i % width];
				data[i * 3] = (byte)(Mathf.Clamp(c.r, 0, 1) * 255);
				data[i * 3 + 1] = (byte)(Mathf.Clamp(c.g, 0, 1) * 255);
				data[i * 3 + 2] = (byte)(Mathf.Clamp(c.b, 0, 1) * 255);
			}
			MemoryStream stream = new MemoryStream();
			new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
			return stream.ToArray();
		}

		/// <summary>
		/// Resizes the texture to the image.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (System.Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			for (int i = 0; i < pixels.Length; i++)
			{
				int at = ((height - 1 - i / width) * width + i % width) * 4;
				pixels[i] = new Color(image.Data[at] / 255f, image.Data[at + 1] / 255f, image.Data[at + 2] / 255f, image.Data[at + 3] / 255f);
			}
			return true;
		}
	}
}
