/*
 * Owns all audio on its host object: one looping music source created on first use, plus a growing
 * pool of one-shot sound sources. Volumes live in fields so that sources created later start at
 * the current level. Clips are loaded through Resources by name each time they play.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 声音管理：一个循环播放的背景音乐 AudioSource，音效各用一个 AudioSource（播完的可复用）。
    /// 音乐从 Resources/Audio/Music/名字 加载，音效从 Resources/Audio/Sound/名字 加载。
    /// </summary>
    public class AudioManger : MonoSingletonBase<AudioManger>
    {
        /// <summary> 音效名，与音频文件同名（动画名也可直接对应音效） </summary>
        public enum SoundName
        {
            G_Null,
            G_Jump,
            G_Attack1,
            G_Attack2,
            G_Attack3,
            G_Attack3_Exert,
            Role_Dub_BeHurt,
            Mons_Slm_Die,
            Mons_Xrz_Die,
            Mons_Boss_BeHurt,
            Dub_Girl1,
            Dub_Girl2,
            Dub_laud3,
            UI_Task_Suc,
            UI_Task_Unsuc,
        }

        public enum MusicName
        {
            BG_Game,
            BG_UI,
        }

        private AudioSource musicSource;
        private List<AudioSource> soundSources = new List<AudioSource>();
        private float musicVolume = 1f;
        private float soundVolume = 1f;

        private AudioSource MusicSource
        {
            get
            {
                if (musicSource == null)
                {
                    // Created lazily so that a volume set before the first use still applies.
                    musicSource = gameObject.AddComponent<AudioSource>();
                    musicSource.loop = true;
                    musicSource.volume = musicVolume;
                }
                return musicSource;
            }
        }

        public float MusicVolume
        {
            get { return musicVolume; }
            set
            {
                musicVolume = value;
                // Setting the volume also creates the music source if it does not exist yet.
                MusicSource.volume = value;
            }
        }

        public float SoundVolume
        {
            get { return soundVolume; }
            set
            {
                soundVolume = value;
                foreach (AudioSource source in soundSources)
                {
                    // Only existing sources are changed here; later sources receive soundVolume
                    // when PlaySoundByName sets them up.
                    source.volume = value;
                }
            }
        }

        /// <summary> 播放背景音乐；同一首已在播放时不重新开始 </summary>
        public void PlayMusic(MusicName name)
        {
            AudioSource source = MusicSource;
            // Resources.Load names a clip after its file, so this detects the same track still
            // playing. A stopped source restarts even if it holds the same track.
            if (source.isPlaying && source.clip != null && source.clip.name == name.ToString())
            {
                return;
            }
            // Resources.Load returns null when no file exists at that path.
            source.clip = Resources.Load<AudioClip>("Audio/Music/" + name);
            source.volume = musicVolume;
            source.Play();
        }

        public void StopMusic()
        {
            MusicSource.Stop();
        }

        public void PlaySound(SoundName name)
        {
            PlaySoundByName(name.ToString());
        }

        /// <summary>
        /// 播放音效：同名音效的 AudioSource 重新播放，否则用一个空闲的，没有就新加一个
        /// </summary>
        public void PlaySoundByName(string name)
        {
            // Sources are chosen in this order: the one last given this clip, then any idle one,
            // then a new one. One sound therefore restarts instead of overlapping itself, and the
            // pool never shrinks.
            AudioSource source = soundSources.Find(s => s.clip != null && s.clip.name == name);
            if (source == null)
            {
                source = soundSources.Find(s => !s.isPlaying);
            }
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                soundSources.Add(source);
            }
            // Stopping first makes a reused source restart from the beginning.
            source.Stop();
            source.clip = Resources.Load<AudioClip>("Audio/Sound/" + name);
            source.loop = false;
            source.volume = soundVolume;
            source.Play();
        }

        public void StopSoundByName(string name)
        {
            foreach (AudioSource source in soundSources)
            {
                if (source.clip != null && source.clip.name == name)
                {
                    // Every source holding that clip is stopped; sources with other clips keep
                    // playing.
                    source.Stop();
                }
            }
        }

        /// <summary> 停止音乐和所有音效 </summary>
        public void StopAll()
        {
            StopMusic();
            foreach (AudioSource source in soundSources)
            {
                source.Stop();
            }
        }
    }
}
