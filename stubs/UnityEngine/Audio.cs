// Stand-in for the Unity engine (UnityEngine): audio sources and clips; nothing sounds, PlayClipAtPoint prints what it would play.
using System;
using System.Globalization;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip() { }
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip audioClip;
		float sourceVolume = 1f;
		float sourcePitch = 1f;
		[NonSerialized] bool playing;

		public AudioClip clip { get { return audioClip; } set { audioClip = value; } }
		public float volume { get { return sourceVolume; } set { sourceVolume = Math.Max(0f, Math.Min(1f, value)); } }
		public float pitch { get { return sourcePitch; } set { sourcePitch = value; } }
		public bool isPlaying { get { return playing; } }

		/// <summary>
		/// Nothing but Stop ends playback, so isPlaying stays true; Unity clears it when the clip
		/// ends.
		/// </summary>
		public void Play() { playing = audioClip != null; }
		public void Stop() { playing = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			Debug.Log("PlayClipAtPoint " + (clip != null ? clip.name : "null") + " at (" + position.x.ToString("0.##", c) + ", "
				+ position.y.ToString("0.##", c) + ", " + position.z.ToString("0.##", c) + ") volume " + volume.ToString("0.##", c));
		}
	}
}
