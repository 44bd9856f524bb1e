// Stand-in for the engine's audio (UnityEngine): AudioSource and AudioClip, written for this game's
// build. Playing a clip prints "[sound] <clip name>" through PlayerLoop.Print.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		// A disabled source plays nothing, like the engine's.
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (enabled)
				Play(clip);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { Play(clip); }

		static void Play(AudioClip clip)
		{
			if (clip != null)
				PlayerLoop.Print("[sound] " + clip.name);
		}
	}
}
