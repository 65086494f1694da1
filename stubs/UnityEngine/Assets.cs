// Stand-in for Unity's API: Texture2D, Sprite, Material, AudioClip, TextAsset (plain holders)
namespace UnityEngine
{
	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public int width { get; private set; }
		public int height { get; private set; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// Ignores pivot and pixelsPerUnit, unlike Unity, which keeps them on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			return s;
		}
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
