/*
 * Holds up to three time-limit rewards for binding and grants them. ClickAwards collects the
 * non-empty awards into parallel lists, opens the shared awards panel with a close handler and
 * adds the items to the inventory at once. AddAwards grants the same items without any panel. When
 * the panel closes, the owning window is hidden, finishCallBack runs once and the show sequence is
 * popped. TimeLimitsAwardItemContext is a separate bindable item with an icon, a count and a
 * second icon id.
 */
using System.Collections.Generic;
using UnityEngine;
using Slash.Unity.DataBind.Core.Data;
using Devdog.InventorySystem.UI;
using System;
using Devdog.General;
using CustomET;

namespace SolbeTro
{
    public class TimeLimitsAwardContext : Context
    {
        private readonly Property<AwardsContext> award1Property = new Property<AwardsContext>();
        private readonly Property<AwardsContext> award2Property = new Property<AwardsContext>();
        private readonly Property<AwardsContext> award3Property = new Property<AwardsContext>();
        /// <summary>
        /// Runs at most once per assignment, because DoFinishCallBack clears it after calling it.
        /// </summary>
        public Action finishCallBack;
        public UIWindow window;
        public TimeLimitsAwardContext()
            : base()
        {
        }

        public AwardsContext award1
        {
            get { return this.award1Property.Value; }
            set { this.award1Property.Value = value; }
        }
        public AwardsContext award2
        {
            get { return this.award2Property.Value; }
            set { this.award2Property.Value = value; }
        }
        public AwardsContext award3
        {
            get { return this.award3Property.Value; }
            set { this.award3Property.Value = value; }
        }

        public void ClickAwards()
        {
            List<Sprite> Icons = new List<Sprite>();
            List<string> Descs = new List<string>();
            List<int> counts = new List<int>();
            List<int> itemIds = new List<int>();
            AddAwardsToList(this.award1, itemIds, counts, Icons, Descs);
            AddAwardsToList(this.award2, itemIds, counts, Icons, Descs);
            AddAwardsToList(this.award3, itemIds, counts, Icons, Descs);
            // The close handler is set before Show, so it is in place when the panel finishes. If
            // every award is empty, no panel opens, and nothing here hides the window or runs
            // finishCallBack.
            if (itemIds.Count > 0)
            {
                UIControllerMono.Instance.AwardsMono.finishCallBack = () =>
                {
                    DoWindowHide();
                    DoFinishCallBack();
                    ShowSequenceMgr.Instance.Pop();
                };

                UIControllerMono.Instance.AwardsMono.Show(itemIds, Icons, Descs);
            }
            if (itemIds.Count > 0)
            {
                // Items are added right after the panel opens, not when it closes. counts[i] pairs
                // with itemIds[i] because AddAwardsToList fills both lists together.
                for (int i = 0; i < itemIds.Count; i++)
                {
                    ItemUtil.Add(itemIds[i].ToString(), counts[i]);
                }
            }
        }
        public void AddAwards()
        {
            List<Sprite> Icons = new List<Sprite>();
            List<string> Descs = new List<string>();
            List<int> counts = new List<int>();
            List<int> itemIds = new List<int>();
            AddAwardsToList(this.award1, itemIds, counts, Icons, Descs);
            AddAwardsToList(this.award2, itemIds, counts, Icons, Descs);
            AddAwardsToList(this.award3, itemIds, counts, Icons, Descs);
            if (itemIds.Count > 0)
            {
                for (int i = 0; i < itemIds.Count; i++)
                {
                    ItemUtil.Add(itemIds[i].ToString(), counts[i]);
                }
            }
        }
        private void AddAwardsToList(AwardsContext ac, List<int> itemIds, List<int> counts, List<Sprite> icons, List<string> descs)
        {
            // Null awards and awards with a count of 0 or less are skipped, which keeps all four
            // lists the same length.
            if (ac != null && ac.itemCount > 0)
            {
                icons.Add(ac.itemIcon);
                descs.Add(ac.itemDesc);
                itemIds.Add(ac.itemId);
                counts.Add(ac.itemCount);
            }
        }
        public static void AddAward(AwardsContext ac)
        {
            // Unlike AddAwardsToList, this skips only null, and the count is passed through
            // unchanged.
            if (ac != null)
            {
                ItemUtil.Add(ac.itemId.ToString(), ac.itemCount);
            }
        }
        public void ClickClose()
        {
        }
        private void DoFinishCallBack()
        {
            if (finishCallBack != null)
            {
                Debug.LogWarning("finishCallBack!!!!");
                finishCallBack();
                // Cleared after the call, so a second close does not run it again.
                finishCallBack = null;
            }
        }
        private void DoWindowHide()
        {
            if (window != null)
                window.Hide();
        }

        /// <summary>
        /// Copies the three awards from source into target.
        /// </summary>
        public static void ReplaceAward(TimeLimitsAwardContext target, TimeLimitsAwardContext source)
        {
            target.award1 = source.award1;
            target.award2 = source.award2;
            target.award3 = source.award3;
        }
    }
    /// <summary>
    /// Bindable reward entry. Its id is a plain field and is not bound.
    /// </summary>
    public class TimeLimitsAwardItemContext : Context
    {
        private readonly Property<Sprite> iconProperty = new Property<Sprite>();
        private readonly Property<int> countProperty = new Property<int>();

        private readonly Property<int> icon2IdProperty = new Property<int>();
        public string id;

        public TimeLimitsAwardItemContext()
            : base()
        {
        }

        public Sprite icon
        {
            get { return this.iconProperty.Value; }
            set { this.iconProperty.Value = value; }
        }

        public int count
        {
            get { return this.countProperty.Value; }
            set { this.countProperty.Value = value; }
        }
        public int icon2Id
        {
            get { return this.icon2IdProperty.Value; }
            set { this.icon2IdProperty.Value = value; }
        }
    }
}
