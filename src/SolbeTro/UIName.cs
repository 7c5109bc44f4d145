using System;

namespace SolbeTro
{
    /// <summary>
    /// Explicit values start at 1, so the default 0 names no screen.
    /// </summary>
    [Serializable]
    public enum UIName
    {
        /// <summary>
        /// 首页
        /// </summary>
        MainUI=1,
        /// <summary>
        /// 角色界面
        /// </summary>
        RoleUI=2
    }
}
