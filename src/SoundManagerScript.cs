using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A singleton that is kept across scene loads, with a growing pool of audio sources on its own
/// GameObject. A second instance destroys its own GameObject.
/// </summary>
[System.Serializable]
public class SoundManagerScript : MonoBehaviour
{
	private List<SMAudioSource> sources = new List<SMAudioSource>();
	private SMAudioSource music;
	private float musicFade;
	private static SoundManagerScript instance;

	public static SoundManagerScript GetInstance()
	{
		return instance;
	}

	public virtual void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Fades the current music in and any older music out; a faded-out track is freed.
	/// </summary>
	public virtual void Update()
	{
		float step = musicFade > 0 ? Time.deltaTime / musicFade : 1f;
		foreach (SMAudioSource source in sources)
		{
			if (source.sourceType != AudioSourceType.Music) continue;
			if (source == music) source.audioSource.volume = Mathf.Min(1f, source.audioSource.volume + step);
			else if ((source.audioSource.volume -= step) <= 0) FreeSource(source);
		}
	}

	/// <summary>
	/// A source is free when nobody holds it (busy) and it has stopped playing; the pool grows
	/// when none is free.
	/// </summary>
	public virtual SMAudioSource GetFreeSource(bool busy)
	{
		SMAudioSource free = sources.Find(s => !s.busy && !s.audioSource.isPlaying);
		if (free == null)
		{
			free = new SMAudioSource(gameObject);
			sources.Add(free);
		}
		free.busy = busy;
		return free;
	}

	public virtual void FreeSource(SMAudioSource source)
	{
		source.audioSource.Stop();
		source.ResetSource();
	}

	public virtual void StopSource(SMAudioSource source)
	{
		source.audioSource.Stop();
	}

	public virtual void PlaySource(SMAudioSource source)
	{
		source.audioSource.Play();
	}

	public virtual SMAudioSource PlaySound(string soundName, AudioSourceType type, bool loop)
	{
		return PlaySound(soundName, type, 1f, loop);
	}

	public virtual SMAudioSource PlaySound(string soundName, AudioSourceType type, float volume, bool loop)
	{
		SMAudioSource source = GetFreeSource(false);
		PlaySound(soundName, source, type, loop);
		source.audioSource.volume = volume;
		return source;
	}

	/// <summary>
	/// Bare names are looked up in Sound/; names that already start with it are used as given.
	/// </summary>
	public virtual void PlaySound(string path, SMAudioSource source, AudioSourceType type, bool loop)
	{
		AudioSource audioSource = source.audioSource;
		source.sourceType = type;
		audioSource.clip = Resources.Load(path.StartsWith("Sound/") ? path : "Sound/" + path, typeof(AudioClip)) as AudioClip;
		audioSource.loop = loop;
		audioSource.volume = 1f;
		audioSource.mute = (type == AudioSourceType.Music) ? !Global.musicGain : !Global.sfxGain;
		audioSource.Play();
	}

	public virtual bool Playing(string soundName)
	{
		return sources.Exists(s => s.audioSource.isPlaying && s.audioSource.clip.name == soundName);
	}

	public virtual bool PlayingMusic()
	{
		return music != null && music.audioSource.isPlaying;
	}

	/// <summary>
	/// Keeps a track that is already playing, and plays none while music is off; otherwise the
	/// new one fades in over fadeSeconds while the old one fades out (0 switches at once).
	/// </summary>
	public virtual void ChangeMusicTo(string musicName, float fadeSeconds)
	{
		if (!Global.musicGain || PlayingMusic() && music.audioSource.clip.name == musicName) return;
		musicFade = fadeSeconds;
		music = PlaySound(musicName, AudioSourceType.Music, fadeSeconds > 0 ? 0f : 1f, true);
		music.busy = true;
	}

	public virtual void StopMusic()
	{
		foreach (SMAudioSource source in sources)
		{
			if (source.sourceType == AudioSourceType.Music) FreeSource(source);
		}
		music = null;
	}

	/// <summary>
	/// Muted music stops, and the menu starts it again when music is turned back on; muted sounds
	/// play silently.
	/// </summary>
	public virtual void SetMute(bool mute, AudioSourceType type)
	{
		if (mute && type == AudioSourceType.Music) StopMusic();
		foreach (SMAudioSource source in sources)
		{
			if (source.sourceType == type) source.audioSource.mute = mute;
		}
	}
}
