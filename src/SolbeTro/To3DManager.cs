/*
 * Holds two variants of the role display manager that place pooled role models under a ModelNode
 * child at local height 24 and scale 250. To2DManager1 keeps two models: one set by SetRoleModel
 * that follows changeDress events and plays the role voice, and a second loaded by LoadRoleModel
 * with a caller-given placement and an optional win or lose animation. To2DManager2 keeps one
 * model slot shared by all its loaders, adds the zzx silk effect, and can also adopt an already
 * spawned transform.
 */
using CustomET;
using SolbeTro;
using PathologicalGames;
using UnityEngine;

namespace SolbeTro
{
    public class To2DManager1 : MonoSingletonBase<To2DManager1>
    {
        public enum AnimationType
        {
            Null = 0,
            Lose = 1,
            Win = 2,
        }
        public Transform RoleModelTran;
        SpawnPool Pool;

        public bool IsInit;

        /// <summary>
        /// Static, so it tracks the last voice across instances of this class, separately from
        /// To2DManager's own copy.
        /// </summary>
        private static string soundNameOld;

        /// <summary>
        /// Second model slot used only by Model and LoadRoleModel; SetRoleModel never touches it.
        /// </summary>
        public Transform RoleModelTran1;

        void Awake()
        {
            // The pool and the changeDress listener are set here; OnDestroy removes the listener.
            Pool = PoolManager.Pools["CharactersPool"];
            Singleton<EventDispatcher>.Instance.AddListener("changeDress", changeDress);
        }

        // Use this for initialization
        void Start()
        {
        }

        public override void Init()
        {

        }

        public void SetRoleModel(int index)
        {
            // Only the previous model in this slot goes back to the pool; RoleModelTran1 stays.
            if (RoleModelTran != null)
            {
                Pool.Despawn(RoleModelTran);
            }
            // Index is 1-based into RoleList, as in To2DManager.
            var prefabName = Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName;
            RoleModelTran = Pool.Spawn(Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName);
            // The model is parented under the ModelNode child before placement, so the local
            // values below are relative to that node.
            RoleModelTran.SetParent(transform.FindChild("ModelNode"));
            // Unlike To2DManager, the model sits 24 units up at 250 times scale, with no shadow or
            // silk effect.
            RoleModelTran.localPosition = new Vector3(0F, 24F, 0);
            RoleModelTran.localScale = new Vector3(250F, 250F, 250F);
            RoleModelTran.localRotation = Quaternion.Euler(0, 180, 0);
            GameObjectExtendUtil.SetLayerRecursive(RoleModelTran, 20);
            // Passes the role index as the changeDress payload, so direct calls and events share
            // the same conversion.
            changeDress(index);
            AnimatorManager animatorMgr = RoleModelTran.GetComponent<AnimatorManager>();
            if (animatorMgr)
            {
                animatorMgr.Init();
                animatorMgr.Enter();
            }

            // The show voice plays whatever the loading scene type.
            PlayRoleSound(Singleton<RoleModel>.Instance.RoleList[index - 1].SoundShow);
        }

        void changeDress(object roleId)
        {
            // Event payloads arrive as objects; the role id is read back through its string form.
            RoleModelTran.GetComponent<RoleDressManager>().InitRoleDress(Singleton<DressModel>.Instance.GetWearDress((roleId.ToString()).ToInt()));

        }

        /// <summary>
        /// 播放角色2D claip
        /// </summary>
        public static void PlayRoleSound(string soundName)
        {
            // Stops the last voice this class started; an empty name stops without starting a new
            // one.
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

        /// <summary>
        /// Builds the second model: fetches the pool if Awake has not run yet, swaps out the
        /// previous second model, and dresses it using the index directly as role id.
        /// </summary>
        void Model(int index, AnimationType type = AnimationType.Null)
        {
            if (Pool == null)
            {
                Pool = PoolManager.Pools["CharactersPool"];
            }
            if (RoleModelTran1 != null)
            {
                Pool.Despawn(RoleModelTran1);
            }
            var prefabName = Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName;
            RoleModelTran1 = Pool.Spawn(prefabName);
            RoleModelTran1.SetParent(transform.FindChild("ModelNode"));
            GameObjectExtendUtil.SetLayerRecursive(RoleModelTran1, 20);
            RoleModelTran1.GetComponent<RoleDressManager>().InitRoleDress(Singleton<DressModel>.Instance.GetWearDress(index));
            AnimatorManager animatorMgr = RoleModelTran1.GetComponent<AnimatorManager>();
            if (animatorMgr)
            {
                animatorMgr.Init();
                // Null only calls Init; Lose and Win also call the matching animator method.
                switch (type)
                {
                    case AnimationType.Null:
                        break;
                    case AnimationType.Lose:
                        animatorMgr.Lose();
                        break;
                    case AnimationType.Win:
                        animatorMgr.Win();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <param name="index">index角色</param>
        /// <param name="pos">pos位置</param>
        /// <param name="scale">scale大小</param>
        /// <param name="rotation">rotation旋转</param>
        public void LoadRoleModel(int index, Vector3 pos, Vector3 scale, Vector3 rotation, AnimationType type = AnimationType.Null)
        {
            // Position, scale and rotation are applied after Model, so they override whatever the
            // spawn left.
            Model(index, type);
            RoleModelTran1.localPosition = pos;
            RoleModelTran1.localScale = scale;
            RoleModelTran1.localEulerAngles = rotation;
        }

        void OnDestroy()
        {
            Singleton<EventDispatcher>.Instance.RemoveListener("changeDress", changeDress);
            print("Script was destroyed");
        }



    }


    /// <summary>
    /// Pool is set in Awake, as in To2DManager1.
    /// </summary>
    public class To2DManager2 : MonoSingletonBase<To2DManager2>
    {
        public enum AnimationType
        {
            Null = 0,
            Lose = 1,
            Win = 2,
        }
        public Transform RoleModelTran;
        SpawnPool Pool;

        // Use this for initialization
        void Awake() { Pool = PoolManager.Pools["CharactersPool"]; }
        void Start() { }
        public override void Init()
        { }

        /// <summary>
        /// Same flow as To2DManager1.SetRoleModel but without the changeDress event or voice; the
        /// dress uses the index as role id, and a new silk effect is spawned for zzx prefabs on
        /// every call.
        /// </summary>
        public void SetRoleModel(int index)
        {
            if (RoleModelTran != null)
            {
                Pool.Despawn(RoleModelTran);
            }
            var prefabName = Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName;
            RoleModelTran = Pool.Spawn(Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName);
            if (prefabName.Contains("zzx"))
            {
                Transform zzx_enter_silk = Pool.Spawn("zzx_enter_silk");
                // The silk effect is parented to the model at its origin.
                zzx_enter_silk.SetParent(RoleModelTran);
                zzx_enter_silk.localPosition = Vector3.zero;
            }
            RoleModelTran.SetParent(transform.FindChild("ModelNode"));
            RoleModelTran.localPosition = new Vector3(0F, 24F, 0);
            RoleModelTran.localScale = new Vector3(250F, 250F, 250F);
            RoleModelTran.localRotation = Quaternion.Euler(0, 180, 0);
            GameObjectExtendUtil.SetLayerRecursive(RoleModelTran, 20);
            RoleModelTran.GetComponent<RoleDressManager>().InitRoleDress(Singleton<DressModel>.Instance.GetWearDress(index));
            AnimatorManager animatorMgr = RoleModelTran.GetComponent<AnimatorManager>();
            if (animatorMgr)
            {
                animatorMgr.Init();
                animatorMgr.Enter();
            }
        }


        /// <summary>
        /// Shares RoleModelTran with SetRoleModel and the other Model overload, so any loader
        /// replaces the model the others placed.
        /// </summary>
        void Model(int index, AnimationType type = AnimationType.Null)
        {
            // This fetch covers calls that arrive before Awake.
            if (Pool == null)
            {
                Pool = PoolManager.Pools["CharactersPool"];
            }
            if (RoleModelTran != null)
            {
                Pool.Despawn(RoleModelTran);
            }
            var prefabName = Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName;
            RoleModelTran = Pool.Spawn(Singleton<RoleModel>.Instance.RoleList[index - 1].PrefabName);
            if (prefabName.Contains("zzx"))
            {
                Transform zzx_enter_silk = Pool.Spawn("zzx_enter_silk");
                zzx_enter_silk.SetParent(RoleModelTran);
                zzx_enter_silk.localPosition = Vector3.zero;
            }
            RoleModelTran.SetParent(transform.FindChild("ModelNode"));
            GameObjectExtendUtil.SetLayerRecursive(RoleModelTran, 20);
            RoleModelTran.GetComponent<RoleDressManager>().InitRoleDress(Singleton<DressModel>.Instance.GetWearDress(index));
            AnimatorManager animatorMgr = RoleModelTran.GetComponent<AnimatorManager>();
            if (animatorMgr)
            {
                animatorMgr.Init();
                switch (type)
                {
                    case AnimationType.Null:
                        break;
                    case AnimationType.Lose:
                        animatorMgr.Lose();
                        break;
                    case AnimationType.Win:
                        animatorMgr.Win();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Adopts a transform the caller already has instead of spawning one; the previous model
        /// goes back to the pool, and no dress is applied.
        /// </summary>
        void Model(Transform tran, AnimationType type = AnimationType.Null)
        {

            if (RoleModelTran != null)
            {
                Pool.Despawn(RoleModelTran);
            }
            // The given transform becomes the current model, so a later load hands it to
            // Pool.Despawn.
            RoleModelTran = tran;
            RoleModelTran.SetParent(transform.FindChild("ModelNode"));
            GameObjectExtendUtil.SetLayerRecursive(RoleModelTran, 20);
            AnimatorManager animatorMgr = RoleModelTran.GetComponent<AnimatorManager>();
            if (animatorMgr)
            {
                animatorMgr.Init();
                switch (type)
                {
                    case AnimationType.Null:
                        break;
                    case AnimationType.Lose:
                        animatorMgr.Lose();
                        break;
                    case AnimationType.Win:
                        animatorMgr.Win();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <param name="index">index角色</param>
        /// <param name="pos">pos位置</param>
        /// <param name="scale">scale大小</param>
        /// <param name="rotation">rotation旋转</param>
        public void LoadRoleModel(int index, Vector3 pos, Vector3 scale, Vector3 rotation, AnimationType type = AnimationType.Null)
        {
            // Example: LoadRoleModel(2, pos, scale, rot, AnimationType.Win) spawns RoleList[1]'s
            // prefab, plays Win, then places it.
            Model(index, type);
            RoleModelTran.localPosition = pos;
            RoleModelTran.localScale = scale;
            RoleModelTran.localEulerAngles = rotation;
        }
        /// <param name="tran">预设</param>
        /// <param name="pos">pos位置</param>
        /// <param name="scale">scale大小</param>
        /// <param name="rotation">rotation旋转</param>
        public void LoadRoleModel(Transform tran, Vector3 pos, Vector3 scale, Vector3 rotation, AnimationType type = AnimationType.Null)
        {
            // Same placement as the index overload, applied to the adopted transform.
            Model(tran, type);
            RoleModelTran.localPosition = pos;
            RoleModelTran.localScale = scale;
            RoleModelTran.localEulerAngles = rotation;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
