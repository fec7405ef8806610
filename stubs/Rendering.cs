// Stand-in for the Unity engine: rendering. Nothing is drawn; renderers hold their properties and Camera does orthographic screen/world math.

namespace UnityEngine
{
	/// <summary>Drawing settings shared by a renderer: only a colour.</summary>
	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	/// <summary>A picture asset; a blank placeholder with a name and a size in world units.</summary>
	public class Sprite : Object
	{
		public Vector2 size = Vector2.one;

		public Sprite() { }
		public Sprite(string name) { this.name = name; }
		public Sprite(string name, Vector2 size) { this.name = name; this.size = size; }
	}

	/// <summary>A texture asset; a blank placeholder with a name.</summary>
	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	/// <summary>Something drawn at its object's position. size is the drawn size in local units (set by the scene builder).</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public Vector2 size = Vector2.one;
		Material instance;

		/// <summary>This renderer's own material, made on first use.</summary>
		public Material material
		{
			get { if (instance == null) instance = new Material(); return instance; }
			set { instance = value; }
		}

		protected virtual Vector2 localSize { get { return size; } }

		/// <summary>The world box the renderer covers: its size times the world scale, around the object's position.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = Shape.Scale(transform);
				return new Bounds(transform.position, new Vector3(localSize.x * s.x, localSize.y * s.y, 0f));
			}
		}

		protected internal override void OnCloned()
		{
			base.OnCloned();
			if (instance != null) instance = new Material(instance);
		}
	}

	/// <summary>Draws a sprite, tinted by color; its size is the sprite's.</summary>
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		protected override Vector2 localSize { get { return sprite != null ? sprite.size : size; } }
	}

	/// <summary>A 3D text label.</summary>
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>An orthographic camera looking along +z; rect is its part of the screen in 0..1 units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		/// <summary>Viewport (0..1 across the camera's rect; z is the distance in front) to world.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}

		/// <summary>Screen pixels (z is the distance in front) to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3((s.x - rect.x * Screen.width) / pixelWidth, (s.y - rect.y * Screen.height) / pixelHeight, s.z));
		}
	}

	/// <summary>Editor drawing aids: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
