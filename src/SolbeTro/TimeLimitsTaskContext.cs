/*
 * Holds the data-bound state of the time-limited task panel. A root context registers itself with
 * ContextMgr when it is constructed, and exposes fixed Items and Awards collections plus the
 * selected tab. A per-task item context keeps its values in Property fields, so bound views see
 * changes. TimeLimitsTaskModel adds entries to both collections the first time, then overwrites
 * them in place through Replace and ReplaceAward, so the collection and element instances that
 * views are bound to stay the same.
 */
using Slash.Unity.DataBind.Core.Data;

namespace SolbeTro
{
    public class TimeLimitsTaskContext : Context
    {
        /// <summary>
        /// Each construction overwrites ContextMgr.TimeLimitsTask. The model and the UI always read
        /// whichever instance was created most recently.
        /// </summary>
        public TimeLimitsTaskContext()
        {
            MonoSingletonBase<ContextMgr>.Instance.TimeLimitsTask = this;
        }

        /// <summary>
        /// Readonly, so the collection instance returned by Items never changes. GetContext adds to
        /// it only while it is empty, and otherwise rewrites its entries by index.
        /// </summary>
        private readonly Collection<TimeLimitsTaskItemContext> ItemList = new Collection<TimeLimitsTaskItemContext>();

        /// <summary>
        /// Entries line up with ItemList by index. GetContext adds one award context per task in
        /// the same loop pass, and GetItemContext reads both collections at the same tab index.
        /// </summary>
        private readonly Collection<TimeLimitsAwardContext> AwardList = new Collection<TimeLimitsAwardContext>();

        public Collection<TimeLimitsTaskItemContext> Items
        {
            get
            {
                return ItemList;
            }
        }

        public Collection<TimeLimitsAwardContext> Awards
        {
            get
            {
                return AwardList;
            }
        }

        /// <summary>
        /// Bindable tab selection. The setter only stores the value; it does not load the task for
        /// that tab.
        /// </summary>
        public int tabIndex
        {
            get
            {
                return this.tabIndexProperty.Value;
            }
            set
            {
                this.tabIndexProperty.Value = value;
            }
        }

        private readonly Property<int> tabIndexProperty = new Property<int>();
    }

    public class TimeLimitsTaskItemContext : Context
    {
        /// <summary>
        /// A plain field rather than a Property, so setting it sends no change notification to
        /// bound views. GetContext uses it as the key into the saved state table.
        /// </summary>
        public int id;

        public TimeLimitsAwardItemContext award1
        {
            get
            {
                return this.award1Property.Value;
            }
            set
            {
                this.award1Property.Value = value;
            }
        }

        public TimeLimitsAwardItemContext award2
        {
            get
            {
                return this.award2Property.Value;
            }
            set
            {
                this.award2Property.Value = value;
            }
        }

        public TimeLimitsAwardItemContext award3
        {
            get
            {
                return this.award3Property.Value;
            }
            set
            {
                this.award3Property.Value = value;
            }
        }

        public int taskId
        {
            get
            {
                return this.taskIdProperty.Value;
            }
            set
            {
                this.taskIdProperty.Value = value;
            }
        }

        /// <summary>
        /// The count the task's progress must reach. It comes from the Target column of the
        /// TimeLimitsInfo row, and TimeLimitsTaskMono substitutes it for X in taskDesc.
        /// </summary>
        public int taskTaget
        {
            get
            {
                return this.taskTagetProperty.Value;
            }
            set
            {
                this.taskTagetProperty.Value = value;
            }
        }

        public string taskDesc
        {
            get
            {
                return this.taskDescProperty.Value;
            }
            set
            {
                this.taskDescProperty.Value = value;
            }
        }

        /// <summary>
        /// The state read from the saved TimeLimitsTaskCurState value. TimeLimitsTaskMono and
        /// TimeLimitsUIMgr branch on it to allow claiming or to swap icons.
        /// </summary>
        public TimeLimitsTaskState timeLimitsTaskState
        {
            get
            {
                return this.timeLimitsTaskStateProperty.Value;
            }
            set
            {
                this.timeLimitsTaskStateProperty.Value = value;
            }
        }

        private readonly Property<int> taskIdProperty = new Property<int>();

        private readonly Property<int> taskTagetProperty = new Property<int>();

        private readonly Property<string> taskDescProperty = new Property<string>();

        private readonly Property<TimeLimitsAwardItemContext> award1Property = new Property<TimeLimitsAwardItemContext>();
        private readonly Property<TimeLimitsAwardItemContext> award2Property = new Property<TimeLimitsAwardItemContext>();
        private readonly Property<TimeLimitsAwardItemContext> award3Property = new Property<TimeLimitsAwardItemContext>();
        private readonly Property<TimeLimitsTaskState> timeLimitsTaskStateProperty = new Property<TimeLimitsTaskState>();

        /// <summary>
        /// Copies every field from source into target, so existing bound contexts keep their
        /// identity and views bound to them refresh in place rather than being rebound.
        /// </summary>
        public static void Replace(TimeLimitsTaskItemContext target, TimeLimitsTaskItemContext source)
        {
            // id has no backing Property, so of all these copies only the property-backed values
            // below notify views.
            target.id = source.id;
            target.award1 = source.award1;
            target.award2 = source.award2;
            target.award3 = source.award3;
            target.taskId = source.taskId;
            target.taskDesc = source.taskDesc;
            target.taskTaget = source.taskTaget;
            target.timeLimitsTaskState = source.timeLimitsTaskState;
        }
    }
}
