/*
 * Shows the agreement text as a single list item sized to that text, and passes the user's answer
 * to the callback set by Init before destroying itself.
 */
using UnityEngine;

public class Dialog_LoginAgreement : MCView
{
    public UIList List;
    System.Action<bool> m_didEnd;    // didEnd : NEXTは true, BACKは false

    protected override void OnDestroy()
    {
        m_didEnd = null;
        base.OnDestroy();
    }

    public void Init(string agreement, System.Action<bool> didEnd) 
    {
        m_didEnd = didEnd;

        var item = List.CreateItem(Resources.Load("_Title/_FirstPlay/ListItem_LoginAgreement") as GameObject);
        var label = item.gameObject.GetComponentInChildren<UILabel>();
        label.text = agreement;

        // The label's relative height times its vertical scale gives the shown height, e.g. 12 at
        // scale 20 gives 240; the cell and the collider both take it.
        var labelHeight = label.relativeSize.y * label.transform.localScale.y;
        item.CellHeight = labelHeight;

        var coll = item.GetComponent<BoxCollider>();
        coll.size   = new Vector3(coll.size.x,   labelHeight, coll.size.z);
        // Centering at minus half the height makes the collider extend downward from the item's
        // origin over the text.
        coll.center = new Vector3(coll.center.x, labelHeight / -2f,  coll.center.z);
    }

    void DidTapNext() 
    {
        m_didEnd(true);
        Destroy(gameObject);
    }

    void DidTapBack() 
    {
        m_didEnd(false);
        Destroy(gameObject);
    }
}
