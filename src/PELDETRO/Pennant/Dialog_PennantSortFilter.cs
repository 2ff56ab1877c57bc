/*
 * Presents a picker with one entry per PennantFilterType and reports the chosen filter. Init
 * stores the current filter and the result callback. Start builds the entries, then centers on the
 * current filter one frame later. Tapping an entry centers it. Decide reports the centered entry's
 * type, or the original filter when nothing is centered, and closes the dialog; close destroys it
 * without reporting.
 */
using System.Collections;
using System;
using UnityEngine;


namespace PELDETRO.Pennant
{
    /// <summary>
    /// ペナントソート＆フィルター切り分け
    /// </summary>
    public class Dialog_PennantSortFilter : MCView
    {
        public UIList List;
        public UICenterOnChildEx ListCenter;          // リスト中央化コンポーネント
    
        private PennantFilterType m_nowFilter;
        /// <summary>
        /// With no callback set, DidTapDecide does nothing and the dialog stays open.
        /// </summary>
        private Action<PennantFilterType> m_didChangeEnd;

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void Init( PennantFilterType filterMode, Action<PennantFilterType> didChangeEnd )
        {
            m_nowFilter = filterMode;
            m_didChangeEnd = didChangeEnd;
        }
        
        IEnumerator Start()
        {
            // Waits one frame if Init has not supplied a callback yet; the list is built
            // afterwards either way.
            if( m_didChangeEnd == null ) yield return null;

            var listItemPrefab = Resources.Load( "_Common/_Card/_Filter/ListItem_CardSortFilter" ) as GameObject;
            View_ListItem_CardFilter centerItem = null;

            foreach( PennantFilterType type in Enum.GetValues( typeof( PennantFilterType ) ) )
            {
                var item = List.CreateItem( listItemPrefab ).GetComponent< View_ListItem_CardFilter >();
                
                item.Type = type;
                item.ItemName.text = type.ToName();
                item.DidTapDelegate = DidTapItem;

                // Remembers the entry for the filter passed to Init so it can be centered.
                if( type == m_nowFilter ) centerItem = item;
            }

            List.Reposition( true );

            yield return null;

            // Recentering happens one frame after the entries are positioned.
            if( centerItem != null ) ListCenter.Recenter( centerItem.gameObject, smooth: 10.0f );
        }

        void DidTapItem( GameObject item )
        {
            ListCenter.centeredObject = item;
        }

        void DidTapDecide()
        {
            if( m_didChangeEnd == null ) return;

            if( ListCenter.centeredObject != null ) m_didChangeEnd( ( PennantFilterType )( int )ListCenter.centeredObject.GetComponent< View_ListItem_CardFilter >().Type );
            else m_didChangeEnd( m_nowFilter );

            Destroy( this.gameObject );
        }

        void DidTapClose()
        {
            Destroy( this.gameObject );
        }
   }
}
