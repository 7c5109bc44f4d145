using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    /// <summary>
    /// 角色界面数据集：当前角色的生命与升级
    /// </summary>
    public class RoleContext : Context
    {
        /// <summary>
        /// Registers itself on ContextMgr, so the last constructed one is ContextMgr.Role.
        /// </summary>
        public RoleContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.Role = this;
        }

        /// <summary>
        /// 当前角色当前等级的生命
        /// </summary>
        public int Life
        {
            get { return Singleton<RoleModel>.Instance.GetCurRoleInfo().Life; }
        }

        /// <summary>
        /// 免费为当前角色升一级（新手引导）
        /// </summary>
        public void UpOneFree()
        {
            Singleton<RoleModel>.Instance.UpRoleLevel(Singleton<RoleModel>.Instance.GetCurRoleInfo());
        }
    }
}
