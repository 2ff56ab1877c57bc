/*
 * The main raid battle panel shows current and projected game point, the two attack buttons and
 * two booster timers. Planned recovery items from the shared RaidBattleData raise the projected
 * point. The recover button is disabled while the menu is open or game point is full. Boosters
 * refresh every half second and on UpdateRaidInfo. Attack taps lock further taps until
 * RaidAttack's callback runs.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Raid;

/// <summary>
///   Viewレイドバトルのトップ画面
/// </summary>
public class View_ListItem_RaidBattleTop : MCView
{

  public GameObject GamePointPanel;
  public GameObject GamePointChangedPanel;
  public Vector3 GamePointPanelPositionChange;
  public Vector3 GamePointPanelPositionNoChange;

  public GameObject BoosterPanel1;
  public GameObject BoosterPanel2;

  /// <summary>
  ///   レイド情報
  /// </summary>
  private RaidInfo m_info;
  /// <summary>
  ///   バトルデータ
  /// </summary>
  private RaidBattleData m_battleData;
  /// <summary>
  ///   追加でゲージ回復量
  /// </summary>
  private int m_willAddgamePoint;
  /// <summary>
  ///   ボタンの有効無効
  /// </summary>
  private bool m_bButtonValid;

  /// <summary>
  ///   Awakeのタイミングで呼ばれるコールバック
  /// </summary>
  private void Awake()
  {
    // Starts true so the first tap works. It is false only while an attack is waiting for its
    // callback.
    m_bButtonValid = true;
  }

  protected override void OnDestroy()
  {
    if(m_battleData != null)
    {
      m_battleData.DidChangeWillUseItemsEvent -= DidChangeWillUseItems;
      m_battleData.WillOpenCloseRecoverMenuEvent -= WillOpenCloseRecoverMenu;
    }
    base.OnDestroy();
  }

  public void Init(RaidBattleData data, RaidInfo info)
  {
    m_battleData = data;
    m_info = info;

    InitInternalLabel();
    InitInternalSprite();
    InitInternalButton();

    m_battleData.DidChangeWillUseItemsEvent += DidChangeWillUseItems;
    m_battleData.WillOpenCloseRecoverMenuEvent += WillOpenCloseRecoverMenu;

    WillOpenCloseRecoverMenu(false);
    UpdateDisp();
    // Starts the booster display at once and repeats every 0.5 seconds. The method is found by its
    // name string, so renaming UpdateDispRepeat stops the updates.
    InvokeRepeating("UpdateDispRepeat", 0, 0.5f);
  }

  public void UpdateRaidInfo(RaidInfo info)
  {
    m_info = info;
    UpdateDispRepeat();
  }

  private void DidChangeWillUseItems(RaidBattleItemList itemList)
  {
    // Keeps the planned recovery so the display and the attack-tap checks both include it.
    m_willAddgamePoint = itemList.GetWillRecoveryGamePoint();
    UpdateDisp();
  }

  private void WillOpenCloseRecoverMenu(bool bOpen)
  {
    bool isFull = YTSApp.SharedInstance.MyUser.Info.Static.IsFullRecoveryOfGamePoint;
    Buttons["RecoverButton"].SetEnable(!bOpen && !isFull);
  }

  private void UpdateDisp()
  {
    var gameData = YTSApp.SharedInstance.MyUser.Info.Static;

    // The projected point is capped, so 8 now plus 5 planned with a maximum of 10 shows 10.
    var gamePoint = gameData.GamePointForDisplay + m_willAddgamePoint;
    if (gamePoint > gameData.MaxGamePointForDisplay)
      gamePoint = gameData.MaxGamePointForDisplay;

    Labels["PGM_GamePointNowBefore"].text = gameData.GamePointForDisplay.ToString();
    Labels["PGM_GamePointNowBefore"].color = RaidHelper.GetGamePointDispColor(gameData.GamePointForDisplay);
    Labels["PGM_GamePointMaxBefore"].text = gameData.MaxGamePointForDisplay.ToString();

    Labels["PGM_GamePointNowAfter"].text = gamePoint.ToString();
    Labels["PGM_GamePointNowAfter"].color = RaidHelper.GetGamePointDispColor(gamePoint);
    Labels["PGM_GamePointMaxAfter"].text = gameData.MaxGamePointForDisplay.ToString();

    var bExist = (m_willAddgamePoint != 0);
    GamePointPanel.transform.localPosition = bExist ? GamePointPanelPositionChange : GamePointPanelPositionNoChange;
    GamePointChangedPanel.SetActive(bExist);

    Buttons["Checkbox"].SetEnable(true);
    // Uses the projected point, so planned recovery can enable an attack that the current point
    // alone could not pay for.
    Buttons["Use1ptButton"].SetEnable(gamePoint >= 1);
    Buttons["Use3ptButton"].SetEnable(gamePoint >= 3);
  }

  private void UpdateDispRepeat()
  {
    ulong serverTime = YTSNetManager.SharedInstance.ServerTime;

    // The else branch runs only when the end time is not before the server time, so the unsigned
    // subtraction there cannot wrap.
    if (m_info.ContributionTime < serverTime)
    {
      BoosterPanel1.SetActive(false);
    }
    else
    {
      BoosterPanel1.SetActive(true);
      Labels["PGM_BoosterRate1"].text = string.Format(Localization.instance["RAID_TOP_BOOST_EFFECT_0"], m_info.ContributionRate);
      ulong time = m_info.ContributionTime - serverTime;
      // A remaining 125 is shown as 2 and 5; below 60 the text turns red.
      Labels["PGM_BoosterTime1"].text = string.Format(Localization.instance["RAID_TOP_BOOST_TIME_0"], time / 60, time % 60);
      Labels["PGM_BoosterTime1"].color = time < 60 ? Color.red : Color.white;
    }

    if (m_info.SPBoostTime < serverTime)
    {
      BoosterPanel2.SetActive(false);
    }
    else
    {
      BoosterPanel2.SetActive(true);
      // The rate label reads EP during the raid event and SP otherwise.
      var str = RaidScreen.IsRaidEventTime ? "EP" : "SP";
      Labels["PGM_BoosterRate2"].text = string.Format(Localization.instance["RAID_TOP_BOOST_EFFECT_1"], str, m_info.SPBoostRate);
      ulong time = m_info.SPBoostTime - serverTime;
      Labels["PGM_BoosterTime2"].text = string.Format(Localization.instance["RAID_TOP_BOOST_TIME_0"], time / 60, time % 60);
      Labels["PGM_BoosterTime2"].color = time < 60 ? Color.red : Color.white;
    }
  }

  /// <summary>
  ///   コールバック
  /// </summary>
  public void DidTapUse1Button()
  {
    if (!m_bButtonValid)
    {
      return;
    }

    // Rechecks with the projected point because the button state may be stale. A failed check only
    // redraws.
    if (YTSApp.SharedInstance.MyUser.Info.Static.GamePointForDisplay + m_willAddgamePoint < 1)
    {
      UpdateDisp();
      return;
    }

    // Both flags are set before RaidAttack because the callback may come later. Only
    // m_bButtonValid is restored in that callback.
    IsEnableButton = false;
    m_bButtonValid = false;
    m_battleData.AttackType = RaidBattleData.RaidAttackType.NormalPower;
    // With no attack subscriber, this callback runs at once with false, which redraws and allows
    // taps again.
    m_battleData.RaidAttack((bool bSuccess) =>
    {
      UpdateDisp();
      m_bButtonValid = true;
    });
  }

  /// <summary>
  ///   コールバック
  /// </summary>
  public void DidTapUse3Button()
  {
    if (!m_bButtonValid)
    {
      return;
    }

    // Same path as the one-point attack, with a threshold of 3 and FullPower.
    if (YTSApp.SharedInstance.MyUser.Info.Static.GamePointForDisplay + m_willAddgamePoint < 3)
    {
      UpdateDisp();
      return;
    }

    IsEnableButton = false;
    m_bButtonValid = false;
    m_battleData.AttackType = RaidBattleData.RaidAttackType.FullPower;
    m_battleData.RaidAttack((bool bSuccess) =>
    {
      UpdateDisp();
      m_bButtonValid = true;
    });
  }

  /// <summary>
  ///   コールバック
  /// </summary>
  private void DidTapRecover()
  {
    m_battleData.OpenCloseRecoverMenu(true);
  }

  private void OnActivate(bool state)
  {
    m_battleData.IsDigest = state;
  }

}
