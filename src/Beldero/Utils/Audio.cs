/*
 * Plays sound effects on short-lived objects. The name overload loads Sounds/ from Resources and
 * hands the clip to the three-argument overload. That overload passes on with no scene persistence
 * and no looping. The full overload builds the object, starts playback and schedules its removal.
 */
using UnityEngine;

namespace Beldero.Utils
{
	/// <summary>Plays a clip on its own "Audio:" + clip name object under the main camera; the object goes when the clip ends.</summary>
	public static class Audio
	{
		public static AudioSource PlaySound(AudioClip clip, float volume, float speed)
		{
			return PlaySound(clip, volume, speed, false, false);
		}

		public static AudioSource PlaySound(string soundName, float volume)
		{
			AudioClip clip = Resources.Load<AudioClip>("Sounds/" + soundName);
			// A missing clip logs a warning and returns null, so callers must check the result
			// before using the source.
			if (clip == null)
			{
				Debug.LogWarning("Audio: no sound " + soundName);
				return null;
			}
			return PlaySound(clip, volume, 1f);
		}

		public static AudioSource PlaySound(AudioClip clip, float volume, float speed, bool dontDestroyOnLoad, bool loop)
		{
			GameObject go = new GameObject("Audio:" + clip.name);
			Camera cam = Camera.main;
			if (cam != null)
			{
				go.transform.parent = cam.transform;
				go.transform.localPosition = Vector3.zero;
			}
			if (dontDestroyOnLoad)
			{
				Object.DontDestroyOnLoad(go);
			}
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.pitch = speed;
			source.loop = loop;
			source.Play();
			if (!loop)
			{
				// A non-looping object is removed once playback ends, with the clip length divided
				// by the pitch: a 2 s clip at speed 2 goes after 1 s, at -0.5 after 4 s, and at 0
				// the 0.01 floor keeps it for 200 s.
				Object.Destroy(go, clip.length / Mathf.Max(Mathf.Abs(speed), 0.01f));
			}
			return source;
		}
	}
}
