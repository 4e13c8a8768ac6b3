/*
 * Wraps the shop's ShopPanel in a scalable frame and turns button presses and tutorial actions
 * into panel calls, frame-manager calls and tutorial conditions. While enabled, it listens for
 * tutorial actions and forwards a FilterShopList action to the panel as a list of keys to show.
 * The back, coins and gems handlers each hide the current frame through PPFrameManager; back and
 * coins then raise a tutorial condition.
 */
using UnityEngine;
using PotionPunch;

namespace PotionPunch.UI
{
    public class ShopFrame : ScalingFrame
    {
        public ShopPanel panel;

        public void OnEnable()
        {
            // Registration is skipped when the event manager is absent. OnDisable removes the same
            // handler, so these two methods must stay paired.
            if (EventManager.Instance != null) EventManager.Instance.AddListener<TutorialActionEvent>(TutorialEventReceived);
        }

        public void OnDisable()
        {
            if (EventManager.Instance != null) EventManager.Instance.RemoveListener<TutorialActionEvent>(TutorialEventReceived);
        }

        public void TutorialEventReceived(TutorialActionEvent tutorialEvent)
        {
            if (tutorialEvent.eventKey == "FilterShopList")
            {
                var filteredItems = new System.Collections.Generic.List<string>();
                // Only the values of the pairs are kept. An empty table gives an empty list, which
                // the panel treats as turning filtering off.
                foreach (ActionKeyPair pair in tutorialEvent.table)
                {
                    filteredItems.Add(pair.value);
                }
                panel.UpdateFilterList(filteredItems);
            }
        }

        public void SetCategory(ShopItemCategory category, int index)
        {
            panel.SetCategory(category, index);
        }

        //Called By Back Button
		public override void DidPressBack()
		{
            base.DidPressBack();
			Hide();
            PPFrameManager.Instance.HideCurrent();

            // The blur object is looked up by tag on each press. The step is skipped when no
            // object has the tag or it has no BlurShaderPanel.
            GameObject blur = GameObject.FindGameObjectWithTag("BlurBackground");
            if (blur != null&& blur.GetComponent<BlurShaderPanel>() != null)
            {
                blur.GetComponent<BlurShaderPanel>().HideBlur();
            }

			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_SHOP_BACK"));
		}

        //Called By Top Coins Button
        public void DidPressCoins()
        {
            PPFrameManager.Instance.HideCurrent();
            PPFrameManager.Instance.ShowInAppCoins();

			EventManager.Instance.TriggerEvent(new TutorialConditionEvent("DID_PRESS_SHOP_INAPP"));
        }

        //Called By Top Gems Button
        public void DidPressGems()
        {
            PPFrameManager.Instance.HideCurrent();
            PPFrameManager.Instance.ShowInAppGems();
        }

        public override void DidFocus()
        {
            base.DidFocus();
        }

        public override void DidUnfocus()
        {
            base.DidUnfocus();
        }

        public void SaveShopData()
        {
            PlayerManager.Instance.SaveShopData();
        }
    }

}
