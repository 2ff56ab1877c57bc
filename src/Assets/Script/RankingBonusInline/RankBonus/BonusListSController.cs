/*
 * Opens the ranking bonus list as its own UI root. Open builds the object, and InitInternal stores
 * the close callback, mode and event flag before OnInit requests ranking info. A successful
 * request builds m_data and then shows the list, unless an event is required and its term is over.
 * A failed request only runs the close callback. Each exit from the display ends by calling
 * m_didClose and Dispose, so a null callback would throw there.
 */
using PELDETRO;
using PELDETRO.RankBonus;

public class BonusListSController : MCScreenController
{
    private bool m_bEvent;

    private System.Action m_didClose;
    private PELDETRO.RankBonus.Mode m_mode;

    // ランキングボーナスの基底データ
    private RankingBonusData m_data;

    public BonusListSController()
    {
    }

    protected override void OnDestroy()
    {
        // Releases assets the destroyed screen no longer references before the base teardown runs.
        UnityEngine.Resources.UnloadUnusedAssets();

        base.OnDestroy();        
    }

    public static BonusListSController Open(System.Action didClose, Mode mode, bool bEvent = true)
    {
        var obj = new UnityEngine.GameObject("BonusList");
        var root = obj.AddComponent<UIRoot>();
        // Turns off automatic sizing so the fixed manualHeight of 960 set next is the one used.
        root.automatic = false;

        root.manualHeight = 960;

        obj.AddComponent<DestroyWhenSceneWillLoad>();
        var controler = obj.AddComponent<BonusListSController>();
        // Runs after AddComponent so the mode and event flag are stored before OnInit passes them
        // to the request.
        controler.InitInternal(didClose, mode, bEvent);

        return controler;
    }

    private void InitInternal(System.Action didClose, Mode mode, bool bEvent)
    {
        m_didClose = didClose;
        m_mode = mode;
        m_bEvent = bEvent;

        // On failure no screen is created, and the caller only gets its close callback.
        OnInit((bSuccess) =>
        {
            // 初期化成功
            if (bSuccess)
            {
                OnDispStart();
            }
            // 失敗
            else
            {
                m_didClose();
            }
        });
    }

    public override void OnInit(System.Action<bool> didEnd)
    {
        // m_data is set only on success, so OnDispStart, which reads it, runs only after this
        // reports true.
        RankBonusHelper.RequestToOwnRankingInfo((bool bSuccess, PELDETRO.Net.IRocRankBonusList ro) =>
        {
            if (!bSuccess)
            {
                didEnd(false);
                return;
            }

            // ランキングボーナスの基底データ
            m_data = new RankingBonusData(ro, m_mode, m_bEvent);

            didEnd(true);
        } , m_mode, m_bEvent);
    }

    public override void OnDispStart()
    {
        // With bEvent false the term is ignored and the list always shows; bEvent true with
        // IsEventTerm false takes the error branch.
        bool bDuring = m_bEvent ? m_data.IsEventTerm : true;
        // m_bEvent = true の状態での期間外の場合
        if (!bDuring)
        {
            var dialog = CommonDialogFactory.CreateSystemErrorWithClose();
            dialog.Init(Localization.instance["BONUS_LIST_ERROR"], () =>
            {
                YTSScreenNavigator.SharedInstance.GoToSceneMypage((bSuccess) =>
                    {
                    });
            });

            // Closes at once without waiting for the dialog, whose own close action moves to My
            // Page.
            m_didClose();

            Dispose();

            return;
        }

        // screen
        var obj = MCUIManager.CreateChildFromResources(gameObject, "_BonusList/Screen_BonusList", typeof(UnityEngine.GameObject));
        var screen = obj.GetComponent<Screen_BonusList>();

        // The close handler checks the term again when it fires, because the event may end while
        // the list is open.
        screen.Init(() =>
        {
            bDuring = m_bEvent ? m_data.IsEventTerm : true;
            // m_bEvent = true の状態での期間外の場合
            if (!bDuring)
            {
                var dialog = CommonDialogFactory.CreateSystemErrorWithClose();
                dialog.Init(Localization.instance["BONUS_LIST_ERROR"], () =>
                {
                    YTSScreenNavigator.SharedInstance.GoToSceneMypage((bSuccess) =>
                        {
                        });
                });
            }

            m_didClose();

            Dispose();

            return;
        }, m_data);
    }
}
