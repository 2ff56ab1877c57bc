/*
 * Holds whether the card detail should remember its last face and back tab, together with those
 * two values. View_CardDetail reads them in Init and writes them in OnDestroy only while IsEnable
 * is true.
 */
using UnityEngine;

namespace PELDETRO
{
    /// <summary>
    /// カード詳細の状態保持
    /// </summary>
    public class CardDetailState
    {
        // ---- [プロパティ ]----
        private bool m_bEnable = false;
        public bool IsEnable
        {
            get{return m_bEnable;}
            set
            {
                // Turning tracking off restores the front face and the Ability tab, so enabling it
                // again starts from the defaults.
                m_bEnable = value;
                // 無効化したら状態リセット
                if(value == false)
                {
                    Reset();
                }
            }
        }

        // 裏面状態
        public View_CardDetailBack.Tab BackTab = View_CardDetailBack.Tab.Ability;
        // 表面and裏面状態
        public bool IsFront = true;



        // ---- [メソッド ]----
        private void Reset()
        {
            // These match the field initializers, so a reset object looks like a new one.
            this.IsFront = true;
            this.BackTab = View_CardDetailBack.Tab.Ability;
        }
    }

}
