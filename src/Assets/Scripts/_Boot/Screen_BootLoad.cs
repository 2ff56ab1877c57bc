/*
 * Boot loading screen that switches between a progress view and an error view with a retry button.
 * Init must run first; it builds the label and button lookups and hides the message and the retry
 * button. DispProgressBar subscribes to the download progress data and shows the progress view,
 * while SetDispError hides that view and shows the retry button. OnDestroy unsubscribes from the
 * progress data and removes the progress view.
 */
using PELDETRO;
using System;
using UnityEngine;
using MeldavelMC;

/// <summary>
/// STB001. 起動時ロード画面.
/// </summary>
public class Screen_BootLoad : MCView
{
    /// <summary>
	/// 親ゲームルート.
	/// </summary>
    public GameObject CheckRootGo;

    /// <summary>
    /// ビュー.
    /// </summary>
    MCSimpleView m_view;

    /// <summary>
    /// プログレスバー.
    /// </summary>
    UISlider m_progressBar;

	/// <summary>
	/// もう一度読みこむタップ処理.
	/// </summary>
	System.Action m_didTapRetry;

	/// <summary>
	/// ダウンロードデータ.
	/// </summary>
	PELDETRO.Net.DownloadingProgessData m_data;

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Init()
    {
        InitInternalLabel();
        InitInternalButton();

        Labels["PGM_Message"].enabled = false;
        Buttons["RetryButton"].gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_data != null)
        {
            m_data.DidChangeEvent -= UpdateProgressBar;
            m_data = null;
        }

        // プログレスバーを消す.
        if (m_view != null)
        {
            Destroy(m_view.gameObject);
            m_view = null;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// ダウンロード中のプログレスバーを表示する.
    /// </summary>
	public void DispProgressBar(PELDETRO.Net.DownloadingProgessData data)
	{
		m_data = data;
		// Subscribes to progress changes; OnDestroy removes this handler.
		m_data.DidChangeEvent += UpdateProgressBar;

		// CheckRootGo is hidden while the bar is visible, and SetDispError shows it again.
		CheckRootGo.SetActive(false);
		InitProgressView();
    }

    /// <summary>
    /// ロケールプログレスバー画面を初期化する.
    /// </summary>
    void InitProgressView()
    {
        // The progress view is created once and reactivated on later calls. It is refreshed at
        // once so it shows the current value before the next change event.
        if (m_view == null)
        {
            GameObject obj = MCUIManager.CreateChild(gameObject, Resources.Load("_Boot/View_BootLoad_Progress") as GameObject);
			m_view = obj.GetComponent<MCSimpleView>();
			m_view.InitLabel();
			m_view.InitButton();

            m_progressBar = m_view.GetComponentInChildren<UISlider>();
        }
        else
        {
            m_view.gameObject.SetActive(true);
        }

		UpdateProgressBar(m_data);
    }

	/// <summary>
	/// プログレスバーを更新する.
	/// </summary>
	void UpdateProgressBar(PELDETRO.Net.DownloadingProgessData data)
	{
		float progress = data.ProgressValue;
		m_progressBar.sliderValue = progress;
		// P2 formats the fraction as a percentage with two decimals; for example, 0.5 shows as
		// about 50.00 %, with spacing that depends on culture.
		m_view.Labels["PGM_Percent"].text = string.Format("{0:P2}", progress);
	}

    /// <summary>
    /// エラー画面に切り替え.
    /// </summary>
    public void SetDispError(Action didTapRetry)
    {
        // The retry callback is set only here, so SetDispError must run before the retry button
        // can be used.
        m_didTapRetry = didTapRetry;

        if (m_view != null)
        {
            // プログレスバーを削除する.
            m_view.gameObject.SetActive(false);
        }
        CheckRootGo.SetActive(true);

        // ダウンロード中の文言を削除
        Labels["LabelNowLoading"].enabled = false;

        // リトライボタン表示
        Labels["PGM_Message"].text = Localization.instance["BOOTLOAD_ERROR"];
        Labels["PGM_Message"].enabled = true;
        Buttons["RetryButton"].gameObject.SetActive(true);
    }

    /// <summary>
	/// リトライボタン押下
	/// </summary>
    void DidTapRetry()
    {
        // Forwards the tap to the callback stored by SetDispError.
        m_didTapRetry();
    }
}
