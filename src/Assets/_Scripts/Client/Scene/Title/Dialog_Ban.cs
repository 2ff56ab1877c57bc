/*
 * Shows a dialog about the account's status, filling in its message and listing the status text,
 * and on close calls the end callback before destroying itself.
 */
using UnityEngine;
using System;
using PELDETRO.Net;

public class Dialog_Ban : MCView
{
    public UIList List;
    Action m_didEnd;

    public static Dialog_Ban Create()
    {
        var obj = GameObject.Instantiate(Resources.Load("_Title/Dialog_Ban")) as GameObject;
        return obj.GetComponent<Dialog_Ban>();
    }

    public void Init(RocAccountStatusText ro, Action didEnd)
    {
        m_didEnd = didEnd;

        InitInternalLabel();

        var baseMessage = Labels["PGM_Message"].text;
        // The label's prefab text serves as the format string; an unlimited term inserts an empty
        // string, otherwise a fixed phrase.
        Labels["PGM_Message"].text = string.Format(baseMessage,
            (ro.IsTermInfinity)
                ? string.Empty
                : "一定期間");

        var list = List.CreateItem(Resources.Load("_Title/ListItem_Ban") as GameObject).gameObject;
        list.GetComponentInChildren<UILabel>().text = ro.StatusText;
    }

    void DidTapClose()
    {
        m_didEnd();
        Destroy(gameObject);
    }
}
