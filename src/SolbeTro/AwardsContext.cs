/*
 * Data-binding context for one reward entry. Each public member reads and writes its own readonly
 * Property field, so setting a member passes through the Property that bound views observe.
 */
using Slash.Unity.DataBind.Core.Data;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 一个奖励物品：Id、数量、描述、图标
    /// </summary>
    public class AwardsContext : Context
    {
        private readonly Property<int> itemIdProperty = new Property<int>();
        private readonly Property<int> itemCountProperty = new Property<int>();
        private readonly Property<string> itemDescProperty = new Property<string>();
        private readonly Property<Sprite> itemIconProperty = new Property<Sprite>();
        /// <summary>
        /// itemIconId and itemIcon are stored separately; setting one does not update the other.
        /// </summary>
        private readonly Property<int> itemIconIdProperty = new Property<int>();
        /// <summary>
        /// This background sprite slot is independent of the item icon.
        /// </summary>
        private readonly Property<Sprite> backGroundProperty = new Property<Sprite>();

        public int itemId
        {
            get { return itemIdProperty.Value; }
            set { itemIdProperty.Value = value; }
        }

        public int itemCount
        {
            get { return itemCountProperty.Value; }
            set { itemCountProperty.Value = value; }
        }

        public string itemDesc
        {
            get { return itemDescProperty.Value; }
            set { itemDescProperty.Value = value; }
        }

        public Sprite itemIcon
        {
            get { return itemIconProperty.Value; }
            set { itemIconProperty.Value = value; }
        }

        public int itemIconId
        {
            get { return itemIconIdProperty.Value; }
            set { itemIconIdProperty.Value = value; }
        }

        public Sprite backGround
        {
            get { return backGroundProperty.Value; }
            set { backGroundProperty.Value = value; }
        }
    }
}
