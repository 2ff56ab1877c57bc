/*
 * Drives the start edit scene through three screens in order: the create intro, the team info
 * form, then the card get screen. OnInit loads the scene's atlas and reports success; each next
 * callback destroys the current view before creating the next one from Resources and wiring its
 * callback. On the card get screen, next hides the attention card and asks the tutorial to restart
 * the scene, showing the card again if that fails.
 */
using UnityEngine;
using PELDETRO;

//スタート編集
public class StartEditSController : MCScreenController
{
    GameObject m_currentView;

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void OnInit(System.Action<bool> didEnd)
    {
        YTSApp.SharedInstance.PartsAssets.LoadAtlas(
            PartsAssetBundleType.StartEdit, (bError) => { didEnd(!bError); });
    }

    public override void OnDispStart()
    {
        Dock.SharedInstance.IsVisible = false;

        m_currentView = MCUIManager.CreateChild(
            gameObject, Resources.Load("_StartEdit/Screen_StartEdit_Create") as GameObject);
        m_currentView.GetComponent<Screen_StartEdit_Create>().init(DidTapNextFromCreate);

        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main);
    }


    public void DidTapNextFromCreate()
    {
        Destroy(m_currentView);
        m_currentView = null;
        m_currentView = MCUIManager.CreateChild(
            gameObject, Resources.Load("_StartEdit/Screen_StartEdit_TeamInfo") as GameObject);
        m_currentView.GetComponent<Screen_StartEdit_TeamInfo>().init(DidTapNextFromTeamInfo);
    }

    public void DidTapNextFromTeamInfo(StartEditData data)
    {
        Destroy(m_currentView);
        m_currentView = MCUIManager.CreateChild(
            gameObject, Resources.Load("_StartEdit/Screen_StartEdit_CardGet") as GameObject);
        var cardGet = m_currentView.GetComponent<Screen_StartEdit_CardGet>();
        cardGet.init(() =>
        {
            cardGet.SetEnableAttentionCard(false);

            YTSApp.SharedInstance.Tutorial.GoToRestartScene((bSuccess) =>
            {
                if (bSuccess)
                {
                    // The view is dropped only on success, so a failed attempt leaves the card get
                    // screen usable with its card shown again.
                    Destroy(m_currentView);
                    m_currentView = null;
                }
                else
                {
                    cardGet.SetEnableAttentionCard(true);
                }
            });
        });
    }
}
