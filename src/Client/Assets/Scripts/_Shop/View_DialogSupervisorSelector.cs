/*
 * Scrollable picker of supervisor shop items. Open loads the prefab into a static cache.
 * InitInternal picks the N or R list by use type, sorts it, and creates one row per entry,
 * remembering each row's GameObject by position. After a short delay the list is repositioned and
 * centered on the first row. OK maps the centered row back to its shop item and reports it; Close
 * destroys the dialog and reports null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using PELDETRO;

public class View_DialogSupervisorSelector : MCView {
    public UIList List;

    public UICenterOnChildEx Center;

    public GameObject ListItemPrefab;

    static GameObject s_myPrefab = null;

    private ItemUseType m_useType;

    private ShopData m_commonData = null;
    
    private GameObject[] m_stringGOList = null; //アイテムコール時の配列順をobjectにしたもの

    private Action<MedalShopItem> m_didTapDelegate;

    private Vector3 m_listBasePosition;

    public static View_DialogSupervisorSelector Open(ItemUseType useType, ShopData data, Action<MedalShopItem> didClose) {
        if (s_myPrefab == null) {
            s_myPrefab = Resources.Load("_Shop/Dialog_SupervisorSelector") as GameObject;
        }
        var newDialog = 
            (Instantiate (s_myPrefab) as GameObject).GetComponent<View_DialogSupervisorSelector> ();
        newDialog.InitInternal (useType, data, didClose);
        return newDialog;
    }

    private void InitInternal (ItemUseType useType, ShopData data, Action<MedalShopItem> didClose) {
        m_commonData = data;
        m_didTapDelegate = didClose;
        m_useType = useType;

        List<MedalShopItem> medalShopDataList = new List<MedalShopItem> ();
        if (useType == ItemUseType.CardNormalEve) {
            medalShopDataList = m_commonData.SupervisorListN;
        } else {
            medalShopDataList = m_commonData.SupervisorListR;
        }

        //サーバーから受け取ったスーパーバイザーの数だけ生成し、配列に順番通りに入れる
        medalShopDataList.Sort (
            (MedalShopItem x, MedalShopItem y) => {
                // The sort is ascending by ViewPriority and reorders the list held by ShopData
                // itself. As a result, indexes into SupervisorListN/R in DidTapOk match the row
                // order stored in m_stringGOList.
                return x.ViewPriority - y.ViewPriority;
            }
        );
        m_stringGOList = new GameObject[ medalShopDataList.Count ];

        // The list is parked far off-screen while rows are built, and WaitCreateList moves it
        // back.
        List.gameObject.transform.localPosition = new Vector3 (3000f, 3000f, 0f);;

        //アイテムコール時は意図した配列順で入らないため、この時は配列に意図した順で入れる
        for (int i = 0; i < medalShopDataList.Count; i++ ) {
            var listItem = List.CreateItem (ListItemPrefab).GetComponent<View_ListItemSupervisorInShop> ();
            // The row's position in the sorted list is cast to TeamID.
            listItem.Init (medalShopDataList [i], (TeamID)i, DidTapListItem);
            m_stringGOList [i] = listItem.gameObject;
        }

        StartCoroutine( "WaitCreateList" );
    }

    /// <summary>
    /// Waits 0.1 seconds, then shows the list, repositions it and centers on the first row.
    /// </summary>
    IEnumerator WaitCreateList() {
        yield return new WaitForSeconds( 0.1f );

        List.gameObject.transform.localPosition = Vector3.zero;

        List.Reposition (true);

        Centering (m_stringGOList [0]);
    }
    
    protected override void OnDestroy ()
    {
        // Clearing the static prefab makes the next Open load it again.
        s_myPrefab = null;
        m_didTapDelegate = null;
        base.OnDestroy ();
    }

    private void Centering(GameObject obj) {
        StartCoroutine(CenteringInternal(obj));
    }
    
    /// <summary>
    /// Assigning the centered object is deferred by one frame.
    /// </summary>
    private IEnumerator CenteringInternal(GameObject obj) {
        yield return null;
        
        Center.centeredObject = obj;
    }

    /// <summary>
    /// centeredObject is read after Recenter, and its position in m_stringGOList indexes the sorted
    /// list. The dialog stays open after reporting.
    /// </summary>
    private void DidTapOk() {
        Center.Recenter();
        GameObject centeringObj = Center.centeredObject;

        int objNum = Array.FindIndex<GameObject>(m_stringGOList,i => { return i == centeringObj; });


        if(m_didTapDelegate != null) {
            MedalShopItem checkMedalShopData = m_useType == ItemUseType.CardNormalEve ?
                 m_commonData.SupervisorListN[objNum] : m_commonData.SupervisorListR[objNum];
            m_didTapDelegate(checkMedalShopData);
        }
    }
    
    /// <summary>
    /// A null item tells the caller the picker was closed without a choice.
    /// </summary>
    private void DidTapClose() {
        GameObject.Destroy(this.gameObject);
        if (m_didTapDelegate != null) {
            m_didTapDelegate (null);
        }
    }
    
    private void DidTapListItem(GameObject go) {
        Debug.Log("DidTapListItem");
        Centering(go);
    }
}
