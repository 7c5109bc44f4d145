/*
 * Bridges to Java methods on the current Android activity for quitting and for showing more games.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 与安卓渠道的接口：退出游戏、更多游戏
    /// </summary>
    public class AndroidIFConnecter : Singleton<AndroidIFConnecter>
    {
        private AndroidJavaObject Activity
        {
            get
            {
                // The activity is fetched anew on each call. This works only in an Android player,
                // and the activity must define the methods called by name.
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        /// <summary>
        /// 渠道退出游戏（渠道 SDK 结束应用）
        /// </summary>
        public void ExitGame()
        {
            Activity.Call("exitGame");
        }

        /// <summary>
        /// 打开渠道的更多游戏
        /// </summary>
        public void MoreGame()
        {
            Activity.Call("moreGame");
        }
    }
}
