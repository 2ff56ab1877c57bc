/*
 * One rarity row with a UISwitch that reports switch changes through DidTapSwitchDelegate; the
 * config view then reads RarityRaw and IsOn to update its bit set.
 */
using UnityEngine;
using System;
using PELDETRO;

namespace PELDETRO.Config.ProtectCard
{
    public class View_ListItem_ProtectCard : MCView
    {
        public System.Action<View_ListItem_ProtectCard> DidTapSwitchDelegate = null;

        private UISwitch protectSwitch;
        private CardRarityRaw rarityRaw;
        private bool bOn;

        public CardRarityRaw RarityRaw { get { return this.rarityRaw; } }
        public bool IsOn { get { return this.bOn; } }

        protected override void OnDestroy()
        {
            if (this.protectSwitch != null)
            {
                // Unsubscribes from the switch and drops the delegate so no taps reach the view
                // after this row is gone.
                this.protectSwitch.DidChangeEvent -= this.DidTapSwitch;
            }
            this.DidTapSwitchDelegate = null;
            base.OnDestroy();
        }

        public void Init(CardRarityRaw rarityRaw, bool bOn)
        {
            this.InitInternalLabel();

            this.rarityRaw = rarityRaw;
            this.bOn = bOn;

            this.InitDisp();
        }

        void InitDisp()
        {
            // Without a child UISwitch the row gets no event handler and no title.
            this.protectSwitch = this.gameObject.GetComponentInChildren<UISwitch>();
            if (this.protectSwitch == null)
            {
                return;
            }
            // The saved state is applied before subscribing, so this initial set is not reported
            // as a tap.
            this.protectSwitch.Switch(this.bOn, true);
            this.protectSwitch.DidChangeEvent += this.DidTapSwitch;

            this.Labels["PGM_Title"].text = ProtectSettingHelper.ToTitle(this.rarityRaw);
        }

        void DidTapSwitch(UISwitch slider)
        {
            // On means the switch sits at its left side.
            this.bOn = slider.IsLeft;

            if (this.DidTapSwitchDelegate != null)
            {
                this.DidTapSwitchDelegate(this);
            }
        }
    }
}
