/*
 * Plays audio on two persistent AudioSources, one for sounds and one for effects, loading clips by
 * name through Client.Resource. Each method pair acts the same way on its own source. Non-looping
 * playback goes through PlayOneShot and leaves clip unset, so only looping playback can later be
 * matched by StopPlay or resumed.
 */
using System.IO;
using UnityEngine;

namespace ElsaFen.Sound
{
    class SoundManager : Singleton<SoundManager>
    {
        AudioSource sound, effect;

        public SoundManager() : base()
        {
            // Both objects survive scene loads, so playback and volume carry across scenes.
            sound = new GameObject("SoundPlayer").AddComponent<AudioSource>();
            effect = new GameObject("EffectSoundPlayer").AddComponent<AudioSource>();
            GameObject.DontDestroyOnLoad(sound.gameObject);
            GameObject.DontDestroyOnLoad(effect.gameObject);
        }

        public void PlaySound(string name, bool isLoop)
        {
            // One-shots can overlap on the same source and do not replace the looping clip.
            if (!isLoop)
            {
                sound.PlayOneShot(Client.Resource.LoadAsset<AudioClip>(name));
                return;
            }
            // loop is set only on this path, where isLoop is always true.
            sound.loop = isLoop;
            sound.clip = Client.Resource.LoadAsset<AudioClip>(name);
            sound.Play();
        }

        public void PlayEffectSound(string name, bool isLoop)
        {
            if (!isLoop)
            {
                effect.PlayOneShot(Client.Resource.LoadAsset<AudioClip>(name));
                return;
            }
            effect.loop = isLoop;
            effect.clip = Client.Resource.LoadAsset<AudioClip>(name);
            effect.Play();
        }

        public float GetSoundVolument()
        {
            return sound.volume;
        }

        public float GetEffectSoundVolument()
        {
            return effect.volume;
        }

        public void SetSoundVolument(float volument)
        {
            // AudioSource keeps volume in the 0 to 1 range.
            sound.volume = volument;
        }

        public void SetEffectSoundVolument(float volument)
        {
            effect.volume = volument;
        }

        public void StopPlay(string name)
        {
            // The name is reduced to a file name without extension before comparing:
            // "Audio/bgm.mp3" stops a clip named "bgm" on either source.
            if (sound.clip != null && sound.clip.name == Path.GetFileNameWithoutExtension(name))
            {
                sound.Stop();
            }
            if (effect.clip != null && effect.clip.name == Path.GetFileNameWithoutExtension(name))
            {
                effect.Stop();
            }
        }

        public void ResumeSound()
        {
            // Plays the assigned clip again unless it is already playing. With no clip assigned,
            // nothing happens.
            if (sound == null || sound.clip == null)
            {
                return;
            }
            if (sound.isPlaying)
            {
                return;
            }
            sound.Play();
        }

        public void ResumeEffectSound()
        {
            if (effect == null || effect.clip == null)
            {
                return;
            }
            if (effect.isPlaying)
            {
                return;
            }
            effect.Play();
        }

        public void ResumeAll()
        {
            ResumeSound();
            ResumeEffectSound();
        }

        public void StopAllPlay()
        {
            sound.Stop();
            effect.Stop();
        }
    }
}
