/*
 * Plays the shoot-press and shoot-cancel clips on one shared AudioSource, and each call swaps the
 * clip, so a new call replaces whatever that source was playing.
 */
using UnityEngine;

public class AudioManager : MonoInstance<AudioManager> {
    [SerializeField]
    AudioSource m_audio = default;

    [SerializeField]
    AudioClip m_shootPress;

    [SerializeField]
    AudioClip m_shootCancel;

    public void PlayShootPress() {
        m_audio.clip = m_shootPress;
        m_audio.Play();
    }

    public void PlayShootCancel() {
        m_audio.clip = m_shootCancel;
        m_audio.Play();
    }
}
