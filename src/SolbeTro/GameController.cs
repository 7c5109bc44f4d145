/*
 * Starts, pauses and resumes a run by setting flags on GameInfo and RoleController. Pause changes
 * reach listeners through GameInfo.IsPause.
 */
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 一局的开始、暂停和继续
    /// </summary>
    public class GameController : MonoSingletonBase<GameController>
    {
        /// <summary> 暂停菜单 </summary>
        public GameObject pausePanel;

        /// <summary> 从 Loading 进入跑酷场景：重置本局数据，角色开始奔跑 </summary>
        public void StartGameFromLoading()
        {
            // Reset comes first, so the run is unpaused with fresh data before the role starts
            // moving.
            GameInfo.Instance.Init();
            RoleController.Instance.isStopRun = false;
        }

        /// <summary> 暂停游戏，showPausePanel 为 true 时打开暂停菜单 </summary>
        public void PauseGame(bool showPausePanel)
        {
            GameInfo.Instance.IsPause = true;
            if (showPausePanel && pausePanel != null)
            {
                pausePanel.SetActive(true);
            }
        }

        public void ResumeGame()
        {
            // The panel is hidden even when PauseGame did not open it.
            GameInfo.Instance.IsPause = false;
            if (pausePanel != null)
            {
                pausePanel.SetActive(false);
            }
        }
    }
}
