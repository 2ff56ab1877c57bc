/*
 * Bottom button bar for the regular match list, with four buttons. Init writes a two-line title on
 * the results button. When every entry is checked, ChangeButton retargets that button to
 * ReenterPennant and writes other titles. The SetEnable methods switch buttons on or off, one at a
 * time or all four at once.
 */
using PELDETRO;
public class View_BottomButtonsNormal : MCView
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

    //--------------------------------------------------
    #region 解放・終了処理

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion

    //--------------------------------------------------
    #region 初期化処理

    public void Init( bool isAllChecked )
    {
        // These run before the Buttons and Labels lookups below, which depend on them.
        this.InitInternalButton();      //ボタンの初期化
        this.InitInternalLabel();       //ラベルの初期化

        //全てチェック済みなら、ボタンを変える（ダイジェストを見る → 検査を続ける → ペナントに戻る）
        if( isAllChecked )
        {
            ChangeButton();
        }
        else
        {
            // The upper and lower title lines use keys ending _1_0 and _1_1; ChangeButton uses
            // _2_0 and _2_1 instead.
            this.Labels["PGM_NormalBtnTitle_Upper"].text = Localization.instance["PENNANT_NORMAL_CONFIRM_BTN_TITLE_1_0"];
            this.Labels["PGM_NormalBtnTitle_Lower"].text = Localization.instance["PENNANT_NORMAL_CONFIRM_BTN_TITLE_1_1"];
        }
    }
    #endregion

    /// <summary>
    /// 確認ボタンの状態を変更
    /// </summary>
    public void SetEnableSimpleCheckButton( bool isEnabled )
    {
        // Controls only the viewed-batch button; the results button has its own method below.
        UIButtonExtension.SetEnable( this.Buttons["Button_ViewedBatch"], isEnabled );
    }
    /// <summary>
    /// Controls only the results button, the one that ChangeButton retargets.
    /// </summary>
    public void SetEnableCollectCheckButton( bool isEnabled )
    {
        UIButtonExtension.SetEnable( this.Buttons["Button_ViewResults"], isEnabled );
    }

    /// <summary>
    /// ボタンを変える（レポートを見る → 検査を続ける → ペナントに戻る）
    /// </summary>
    public void ChangeButton()
    {
        // Changes the message the results button sends, so after this call it returns to the
        // pennant instead.
        this.Buttons["Button_ViewResults"].functionName = "ReenterPennant";
        this.Labels["PGM_NormalBtnTitle_Upper"].text = Localization.instance["PENNANT_NORMAL_CONFIRM_BTN_TITLE_2_0"];
        this.Labels["PGM_NormalBtnTitle_Lower"].text = Localization.instance["PENNANT_NORMAL_CONFIRM_BTN_TITLE_2_1"];
    }

    /// <summary>
    /// The arguments map in order to the digest, score board, viewed-batch and results buttons.
    /// </summary>
    public void SetEnableButtons( bool isEnabled1, bool isEnabled2, bool isEnabled3, bool isEnabled4 )
    {
        UIButtonExtension.SetEnable( this.Buttons["Button_Digest"], isEnabled1 );
        UIButtonExtension.SetEnable( this.Buttons["Button_ScoreBoard"], isEnabled2 );
        UIButtonExtension.SetEnable( this.Buttons["Button_ViewedBatch"], isEnabled3 );
        UIButtonExtension.SetEnable( this.Buttons["Button_ViewResults"], isEnabled4 );
    }
}
