/*
 * Builds the large 2D card view for one player card on top of MCView's Labels and Sprites tables.
 * Init stores the card and frame assets, and Start sets m_bStarted. Whichever of the two runs last
 * calls InitDisp, so the view is built once both the data and Unity's Start have arrived, and an
 * Init after Start rebuilds it. InitDisp fills parts through virtual hooks, swaps the background
 * effect object, then sets IsInitialized and raises DidEndInit. The photo material follows the
 * same rule: it is applied at once after Start, otherwise inside InitDisp.
 */
using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// 2Dカード(大)の表示. 年度ごとの見た目の違いは CardLarge2013/2014/2015 が受け持つ.
/// CardAssetManager がカード枠のプレハブから作り、Init で選手を受け取る.
/// 表示の組み立ては Start で行い、終わると IsInitialized が立って DidEndInit が呼ばれる.
/// </summary>
public class CardLarge : MCView
{
	#region 定数

	static string[] s_particleTbl;

	/// <summary>
	/// レアリティ(CardRarityRaw の値)ごとの背景キラキラ演出の名前("CardEffect_" + 名前 のプレハブ). null は演出なし.
	/// </summary>
	protected static string[] PARTICLE_TBL
	{
		get
		{
			if (s_particleTbl == null)
			{
				// Built on first read and cached. The length is Legend + 1, so any rarity up to
				// Legend can index it. Only Star and SuperStar get a name; every other slot stays
				// null, meaning no effect.
				var tbl = new string[(int)CardRarityRaw.Legend + 1];
				tbl[(int)CardRarityRaw.Star] = CardRarityRaw.Star.GetShortName();
				tbl[(int)CardRarityRaw.SuperStar] = CardRarityRaw.SuperStar.GetShortName();
				s_particleTbl = tbl;
			}
			return s_particleTbl;
		}
	}

	#endregion

	#region メンバ変数

	/// <summary>背景演出のプレハブ(InitBG で年度ごとに決める)</summary>
	protected GameObject m_bgEffectPrefab;

	/// <summary>背景演出の実体</summary>
	GameObject m_bgEffect;

	CardFrameAsset m_frameAssets;

	Material m_playerMaterial;

	bool m_bStarted;

	#endregion

	#region プロパティ

	/// <summary>表示している選手</summary>
	public PlayerCard Info { get; private set; }

	/// <summary>表示の組み立てが終わったか</summary>
	public bool IsInitialized { get; private set; }

	/// <summary>表示の組み立てが終わった時</summary>
	public event Action DidEndInit;

	/// <summary>限定系(スーパースター以上)</summary>
	public bool IsHighRarity
	{
		// Returns false while Info is null, so both rarity checks can be read before Init.
		get { return Info != null && Info.RarityRaw >= CardRarityRaw.SuperStar; }
	}

	/// <summary>最上位(ウルトラスター・レジェンド). 絵に名前等が入っているので枠の文字を出さない</summary>
	public bool IsTopRarity
	{
		get { return Info != null && Info.RarityRaw >= CardRarityRaw.UltraStar; }
	}

	#endregion

	#region 生成

	/// <summary>
	/// 所持カードのカード(大)を作る.
	/// </summary>
	public static void Create(OwnPlayerCard card, Action<CardLarge> didCreate)
	{
		YTSApp.SharedInstance.CardAssets.CreateCardLarge(card, didCreate);
	}

	/// <summary>
	/// 選手のカード(大)を作る.
	/// </summary>
	public static void Create(PlayerCard card, Action<CardLarge> didCreate)
	{
		YTSApp.SharedInstance.CardAssets.CreateCardLarge(card, didCreate);
	}

	/// <summary>
	/// 選手テンプレートIDからカード(大)を作る.
	/// </summary>
	public static void Create(ulong playerID, Action<CardLarge> didCreate)
	{
		Create(new PlayerCard(playerID), didCreate);
	}

	/// <summary>
	/// 選手とカード枠を受け取る. 表示は Start で組み立てる.
	/// </summary>
	public void Init(PlayerCard info, CardFrameAsset frameAssets)
	{
		Info = info;
		m_frameAssets = frameAssets;
		// Cleared so that a repeated Init reports unfinished until InitDisp completes again.
		IsInitialized = false;

		// After Start, Init rebuilds at once; before Start, Start will build using this Info.
		if (m_bStarted)
		{
			InitDisp();
		}
	}

	/// <summary>
	/// 選手写真のマテリアル.
	/// </summary>
	public void InitPlayerMaterial(Material material)
	{
		m_playerMaterial = material;
		// Before Start, the material waits in the field and InitDisp applies it.
		if (m_bStarted)
		{
			ApplyPlayerMaterial();
		}
	}

	void Start()
	{
		m_bStarted = true;
		// Without Info, the build is left to a later Init.
		if (Info != null)
		{
			InitDisp();
		}
	}

	protected override void OnDestroy()
	{
		// Drops all subscribers so none is called on a destroyed view.
		DidEndInit = null;
		if (m_bgEffect != null)
		{
			Destroy(m_bgEffect);
			m_bgEffect = null;
		}
		base.OnDestroy();
	}

	void InitDisp()
	{
		InitInternalLabel();
		InitInternalSprite();

		ApplyPlayerMaterial();

		// Reset on every build, so an effect chosen for an earlier Info does not survive a rebuild
		// that has no frame assets. The base InitBG never sets it.
		m_bgEffectPrefab = null;
		if (m_frameAssets != null)
		{
			InitBG(m_frameAssets);
		}
		InitLabelInternal();
		InitLabelColor();
		InitPositionIcon();

		// Only owned cards carry a level; for other cards the Level label is left as the prefab
		// has it.
		var own = Info as OwnPlayerCard;
		if (own != null)
		{
			UpdateDispLevel(own.Level);
		}

		// The old effect is destroyed before a new one is made, so repeated builds do not stack
		// effects.
		if (m_bgEffect != null)
		{
			Destroy(m_bgEffect);
			m_bgEffect = null;
		}
		if (m_bgEffectPrefab != null)
		{
			m_bgEffect = MCUIManager.CreateChild(gameObject, m_bgEffectPrefab);
		}

		// Set before the event fires, so handlers already see IsInitialized as true.
		IsInitialized = true;
		if (DidEndInit != null)
		{
			DidEndInit();
		}
	}

	void ApplyPlayerMaterial()
	{
		if (m_playerMaterial == null)
		{
			return;
		}

		// Inactive children are searched too. Only the first texture named "Player" or "Photo"
		// gets the material.
		foreach (UITexture tex in GetComponentsInChildren<UITexture>(true))
		{
			if (tex.name == "Player" || tex.name == "Photo")
			{
				tex.material = m_playerMaterial;
				return;
			}
		}
	}

	#endregion

	#region 年度ごとの表示(派生クラスで変える)

	/// <summary>背景・枠</summary>
	protected virtual void InitBG(CardFrameAsset frameAssets)
	{
		// Every hook checks ContainsKey first, so a prefab lacking a part is skipped rather than
		// failing.
		if (Sprites.ContainsKey("BG"))
		{
			Sprites["BG"].spriteName = "BG_" + Info.RarityRaw.GetShortName();
		}
	}

	/// <summary>名前・背番号・シーズン</summary>
	protected virtual void InitLabelInternal()
	{
		if (Labels.ContainsKey("Name"))
		{
			Labels["Name"].text = Info.FullName;
		}
		if (Labels.ContainsKey("BackNum"))
		{
			Labels["BackNum"].text = Info.PlayerNumber;
		}
		if (Labels.ContainsKey("Season"))
		{
			Labels["Season"].text = Info.GetSeasonName();
		}
	}

	/// <summary>文字の色</summary>
	protected virtual void InitLabelColor()
	{
		if (Labels.ContainsKey("Level"))
		{
			// White on SuperStar and above, black on lower rarities.
			Labels["Level"].color = IsHighRarity ? Color.white : Color.black;
		}
	}

	/// <summary>ポジションのアイコン</summary>
	protected virtual void InitPositionIcon()
	{
		if (Sprites.ContainsKey("PositionIcon"))
		{
			// Uses the enum member name, e.g. CardMainPosition.Catcher gives "Posi_Catcher".
			Sprites["PositionIcon"].spriteName = "Posi_" + Info.MainPosition.ToString();
		}
	}

	/// <summary>
	/// 球団ごとの枠のアトラスを作る(プレハブ "Card_Large_[球団ID]").
	/// </summary>
	protected UIAtlas CreateFrameAtlas(CardFrameAsset frameAssets)
	{
		// The numeric team value picks the prefab, e.g. team value 3 gives "Card_Large_3". Each
		// call instantiates a new object, which the caller then owns. The clone is renamed to the
		// prefab's name, replacing the name Instantiate gave it.
		var prefab = frameAssets.GetPrefab("Card_Large_" + (int)Info.OfficialTeam, Info);
		var obj = Instantiate(prefab) as GameObject;
		obj.name = prefab.name;
		return obj.GetComponent<UIAtlas>();
	}

	#endregion

	#region 表示更新

	/// <summary>レベル表示</summary>
	public void UpdateDispLevel(int level)
	{
		if (Labels.ContainsKey("Level"))
		{
			Labels["Level"].text = level.ToString();
		}
	}

	/// <summary>覚醒・スキルのアイコン表示</summary>
	public void UpdateDispBurstAndSkill(bool bBurst, bool bSkill)
	{
		if (Sprites.ContainsKey("BurstIcon"))
		{
			Sprites["BurstIcon"].enabled = bBurst;
		}
		if (Sprites.ContainsKey("SkillIcon"))
		{
			Sprites["SkillIcon"].enabled = bSkill;
		}
	}

	/// <summary>背景演出の表示切替</summary>
	public void SetEnableBGEffect(bool bEnable)
	{
		// Does nothing when no effect was created.
		if (m_bgEffect != null)
		{
			m_bgEffect.SetActive(bEnable);
		}
	}

	#endregion
}
