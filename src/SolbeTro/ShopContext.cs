/*
 * Holds the shop panel's bindable state: the list of shop entries and the selected tab, which
 * ShopModel refills whenever the tab changes.
 */
using UnityEngine;
using Devdog.InventorySystem.UI;
using Slash.Unity.DataBind.Core.Data;
using Devdog.General;
namespace SolbeTro
{
    public class ShopContext : Context
    {
        private readonly Collection<ShopItemContext> shopItemList = new Collection<ShopItemContext>();
        private readonly Property<int> tabIndexProperty = new Property<int>();
        public ShopContext()
            : base()
        {
            // Registers itself as ContextMgr.Shop, the instance ShopModel.GetContext fills, so the
            // most recently constructed instance is the one in use.
            MonoSingletonBase<ContextMgr>.Instance.Shop = this;
        }
        public Collection<ShopItemContext> shopItems
        {
            get { return this.shopItemList; }
        }

        public int tabIndex
        {
            get { return this.tabIndexProperty.Value; }
            set { this.tabIndexProperty.Value = value; }
        }
        public void ClickTab(int tabIndex)
        {
            // Clicking the current tab does nothing. Otherwise the list is rebuilt for the new
            // tab, passed as a string to match the config's tab values.
            if (this.tabIndex == tabIndex) return;
            this.tabIndex = tabIndex;
            Singleton<ShopModel>.Instance.GetContext(this.tabIndex.ToString());
        }

    }
}
