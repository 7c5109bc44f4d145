/*
 * Wraps text in a rich-text color tag chosen by quality level, from white up to gold.
 */
using UnityEngine;

namespace SolbeTro
{
    public class TextQuality
    {

        //白绿蓝紫金
        static string[] stringColors = new[] { "ffffff", "19ec2d", "00b4ff", "ff00f0", "ffd800" };
        /// <summary>
        /// 设置文本提示颜色
        /// </summary>
        /// <param name="s">文本内容</param>
        /// <param name="type">品阶</param>
        /// <returns></returns>
        public static string SetTextColor(string s, QualityType type)
        {
            int i = (int)type;
            // Out-of-range levels fall back to white; level 2 gives <color=#00b4ff>text</color>.
            if (i < 0 || i >= stringColors.Length)
            {
                return "<color=#FFffff>" + s + "</color>";
            }
            return "<color=#" + stringColors[(int)type] + ">" + s + "</color>";
        }
    }
}
