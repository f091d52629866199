/*
 * Plays short sound effects through one AudioSource taken from the same GameObject in Awake.
 * PlayAudio stops whatever is playing, resets the volume to full, swaps in the Inspector-assigned
 * clip for the requested AudioType and plays it, so each new sound cuts off the previous one.
 * Setting isAudioCanPlay to false makes every later call return without touching the source.
 */
using UnityEngine;

public enum AudioType
{
    NormalButtonClick,
    NumberButtonClick,
    GateVecotr,
    GateFail,
    Warning,
    GameOnlineVector,
    GameOnlineFail,
    Timer,
}

public class AudioMgr : UnitySingleton<AudioMgr>
{
    private AudioSource m_audio;

    public AudioClip audio_normalClick;
    public AudioClip audio_numberClick;
    public AudioClip audio_gateVec;
    public AudioClip audio_gateFail;
    public AudioClip audio_divZero;
    public AudioClip audio_timer;
    public AudioClip audio_gameVec;
    public AudioClip audio_gameFail;

    public bool isAudioCanPlay = true;

    private void Awake()
    {
        // Runs the singleton setup before the AudioSource lookup; PlayAudio needs an AudioSource
        // on this GameObject.
        base.Awake();
        m_audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// 播放音频
    /// </summary>
    /// <param name="type"></param>
    public void PlayAudio(AudioType type)
    {
        if(!isAudioCanPlay)
        {
            return;
        }

        m_audio.Stop();
        // Reset on every call because the Timer case lowers it to 0.5, which would otherwise carry
        // over to later sounds.
        m_audio.volume = 1f;
        switch (type)
        {
            case AudioType.NormalButtonClick:
                m_audio.clip = audio_normalClick;
                break;
            case AudioType.NumberButtonClick:
                m_audio.clip = audio_numberClick;
                break;
            case AudioType.GateVecotr:
                m_audio.clip = audio_gateVec;
                break;
            case AudioType.GateFail:
                m_audio.clip = audio_gateFail;
                break;
            case AudioType.Warning:
                m_audio.clip = audio_divZero;
                break;
            case AudioType.GameOnlineFail:
                m_audio.clip = audio_gameFail;
                break;
            case AudioType.GameOnlineVector:
                m_audio.clip = audio_gameVec;
                break;
            case AudioType.Timer:
                m_audio.volume = 0.5f;
                m_audio.clip = audio_timer;
                break;
        }
        m_audio.Play();
    }
}
