namespace SolbeTro
{
    /// <summary>
    /// 全局变量（进程内，不保存）
    /// </summary>
    public static class GlobalVarMgr
    {
        /// <summary>
        /// 加载界面要去的场景，启动时去 UI 场景
        /// </summary>
        public static LoadingType loadingSceneType = LoadingType.type_UIScene;

        /// <summary>
        /// 游戏初次进入（播放片头）
        /// </summary>
        public static bool FirstEnter = true;

        /// <summary>
        /// 当前战斗类型
        /// </summary>
        public static FightType CurFightType = FightType.common;

        public static bool isFirstIntoSelectLevelUIPage = true;

        public static bool isFirstIntoRoleUIPage = true;

        public static int intoRoleUIPageCount = 0;

        /// <summary>
        /// 第一个显示的界面名，空表示还没有
        /// </summary>
        public static string firstUIPage = string.Empty;

        public static bool isFirstIntoUI = true;
    }
}
