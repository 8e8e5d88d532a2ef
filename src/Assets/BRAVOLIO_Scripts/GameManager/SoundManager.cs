/*
 * Plays background music and effects through two AudioSources added to one object: a looping one
 * for music and one for effects. Clips are loaded from the sound bundle by name at play time.
 * Nothing plays while the sound setting is off.
 */
using UnityEngine;

namespace BRAVOLIO
{
    /// <summary>
    /// 背景音乐和音效，声音关闭时不播放
    /// </summary>
    public class SoundManager
    {
        public static SoundManager Instance { get; private set; }

        private AudioSource m_BGM;
        private AudioSource m_Effect;

        public static void Init(GameObject go)
        {
            Instance = new SoundManager();
            Instance.m_BGM = go.AddComponent<AudioSource>();
            Instance.m_BGM.loop = true;
            Instance.m_Effect = go.AddComponent<AudioSource>();
        }

        public void PlayBGM(SoundName name)
        {
            if (!GameDataManager.IsOpenSound)
            {
                return;
            }
            m_BGM.clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.gcwsounds, name.ToString());
            m_BGM.Play();
        }

        public void SetBGM(float volume)
        {
            m_BGM.volume = volume;
        }

        public void PlayEffect(SoundName name)
        {
            PlayEffect(name.ToString());
        }

        public void PlayEffect(string name)
        {
            if (!GameDataManager.IsOpenSound || string.IsNullOrEmpty(name))
            {
                return;
            }
            // PlayOneShot lets effects overlap on the one source instead of cutting each other
            // off.
            m_Effect.PlayOneShot(AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.gcwsounds, name));
        }

        public void StopSound()
        {
            // Music is stopped as well as muted, so StartSound unmutes but does not restart it;
            // PlayBGM must be called again.
            m_BGM.Stop();
            m_BGM.mute = m_Effect.mute = true;
        }

        public void StartSound()
        {
            m_BGM.mute = m_Effect.mute = false;
        }
    }
}
