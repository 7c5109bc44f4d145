/*
 * Shows the chosen role's model in a UI view. Each model comes from the CharactersPool spawn pool
 * and replaces the previous one under the ModelNode child. It gets an extra silk effect for zzx
 * prefabs, a ground shadow, layer 20, the worn dress and an entry animation. A changeDress event
 * re-applies the dress to the current model, and a static helper stops the previous role voice
 * before playing a new one.
 */
using CustomET;
using System.Collections;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    public class To2DManager : MonoSingletonBase<To2DManager>
    {
        public enum AnimationType
        {
            Null,
            Lose,
            Win,
        }
        public Transform RoleModelTran;
        SpawnPool Pool;

        public bool IsInit = false;
        public Sprite ShadowImage;

        void Awake()
        {
            Pool = PoolManager.Pools["CharactersPool"];
            Singleton<EventDispatcher>.Instance.AddListener("changeDress", changeDress);
        }

        // Use this for initialization
        void Start()
        {
            if (IsInit)
            {
                // With IsInit set, the current role is shown as soon as the object starts.
                SetRoleModel(Singleton<RoleModel>.Instance.CurRoleId);
            }
        }


        public override void Init()
        {

        }

        public void SetRoleModel(int index)
        {
            if (RoleModelTran != null)
            {
                Pool.Despawn(RoleModelTran);
            }
            // Role indices are 1-based: index 1 reads RoleList[0].
            var prefabName = Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName;
            RoleModelTran = Pool.Spawn(Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName);
            if (prefabName.Contains("zzx"))
            {
                // If the model already has a silk child it is reused instead of spawning another.
                Transform zzx_enter_silk = RoleModelTran.FindChild("zzx_enter_silk");
                if (zzx_enter_silk == null)
                {
                    zzx_enter_silk = Pool.Spawn("zzx_enter_silk");
                    zzx_enter_silk.name = "zzx_enter_silk";
                }
                zzx_enter_silk.SetParent(RoleModelTran);
                zzx_enter_silk.localPosition = Vector3.zero;
            }
            RoleModelTran.SetParent(transform.FindChild("ModelNode"));
            RoleModelTran.localPosition = new Vector3(0, 0, 0);
            RoleModelTran.localRotation = Quaternion.Euler(0, 180, 0);
            addShadow();
            GameObjectExtendUtil.SetLayerRecursive(RoleModelTran, 20);
            // The int index is boxed and goes through changeDress's ToString().ToInt() conversion,
            // the same path the event uses.
            changeDress(index);
            AnimatorManager animatorMgr = RoleModelTran.GetComponent<AnimatorManager>();
            if (animatorMgr)
            {
                animatorMgr.Init();
                animatorMgr.Enter();
            }

            // The show voice plays only when the loading scene type is the UI scene.
            if (GlobalVarMgr.loadingSceneType == LoadingType.type_UIScene)
            {
                PlayRoleSound(Singleton<RoleModel>.Instance.RoleList[index - 1].SoundShow);
            }
        }

        void changeDress(object roleId)
        {
            RoleModelTran.GetComponent<RoleDressManager>().InitRoleDress(Singleton<DressModel>.Instance.GetWearDress((roleId.ToString()).ToInt()));

        }

        /// <summary>
        /// 添加阴影
        /// </summary>
        void addShadow()
        {
            // The shadow hangs under the dxm_MX/Bip001 bone and is created only if that bone has
            // no Shadow child yet.
            Transform parentT = RoleModelTran.FindChild("dxm_MX/Bip001");
            shadowT = parentT.Find("Shadow");
            if (!shadowT)
            {
                shadowT = new GameObject("Shadow", typeof(SpriteRenderer)).transform;
                shadowT.GetComponent<SpriteRenderer>().sprite = ShadowImage;
                shadowT.SetParent(parentT);
                shadowT.localScale = Vector3.one * 2;
                shadowT.localPosition = new Vector3(0, 0, -0.18f);
                shadowT.localRotation = Quaternion.Euler(0, 0, 0);
            }
            // Stopped and started by name, so each call keeps a single shadow loop.
            StopCoroutine("UpdateShadow");
            StartCoroutine("UpdateShadow");
        }

        Transform shadowT;
        IEnumerator UpdateShadow()
        {
            while (true)
            {
                // Each frame the shadow takes the bone's x and z but a fixed height of 2.18 and a
                // fixed world rotation, so it follows the role across the ground without bobbing
                // or tilting with the bone.
                Vector3 parentV3 = shadowT.parent.position;
                parentV3.y = 2.18f;
                shadowT.position = parentV3;//父级坐标，位置不随父级变化
                shadowT.rotation = Quaternion.Euler(270, 104, 0);//碰到这种情况不能继承父级旋转
                yield return 0;
            }
        }

        /// <summary>
        /// 执行角色展示动画
        /// </summary>
        public void RoleToShowAnim()
        {
            AnimatorManager animatorMgr = RoleModelTran.GetComponent<AnimatorManager>();
            if (animatorMgr)
            {
                animatorMgr.RandomShow();
            }

            // Also tells listeners to show the talk panel.
            Singleton<EventDispatcher>.Instance.Dispatch("ShowTalkPanel", true);
        }

        static string soundNameOld;
        /// <summary>
        /// 播放角色2D claip
        /// </summary>
        public static void PlayRoleSound(string soundName)
        {
            // The previous voice is stopped first, so an empty name just stops it and leaves
            // soundNameOld unchanged.
            if (!string.IsNullOrEmpty(soundNameOld))
            {
                AudioManger.Instance.StopSoundByName(soundNameOld);
            }
            if (string.IsNullOrEmpty(soundName))
            {
                return;
            }
            soundNameOld = soundName;
            AudioManger.Instance.PlaySoundByName(soundName);
        }
        void OnDestroy()
        {
            // Removes the listener added in Awake so the event no longer calls into this object.
            Singleton<EventDispatcher>.Instance.RemoveListener("changeDress", changeDress);
        }
    }


}
