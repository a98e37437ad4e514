using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Sound-effect counterpart of Music: one volume change reaches every registered source.
class FXArea : MonoBehaviour
{
	static List<FXArea> obiekty;
	public static float soundVolume;

	static FXArea()
	{
		obiekty = new List<FXArea>();
		soundVolume = PlayerPrefs.GetFloat("SoundVolume", 1);
	}

	void Awake()
	{
		// The first instance applies the saved volume a frame later, once the others registered.
		if (obiekty.Count == 0)
			StartCoroutine(SetSoundVolumeOnStart());
		obiekty.Add(this);
	}

	public static void SoundVolume(float v)
	{
		foreach (FXArea k in obiekty)
		{
			if (k)
				k.ChangeSoundVolume(v);
		}
		PlayerPrefs.SetFloat("SoundVolume", v);
		soundVolume = v;
	}

	void ChangeSoundVolume(float v)
	{
		if (audio)
			audio.volume = v;
	}

	IEnumerator SetSoundVolumeOnStart()
	{
		yield return 0;
		SoundVolume(soundVolume);
	}

	public static void Clean()
	{
		obiekty = new List<FXArea>();
	}
}
