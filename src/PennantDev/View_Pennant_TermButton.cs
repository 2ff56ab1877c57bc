/*
 * Makes one term tab of the pennant header. The tab is enabled when its Term differs from the
 * screen's current term, and disabled and dimmed when it matches. Init keeps screenData and the
 * text sprite's starting color, which UpdateTerm restores for enabled tabs, so UpdateTerm must
 * always come after Init.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

public class View_Pennant_TermButton : MCView
{
    #region Public\Private
    public TermType Term;
    public Color DisableTextColor;

    private PennantResultScreenData screenData;
    private Color enableTextColor;
    private bool bEnabled; 
    #endregion

    public bool IsEnabled
    {
        get { return bEnabled; }
    }

    #region Unity Function

    override protected void OnDestroy()
    {
        base.OnDestroy();
    }

    #endregion

    public void Init(PennantResultScreenData screenData)
    {
        InitInternalSprite();
        InitInternalButton();

        this.screenData = screenData;

        // The color is captured once here, so Init has to run before any UpdateTerm has replaced
        // it with DisableTextColor.
        enableTextColor = Sprites["Btn_TermText"].color;
        bEnabled = false;
    }

    /// <summary>
    /// このボタンの所有している状態がモードのものと同じであるかを判定して
    /// ボタン自体の有効／無効、テキストの色を変更する
    /// </summary>
    public void UpdateTerm()
    {
        // 現在選択されているモードと、このボタンが持っているタイプが異なっている場合は有効ボタン
        bool isEnabled = (Term != screenData.CurrentTerm);

        // IsEnabled reports the state from the last UpdateTerm and stays false until the first one
        // runs.
        bEnabled = isEnabled;

        // 上記で取得した有効／無効にボタンを切り替え
        Buttons["TermButton"].SetEnable(isEnabled);

        // 有効状態の場合はボタンの背景を変更
        Sprites["Background"].spriteName = (isEnabled) ? "Header_Btn2" : "Header_Btn1";

        // 有効状態の場合は文字の色を変更
        Sprites["Btn_TermText"].color = (isEnabled) ? enableTextColor : DisableTextColor;
    }

    /// <summary>
    /// リザルト画面で使用している期間を最上位の期間で再計算して取り直し
    /// </summary>
    void ChangeTerm()
    {
        // Asks the screen data to switch to this tab's own Term.
        this.screenData.ChangeTerm(Term);
    }
}
