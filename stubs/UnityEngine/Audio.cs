// Stand-in for Unity's audio: a source plays in time only, with no sound output.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip(float length) { this.length = length; }
		public float length { get; private set; }
	}

	public class AudioSource : Behaviour
	{
		bool started;
		float startTime;
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool mute;
		// From Play() until Stop(), or until a non-looping clip's length has passed.
		public bool isPlaying { get { return started && clip != null && (loop || Time.time - startTime < clip.length); } }
		public void Play() { started = true; startTime = Time.time; }
		public void Stop() { started = false; }
	}
}
