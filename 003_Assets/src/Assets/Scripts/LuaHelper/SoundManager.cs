/*
 * Plays looping background music and one-shot effects through two AudioSources that Awake adds to
 * this component's own GameObject, and keeps each volume as an integer 0-100. Awake reads both
 * volumes from PlayerPrefs and SetVolume writes them back, each time also passing the 0-1 level to
 * ElsaFen.Client.Music. Clips load by name from Sound/ under Resources.
 */
using UnityEngine;

namespace SHOOTER.Framework
{
    /// <summary>
    /// 声音管理器. 背景音乐和音效各一个音源; 音量 0-100 存在 PlayerPrefs("music_volume" / "effect_volume"; self.save_set 的
    /// "mus_volum" / "eff_volum" 是开关), 也交给 ElsaFen 的 Client.Music. 声音文件在 Resources/Sound/ 下.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public const string SOUND_PATH = "Sound/";

        private AudioSource music_;
        private AudioSource effect_;
        /// <summary>
        /// Name of the music last started; stop_mus sets it to empty, so the next play_mus with any
        /// name starts its clip.
        /// </summary>
        private string cur_mus_ = "";
        private int mus_volum_ = 100;
        private int eff_volum_ = 100;

        void Awake()
        {
            music_ = gameObject.AddComponent<AudioSource>();
            music_.loop = true;
            music_.playOnAwake = false;
            effect_ = gameObject.AddComponent<AudioSource>();
            effect_.playOnAwake = false;
            // A missing key gives 100, full volume; the int is divided by 100f, so 75 becomes 0.75
            // on the source.
            mus_volum_ = PlayerPrefs.GetInt("music_volume", 100);
            eff_volum_ = PlayerPrefs.GetInt("effect_volume", 100);
            music_.volume = mus_volum_ / 100f;
            effect_.volume = eff_volum_ / 100f;
            ElsaFen.Client.Music.SetSoundVolument(music_.volume);
            ElsaFen.Client.Music.SetEffectSoundVolument(effect_.volume);
        }

        /// <summary>
        /// 播放背景音乐(循环); 正在播放同一首时不重新开始.
        /// </summary>
        public void play_mus(string name)
        {
            // Only a matching name that is still playing is skipped; a stopped clip with the same
            // name is loaded again and restarted from the beginning.
            if (cur_mus_ == name && music_.isPlaying)
            {
                return;
            }
            cur_mus_ = name;
            music_.clip = Resources.Load<AudioClip>(SOUND_PATH + name);
            music_.Play();
        }

        public void stop_mus()
        {
            cur_mus_ = "";
            music_.Stop();
        }

        public string cur_mus()
        {
            return cur_mus_;
        }

        /// <summary>
        /// 播放一次音效.
        /// </summary>
        public void play_sound(string name)
        {
            AudioClip clip = Resources.Load<AudioClip>(SOUND_PATH + name);
            if (clip != null && eff_volum_ > 0)
            {
                effect_.PlayOneShot(clip); //音源的 volume 已是音效音量, 不再乘一次
            }
        }

        /// <summary>
        /// 音量 0-100. type: 0 音乐, 1 音效.
        /// </summary>
        public int GetVolume(int type)
        {
            return type == 0 ? mus_volum_ : eff_volum_;
        }

        /// <summary>
        /// 设置音量. type: 0 音乐, 1 音效; value: 0-1.
        /// </summary>
        public void SetVolume(int type, float value)
        {
            // Out-of-range input is clamped, then rounded: 0.456 becomes 46 (0.46 on the source),
            // 1.3 becomes 100 and -0.2 becomes 0; any type other than 0 counts as effects.
            int volum = Mathf.RoundToInt(Mathf.Clamp01(value) * 100);
            if (type == 0)
            {
                mus_volum_ = volum;
                music_.volume = volum / 100f;
                ElsaFen.Client.Music.SetSoundVolument(music_.volume);
                PlayerPrefs.SetInt("music_volume", volum);
            }
            else
            {
                eff_volum_ = volum;
                effect_.volume = volum / 100f;
                ElsaFen.Client.Music.SetEffectSoundVolument(effect_.volume);
                PlayerPrefs.SetInt("effect_volume", volum);
            }
            // Flushes PlayerPrefs so the level survives a restart.
            PlayerPrefs.Save();
        }
    }
}
