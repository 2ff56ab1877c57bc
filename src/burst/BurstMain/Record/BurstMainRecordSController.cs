/*
 * Sub-screen controller for the burst record page: OnInit fetches the ability explosion history
 * and reports success when the request completes without error, and OnDispStart attaches this
 * object under ScreenAnchor and builds the record view with the shared screen data.
 */
using UnityEngine;
using System;

using PELDETRO;
using PELDETRO.Burst;
using PELDETRO.Net;

public class BurstMainRecordSController : MCScreenController
{
    private BurstMainScreen m_commonData;

    private GameObject m_screen;

    public static BurstMainRecordSController Create(BurstMainScreen data)
    {
        GameObject obj = new GameObject("BurstMainRecord");
        var sc = obj.AddComponent<BurstMainRecordSController>();
        sc.m_commonData = data;
        return sc;
    }

    /// <summary>解放時処理</summary>
    public override void Dispose()
    {
        base.Dispose();
    }

    /// <summary>初期化処理</summary>
    public override void OnInit(Action<bool> didEnd)
    {
        ReqApiGetAbilityExplosionHistory req = NetCommand.REQ_API_GET_ABILITY_EXPLOSION_HISTORY.ToRequest() as ReqApiGetAbilityExplosionHistory;
        // If the command does not yield the expected request type, initialisation fails without
        // contacting the server.
        if(req == null)
        {
            didEnd(false);
            return;
        }
        
        req.ConnectToServer(res =>
        {
            didEnd(!res.IsError);
        });
    }

    /// <summary>初期表示開始時</summary>
    public override void OnDispStart()
    {
        MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);
        m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_BurstMain/_Record/Screen_BurstMainRecord") as GameObject);
        // The view component is looked up among the prefab's children, not only on its root.
        m_screen.GetComponentInChildren<Screen_BurstMainRecord>().Init(m_commonData);
    }
}
