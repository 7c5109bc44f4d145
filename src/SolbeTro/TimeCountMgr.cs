/*
 * Calls every registered action once a second, starting one second after Awake, through
 * InvokeRepeating on run.
 */
using CustomET;
using System.Collections.Generic;

namespace SolbeTro
{
    public class TimeCountMgr : MonoSingletonBase<TimeCountMgr>
    {
        List<System.Action> actions = new List<System.Action>();

        void Awake()
        {
            Init();
        }

        // Use this for initialization
        void Start()
        {
        }

        public void AddAction(System.Action act)
        {
            // The same delegate is added only once.
            if (!actions.Contains(act))
            {
                actions.Add(act);
            }
        }

        public override void Init()
        {
            InvokeRepeating("run", 1f, 1f);
        }

        void run()
        {
            // Count is re-read on each pass, so an action added during run is called in that same
            // tick.
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i]();
            }
        }



    }
}
