/*
 * Shows one line of the pennant prize list: either a title in the label's own colour, or a prize
 * name in a fixed orange-gold colour with an optional count. Both public entry points set up the
 * labels and then go through InitDisp, which builds the text and sets its colour.
 */
using System.Text;
using UnityEngine;

public class View_ListItem_PennantPrize : MCView
{
    //--------------------------------------------------
    #region プロパティ
    Color prizeColor = new Color( 1f, 0.709f, 0.25f ); //褒章の色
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

    /// <summary>
    /// 表示情報の初期化（タイトルの表示用）
    /// </summary>
    public void InitDispTitle( string str )
    {
        this.InitInternalLabel();       //ラベルの初期化対象の設定
        // Reuses the label's current colour so a title keeps its designed look; a count of 1 means
        // no suffix is added.
        this.InitDisp( str, this.Labels["PGM_PrizeData"].color, 1 );
    }

    /// <summary>
    /// 表示情報の初期化（褒章）
    /// </summary>
    /// <param name="str">褒章の文言</param>
    /// <param name="num">褒章の数</param>
    public void InitDispPrize( string str, int num = 1 )
    {
        this.InitInternalLabel();       //ラベルの初期化対象の設定
        // Prize lines always use prizeColor. The count defaults to 1, which shows no count.
        this.InitDisp( str, prizeColor, num );
    }

    private void InitDisp( string str, Color textColor, int num )
    {
        StringBuilder sb = new StringBuilder();
        sb.Append( str );

        //複数の数がある場合
        if( 1 < num )
        {
            // Only counts above 1 add a suffix: ("Medal", 3) becomes "Medal X 3", while 0 or a
            // negative count shows the bare name.
            sb.Append( string.Format( " X {0}", num ) );
        }

        this.Labels["PGM_PrizeData"].text = sb.ToString();
        // The colour is set on every call, so a reused item never keeps an earlier colour.
        this.Labels["PGM_PrizeData"].color = textColor;
    }
    #endregion
}
