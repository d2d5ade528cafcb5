// Stand-in for UnityEngine's AudioSource and AudioClip: the values set are kept, no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float volumeValue = 1f;
		bool playing;

		public float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get { return playing && clip != null; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
		}
	}
}
