/*
 * Plays UI click sounds through one shared AudioSource and plays other clips on throwaway objects.
 * Click resolves the shared source lazily: it takes it from a given object, or else finds or
 * creates a named object kept across scene loads. ResetAudioClick drops the cached source so the
 * next Click resolves it again. Play attaches a new source to the main camera unless an object is
 * supplied, and can destroy that object once the clip ends.
 */
using UnityEngine;

public static class MgAudioHelper
{
	private const string	defAudioObjectName = "_auto_AudioClick";
	static AudioSource _audioSourceClick = null;

	/// <summary>
	/// An empty clip name falls back to the configured uriClick. Only a newly created object gets
	/// configured and has its clip loaded; an object found by name is reused as it is. The method
	/// returns true even if Resources.Load found no clip.
	/// </summary>
	private static bool _InitAudioClick(string audioObjectName = defAudioObjectName, string audioClip = "")
	{
		if(string.IsNullOrEmpty(audioClip))
		{
			audioClip = AppSettings.instance.ui.uriClick;
		}
		
		GameObject gameObject = GameObject.Find(audioObjectName);
		if(gameObject == null)
		{
			gameObject = new GameObject(audioObjectName, typeof(AudioSource));
			GameObject.DontDestroyOnLoad(gameObject);
			_audioSourceClick = gameObject.GetComponent<AudioSource>();
			_audioSourceClick.playOnAwake = false;
			_audioSourceClick.rolloffMode = AudioRolloffMode.Custom;
			_audioSourceClick.maxDistance = 1000000.0f;
		
			_audioSourceClick.clip = Resources.Load<AudioClip>(audioClip);
		}
		else
		{
			_audioSourceClick = gameObject.GetComponent<AudioSource>();
		}
		
		if(_audioSourceClick == null)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// With an object given, only its AudioSource is used, with no fallback to the named object; if
	/// it has none, the result is false.
	/// </summary>
	public static bool InitAudioClick(GameObject audioObject)
	{
		if(audioObject)
		{
			_audioSourceClick = audioObject.GetComponent<AudioSource>();
		}
		else
		{
			_InitAudioClick();
		}
		return (_audioSourceClick != null);
	}
	
	public static void ResetAudioClick()
	{
		_audioSourceClick = null;
	}
	
	public static void Click(float volume = 1.0f, GameObject audioObject = null)
	{
		bool hasClickSource = true;
		// The Unity bool test is also false for a destroyed source, which triggers
		// re-initialization.
		if(!_audioSourceClick)
		{
			hasClickSource = InitAudioClick(audioObject);
		}
		if(hasClickSource)
		{
			_audioSourceClick.volume = volume;
			_audioSourceClick.Play();
		}
	}

	/// <summary>
	/// Returns null for a null clip, or when no object is given and there is no main camera. With
	/// autoDestroy, the object is destroyed after clip length divided by speed plus 0.2: a 2-second
	/// clip at speed 2 goes after 1.2 s. This also applies to a looping clip and to an object the
	/// caller passed in.
	/// </summary>
	public static AudioSource Play(AudioClip clip, float volume = 1.0f, bool loop = false, float speed = 1.0f, bool autoDestroy = true, GameObject audioObject = null, float maxDistance = 1000000.0f)
	{
		if(clip == null)
		{
			return null;
		}

		if(!audioObject)
		{
			Camera mainCamera = Camera.main;
			if(mainCamera == null)
			{
				return null;
			}
			audioObject = new GameObject("_auto_audio_" + clip.name);
			audioObject.transform.parent = mainCamera.transform;
			audioObject.transform.localPosition = Vector3.zero;
			audioObject.transform.localScale = Vector3.one;
			audioObject.transform.localRotation = Quaternion.identity;
		}
		
		AudioSource audioSource = audioObject.GetComponent<AudioSource>();
		if(audioSource == null)
		{
			// These settings apply only to a newly added source; a source that already exists
			// keeps its own maxDistance.
			audioObject.AddComponent<AudioSource>();
			audioSource = audioObject.GetComponent<AudioSource>();
			audioSource.playOnAwake = false;
			audioSource.rolloffMode = AudioRolloffMode.Custom;
			audioSource.maxDistance = maxDistance;
		}
		
		audioSource.clip = clip;
		audioSource.volume = volume;
		float playTime = clip.length/speed;
		audioSource.loop = loop;
		audioSource.pitch = speed;
		if (autoDestroy)
		{
			GameObject.Destroy(audioObject, playTime+0.2f);
		}
		
		audioSource.Play();

		return audioSource;
	}
}
