/*
 * On pickup, plays the sound named by audioId with a chance of rate in 100. An empty audioId, or a
 * rate of 0 or less, never plays; a rate of 100 or more always plays.
 */
using UnityEngine;
using CustomET;

namespace SolbeTro
{
    /// <summary>
    /// 吃到音效道具  注意挂载点的名称和挂载的父层次
    /// </summary>
    public class AudioProp : ItemBase
    {
        /// <summary>
        /// Filled by PrefabsCollection from an Audio model row's Name.
        /// </summary>
        public string audioId = string.Empty;//音频AudioManger.SoundName枚举对应的音频ID
        public int rate;//播放音频的概率

        public override void GetItem()
        {
            if (audioId != string.Empty && (Random.Range(0, 100) < rate))
            {
                AudioManger.Instance.PlaySound(audioId.ToEnum<AudioManger.SoundName>());
            }
        }

    }
}
