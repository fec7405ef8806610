// Stand-in for the Unity engine: audio. A sound "plays" by printing "audio: <clip name>" and lasting its clip's length.

namespace UnityEngine
{
	/// <summary>A sound asset: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays a clip. It counts as playing until Stop or until the clip's length has passed in game time; a looping clip plays on.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pan;
		public bool loop;
		float started;
		bool playing;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time < started + clip.length); }
		}

		public void Play()
		{
			if (clip == null) return;
			Engine.Log("audio: " + clip.name);
			started = Time.time;
			playing = true;
		}

		public void Stop() { playing = false; }
	}
}
