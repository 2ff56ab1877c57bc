/*
 * Pitcher slot that adds a gauge for the value that TeamSet.GetBatteryAnalyzeValue returns for the
 * pitcher and the catcher. It must be set up through Init(player, catcher): InitDisp does nothing
 * while no catcher is stored, so the base Init alone leaves the slot blank. The burst icon appears
 * only in the screen's Normal mode, and the gauge object is shown or hidden together with the
 * detail display.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

// 選手表示一つ一つのスクリプト
public class View_TeamEdit_PlayerPitcher : View_TeamEdit_Player
{
	public UISlider BatteryGage;

	private OwnPlayerCard m_catcher;

    private Screen_TeamEditPitcher.Mode m_nowMode;

    private UISprite m_gageSprite;
	
	public void Init(OwnPlayerCard player, OwnPlayerCard catcher)
	{
		m_catcher = catcher;

        m_gageSprite = BatteryGage.foreground.GetComponent<UISprite>();

		Init (player);
	}
	
	protected override void InitDisp(OwnPlayerCard player)
	{
		if (m_catcher == null)
		{
			return;
		}
		
		// 背景の表示など
		base.InitDisp (player);
		
		// ゲージ
		int rate = TeamSet.GetBatteryAnalyzeValue(player, m_catcher);
		float value = rate / 100.0f;

		OnUpdateGage(value);
		
		UpdateDisp();
	}
	
	private void UpdateDisp()
	{
		// Burstスキルを持ってたら
		if (Sprites.ContainsKey("BurstIcon"))
		{
			// The burst icon is shown only in Normal mode, so DidChangeScreenMode calls this
			// method again.
			Sprites["BurstIcon"].enabled = m_player.IsBurst && m_nowMode == Screen_TeamEditPitcher.Mode.Normal;
		}
	}
	
	public void PlayGageAnim()
	{
		int rate = TeamSet.GetBatteryAnalyzeValue(m_player, m_catcher);
		float value = rate / 100.0f;
		
		// The animation time grows with the value. For example, a rate of 80 gives 0.8 + 0.2 = 1.0
		// s.
		float waitTime = value + 0.2f;
		
        // 開始時の速度が速く、終わりが遅くなる
        Hashtable para = iTween.Hash("from", 0, "to", value, "Time", waitTime, "onupdate", "OnUpdateGage", "easetype", iTween.EaseType.easeOutQuart );
		iTween.ValueTo(gameObject, para);
	}
	
	private void OnUpdateGage(float value)
	{
		BatteryGage.sliderValue = value;

        if (m_gageSprite != null)
        {
            string spriteName = "Bar";
            // The gauge color follows the fill level. For example, 0.5 selects "Bar3" and 0.85
            // selects "Bar1".
            if (value < 0.4f)
            {
                spriteName += "4";
            }
            else if (value < 0.6f)
            {
                spriteName += "3";
            }
            else if (value < 0.8f)
            {
                spriteName += "2";
            }
            else
            {
                spriteName += "1";
            }
            m_gageSprite.spriteName = spriteName;
        }
	}

	public override void SetEnableDetail(bool bOn)
	{
        base.SetEnableDetail(bOn);
		BatteryGage.gameObject.SetActive(bOn);
	}

    public void DidChangeScreenMode(Screen_TeamEditPitcher.Mode newMode)
    {
        // Mode changes are ignored until Init has supplied both players.
        if (m_player == null || m_catcher == null)
        {
            return;
        }

        m_nowMode = newMode;
        UpdateDisp();
    }
}
