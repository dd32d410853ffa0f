// Stand-ins for Unity's animation, particles, trails, meshes, materials, textures, audio and text assets: they hold state only.
// Nothing is drawn, animated or heard.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public string lastTrigger;
		public float normalizedTime;
		// What the scene's clips do to the objects when a trigger starts them, set by the scene: nothing is animated here.
		public System.Action<Animator, string> clips;

		public void SetTrigger(string name)
		{
			lastTrigger = name;
			if (clips != null) clips(this, name);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime) { this.normalizedTime = normalizedTime; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class TrailRenderer : Component
	{
		public int clearCount;

		public void Clear() { clearCount++; }
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		public Color color;
		public Texture2D mainTexture;
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			return true;
		}

		// No renderer: there are no pixels to read or upload.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip lastPlayedClip;

		public void PlayOneShot(AudioClip clip) { lastPlayedClip = clip; }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}
}
