/*
 * Shows a page-number field for the raid ranking, prefilled with the current page as a one-based
 * number, and reports a zero-based page index to the callback given to Init. Submitted text must
 * be all digits and within 1 to pageLength. On failure, a system dialog puts the last accepted
 * text back when it closes. Yes returns the entered number minus one, No returns the starting
 * index, and both then destroy the dialog.
 */
using PELDETRO;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using PELDETRO.Raid;

/// <summary>
///   レイドページ数入力ダイアログ
/// </summary>
public class Dialog_Raid_PageNumInput : MCView
{

  public UISysFontInput Input;
  public UISysFontLabel InputLabel;

  /// <summary>
  ///   ページ数
  /// </summary>
  private int m_pageIndex;
  /// <summary>
  ///   ページ数
  /// </summary>
  private int m_pageLength;
  /// <summary>
  ///   終了コールバック
  /// </summary>
  private Action<int> m_didEnd;

  /// <summary>
  ///   エラー回避用
  /// </summary>
  private string m_lastInput;



  /// <summary>
  ///   リリースする時に呼ばれるコールバック
  /// </summary>
  protected override void OnDestroy()
  {
    // 終了コールバックが他の部分から参照されているようなので念のため消しとく
    m_didEnd = null;

    base.OnDestroy();
  }

  /// <summary>
  ///   初期化
  /// </summary>
  public void Init(int pageIndex, int pageLength, Action<int> didEnd)
  {
    m_pageIndex = pageIndex;
    m_pageLength = pageLength;
    m_didEnd = didEnd;

    // Shown one-based, so pageIndex 0 displays "1". This is also the text restored after the first
    // rejected submit.
    m_lastInput = (pageIndex + 1).ToString();
    InputLabel.Text = m_lastInput;
  }



  private void OnSubmitInput()
  {
    if(!Regex.IsMatch(InputLabel.Text, @"^[0-9]+$"))
    {
      CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["RAID_RANKING_PAGE_ERROR_1"], () => { InputLabel.Text = m_lastInput; });
    }
    else
    {
      var index = Convert.ToInt32(InputLabel.Text) - 1;
      // With pageLength 5, "5" gives index 4 and passes, while "6" gives 5 and "0" gives -1, and
      // both are rejected.
      if(index < 0 || m_pageLength <= index)
      {
        CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["RAID_RANKING_PAGE_ERROR_2"], () => { InputLabel.Text = m_lastInput; });
      }
      else
      {
        m_lastInput = InputLabel.Text;
      }
    }
  }

  /// <summary>
  ///   はい
  /// </summary>
  private void DidTapYes()
  {
    // 実際のページを指定してほしいので-1座標で返しておく
    m_didEnd(Convert.ToInt32(InputLabel.Text) - 1);

    Destroy(gameObject);
  }

  /// <summary>
  ///   いいえ
  /// </summary>
  private void DidTapNo()
  {
    // このままにしてほしいので元の値を渡して返す
    m_didEnd(m_pageIndex);

    Destroy(gameObject);
  }

}
