/*
 * Tracks which tab, "SingleTab" or "DoubleTab", is current, and shows, hides or toggles that tab's
 * "BtnRoot" child from click handlers. The mode handlers switch tabs with SetTab, hide the new
 * tab's BtnRoot, and update mCurrentTab, so all later handlers act on the chosen tab. Awake starts
 * on SingleTab.
 */
using UnityEngine;

namespace MoiveOnScreen
{
    public class SwitchControll : UnitySingleton<SwitchControll>
    {
        TransContainer mContainer;
        private Transform mCurrentTab;
        public override void Awake()
        {
            mContainer = new TransContainer(this.transform);
            // Every handler indexes the container with mCurrentTab, so this must be set before any
            // click arrives.
            mCurrentTab = mContainer["SingleTab"].transform;
        }
        public void OnClickBtn()
        {
            mContainer[mCurrentTab]["BtnRoot"].active = false;
        }

        public void MaskBtnOnClick()
        {
            // Hides only when shown; the end state is the same as setting it to false directly.
            if (mContainer[mCurrentTab]["BtnRoot"].active)
            {
                mContainer[mCurrentTab]["BtnRoot"].active = false;
            }
        }

        public void HandleSetBtnOnClick()
        {
            mContainer[mCurrentTab]["BtnRoot"].active = false;
        }

        public void BuyGlassBtnOnClick()
        {
            mContainer[mCurrentTab]["BtnRoot"].active = false;
            // The menu is hidden before the store page opens in the external browser.
            var url = UrlKeep.DOMAIN + "/launcher/productlists/index";
            Application.OpenURL(url);
        }

        public void DoubleBtnOnClick()
        {
            // DoubleBtnOnClick and SingleBtnOnClick both flip whichever tab is current, not a
            // fixed one.
            mContainer[mCurrentTab]["BtnRoot"].active = !mContainer[mCurrentTab]["BtnRoot"].active;
        }

        public void SingleModelBtnOnClick()
        {
            mContainer["SingleTab"].SetTab();
            mContainer["SingleTab/BtnRoot"].active = false;
            mCurrentTab = mContainer["SingleTab"].transform;
        }

        public void SingleBtnOnClick()
        {
            mContainer[mCurrentTab]["BtnRoot"].active = !mContainer[mCurrentTab]["BtnRoot"].active;
        }

        public void DoubleModelBtnOnClick()
        {
            mContainer["DoubleTab"].SetTab();
            mContainer["DoubleTab/BtnRoot"].active = false;
            mCurrentTab = mContainer["DoubleTab"].transform;
        }

    }
}
