// Stand-in for the Unity engine (UnityEngine): Animator, its parameters and state callbacks (states entered by the host), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    // The controller names the StateMachineBehaviour types; each Animator using it has its own instances.
    public class RuntimeAnimatorController : Object
    {
        internal List<Type> behaviourTypes = new List<Type>();
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal int hash;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
            hash = Animator.StringToHash(stateName);
        }

        public int shortNameHash
        {
            get { return hash; }
        }

        public bool IsName(string name)
        {
            return stateName is not null && (name == stateName || name == "Base Layer." + stateName);
        }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip clipValue;

        public AnimationClip clip
        {
            get { return clipValue; }
        }
    }

    // Parameters are kept by hash (a trigger is a bool: GetBool tells whether it is set); the host enters and
    // leaves states with EnterState/ExitState, which call the behaviours' OnStateEnter/OnStateExit.
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        [NonSerialized] readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, string> current = new Dictionary<int, string>();
        // Made from the controller's types when first needed (a copy made by Instantiate gets its own).
        [NonSerialized] List<StateMachineBehaviour> behaviours;
        RuntimeAnimatorController controller;
        /// <summary>
        /// speed and applyRootMotion are only stored here; nothing in this stub plays clips or
        /// moves the object, unlike Unity's Animator.
        /// </summary>
        public float speed = 1f;
        public bool applyRootMotion;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                bools.Clear();
                ints.Clear();
                floats.Clear();
                current.Clear();
                behaviours = null;
            }
        }

        List<StateMachineBehaviour> Behaviours
        {
            get
            {
                if (behaviours is null)
                {
                    behaviours = controller is null
                        ? new List<StateMachineBehaviour>()
                        : controller.behaviourTypes.ConvertAll(t => (StateMachineBehaviour)Cloner.NewInstance(t));
                }
                return behaviours;
            }
        }

        public T AddBehaviour<T>() where T : StateMachineBehaviour, new()
        {
            List<StateMachineBehaviour> list = Behaviours; // made before T joins the controller, so T is not made twice
            if (controller is null)
            {
                controller = new RuntimeAnimatorController();
                controller.name = name;
            }
            controller.behaviourTypes.Add(typeof(T));
            T b = new T();
            list.Add(b);
            return b;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> found = new List<T>();
            foreach (StateMachineBehaviour b in Behaviours)
            {
                if (b is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        // CRC-32 of the name.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (int)~crc;
        }

        /// <summary>
        /// Any name is stored as a parameter here, while Unity warns when the controller defines no
        /// parameter by that name.
        /// </summary>
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }
        public void SetTrigger(string name) { SetBool(name, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
        public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return ints.TryGetValue(id, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }

        // Leaves the layer's current state and enters stateName.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // Here normalizedTime is ignored, layer -1 always means layer 0, and the exit and
            // enter callbacks run during this call; Unity instead switches state on the animator's
            // next update.
            int l = Math.Max(layer, 0);
            if (current.TryGetValue(l, out string old))
            {
                ExitState(old, l);
            }
            EnterState(stateName, l);
        }

        // The clip of the state last entered on the layer, a clip named after the state.
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex)
        {
            // Unity fills this only while a transition is under way, with the clips of the state
            // being entered; this stub always gives a clip for the state last entered on the
            // layer.
            if (!current.TryGetValue(layerIndex, out string s))
            {
                return new AnimatorClipInfo[0];
            }
            AnimationClip clip = new AnimationClip();
            clip.name = s;
            return new[] { new AnimatorClipInfo { clipValue = clip } };
        }

        public void EnterState(string stateName, int layer = 0)
        {
            current[layer] = stateName;
            Notify(stateName, layer, true);
        }

        public void ExitState(string stateName, int layer = 0)
        {
            Notify(stateName, layer, false);
        }

        void Notify(string stateName, int layer, bool enter)
        {
            AnimatorStateInfo info = new AnimatorStateInfo(stateName);
            foreach (StateMachineBehaviour b in Behaviours.ToArray())
            {
                try
                {
                    if (enter)
                    {
                        b.OnStateEnter(this, info, layer);
                    }
                    else
                    {
                        b.OnStateExit(this, info, layer);
                    }
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
        }
    }
}
