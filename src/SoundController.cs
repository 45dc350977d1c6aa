using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// サウンド管理
/// </summary>
public class SoundController : SingletonMonoBehaviour<SoundController>
{
	public enum eAudioMixerGroup
	{
		BGM,
		SE,
	}

	private AudioMixer audioMixer;

	void Awake()
	{
		audioMixer = Resources.Load<AudioMixer>("AudioMixer");
	}

	/// <summary>
	/// Sets the group's exposed parameter ("BGMVolume", "SEVolume") in decibels from a volume of
	/// 0 to 1; 0 is -80 dB, silence.
	/// </summary>
	public void SetVolume(eAudioMixerGroup group, float volume)
	{
		float db = volume > 0f ? Mathf.Clamp(20f * (float)System.Math.Log10(volume), -80f, 0f) : -80f;
		audioMixer.SetFloat(group.ToString() + "Volume", db);
	}
}
