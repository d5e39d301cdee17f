// Stand-in for the Unity engine: the art kinds (Texture, Material, AudioClip: blank placeholders), Renderer, AudioSource.
namespace UnityEngine
{
	public class Texture : Object { }
	public class Material : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	// A placeholder clip has no length: it plays until stopped.
	public sealed class AudioSource : Behaviour
	{
		private bool mIsPlaying;
		public AudioClip clip { get; set; }
		public float volume = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get { return mIsPlaying; } }
		public void Play() { mIsPlaying = clip != null; }
		public void Stop() { mIsPlaying = false; }
	}
}
