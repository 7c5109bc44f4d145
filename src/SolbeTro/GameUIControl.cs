/*
 * Drives the run's HUD: score and coin gains, perfect-kill combos, cheers and the boss health bar.
 * Each method skips any UI reference that is unassigned. ShowBossHp sets bossMaxHp, and SetBossHp
 * uses it for the fill and the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolbeTro
{
    /// <summary>
    /// 跑酷界面：加分加币提示、完美击杀连击、助威语、boss血条、本关任务信息。没有连上的界面元素不显示。
    /// </summary>
    public class GameUIControl : MonoSingletonBase<GameUIControl>
    {
        public MissionInfo info = new MissionInfo();

        public Text scoreAddText, coinAddText, perfectText, speakText, bossHpText;
        public GameObject bossHpPanel;
        public Slider bossHpSlider;
        /// <summary> 连击助威语，第 n 次连击说第 n 句，超出说最后一句 </summary>
        public string[] speakWords = { "不错哦！", "好厉害！", "太棒了！", "无人能挡！" };

        public int bossMaxHp;
        public int bossHp;
        /// <summary> boss血条的层数 </summary>
        public int bossHpBars;

        /// <summary> 显示获得的分数和金币，为 0 的不显示 </summary>
        public void ShowScoreAndCoin(int score, int coin)
        {
            ShowAdd(scoreAddText, score);
            ShowAdd(coinAddText, coin);
        }

        private void ShowAdd(Text text, int value)
        {
            if (text == null)
            {
                return;
            }
            // The text is written even when hidden, so a zero value leaves "+0" on an inactive
            // object.
            text.gameObject.SetActive(value > 0);
            text.text = "+" + value;
        }

        /// <summary> 完美击杀：连击数和本次得分 </summary>
        public void ShowPerfect(int prefectTime, int score)
        {
            if (perfectText == null)
            {
                return;
            }
            perfectText.gameObject.SetActive(true);
            perfectText.text = string.Format("完美 x{0}  +{1}", prefectTime, score);
        }

        /// <summary> 按连击数说一句助威语 </summary>
        public void Speak(int prefectTime)
        {
            if (speakText == null || speakWords.Length == 0)
            {
                return;
            }
            speakText.gameObject.SetActive(true);
            // The index is prefectTime - 1 clamped to the array. With four words, 1 picks the
            // first, 6 picks the last, and 0 or less picks the first.
            speakText.text = speakWords[System.Math.Max(0, System.Math.Min(prefectTime - 1, speakWords.Length - 1))];
        }

        /// <summary> 显示或隐藏boss血条，hp 为满血，bars 为血条层数 </summary>
        public void ShowBossHp(bool show, int hp, int bars)
        {
            if (bossHpPanel != null)
            {
                bossHpPanel.SetActive(show);
            }
            // Current hp starts equal to the new maximum.
            bossMaxHp = hp;
            bossHpBars = bars;
            SetBossHp(hp);
        }

        public void SetBossHp(int hp)
        {
            bossHp = hp;
            if (bossHpSlider != null)
            {
                // Example: 250 of 1000 gives 0.25, and a negative hp clamps to 0. A zero maximum
                // gives an empty bar instead of dividing by zero.
                bossHpSlider.value = bossMaxHp > 0 ? Mathf.Clamp01((float)hp / bossMaxHp) : 0;
            }
            if (bossHpText != null)
            {
                // Negative hp shows as 0, for example "0/1000".
                bossHpText.text = System.Math.Max(hp, 0) + "/" + bossMaxHp;
            }
        }
    }
}
