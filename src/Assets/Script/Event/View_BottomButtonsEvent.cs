/*
 * Bottom button bar for the pennant event list. Init sets the confirm button's title. When every
 * entry is already checked, ChangeButton instead retargets that button to ReenterPennant with a
 * second title. SetEnableButton enables or disables the same button.
 */
using PELDETRO;
public class View_BottomButtonsEvent : MCView
{

    //--------------------------------------------------
    #region プロパティ

    #endregion

    //--------------------------------------------------
    #region MonoBehaviour

    void Awake()
    {
    }

    void Start()
    {
    }

    #endregion

    #region 初期化処理

    public void Init( bool isAllChecked )
    {
        // These run before the Buttons and Labels lookups below, which depend on them.
        this.InitInternalButton();      //ボタンの初期化
        this.InitInternalLabel();       //ラベルの初期化

        //全てチェック済みなら、ボタンを変える（レポートを見る → 検査を続ける → ペナントに戻る）
        if( isAllChecked )
        {
            ChangeButton();
        }
        else
        {
            this.Labels["PGM_EventBtnTitle"].text = Localization.instance["PENNANT_EVENT_CONFIRM_BTN_TITLE_0"];
        }
    }
    #endregion

    //--------------------------------------------------
    #region 解放・終了処理

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion


    /// <summary>
    /// ボタンを変える（レポートを見る → 検査を続ける → ペナントに戻る）
    /// </summary>
    public void ChangeButton()
    {
        // Changes the message the confirm button sends, so after this call the same button goes
        // back to the pennant.
        this.Buttons["Button_ConfirmEvent"].functionName = "ReenterPennant";
        this.Labels["PGM_EventBtnTitle"].text = Localization.instance["PENNANT_EVENT_CONFIRM_BTN_TITLE_1"];
    }

    /// <summary>
    /// 確認ボタンの状態を変更
    /// </summary>
    public void SetEnableButton( bool isEnabled )
    {
        // Only the confirm button is affected.
        UIButtonExtension.SetEnable( this.Buttons["Button_ConfirmEvent"], isEnabled );
    }
}
