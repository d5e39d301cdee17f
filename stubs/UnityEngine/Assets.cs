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

	// Headless: nothing is heard, so playing and stopping change nothing.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume = 1f;
		public bool loop { get; set; }
		public void Play() { }
		public void Stop() { }
	}
}
