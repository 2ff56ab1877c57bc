/*
 * Builds large and small player card objects plus supervisor and coach atlases, backed by three
 * texture loaders created in Awake and a frame asset component on the same GameObject. A card
 * request goes to a loader, whose callback gets a material that may be null. The manager then
 * falls back to a shared dummy texture, sets the shader, instantiates the frame prefab and
 * attaches a year-specific component. Small frame atlases and the supervisor atlas share one list,
 * which ClearMemCache and BootLoad clear. Awake must run before any other call, since the methods
 * dereference the loaders or frame assets, and BootLoad runs the supervisor boot load before the
 * frame boot load.
 */
using UnityEngine;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class CardAssetManager : MonoBehaviour, IDownloadingAssets
{
// Member Fields
	private UIAtlas m_coachAtlas = null;
	private CardFrameAsset m_frameAssets = null;
	
	/// <summary>
	/// Resolved by name once in CheckCardShader, then reused for every loaded photo material.
	/// </summary>
	private Shader m_photoShader  = null;
	
	/// <summary>
	/// Completion callback of BootLoad, kept so the nested loader callbacks can report the result.
	/// </summary>
	private System.Action<bool> m_didEndDelegate = null;
	
// Member Fields for caches
	private readonly List<UIAtlas> CardSmallCaches = new List<UIAtlas>();
	
	/// <summary>
	/// Keyed by size prefix plus position letter, e.g. "L_F" or "S_P"; a failed Resources.Load is
	/// stored as null too, so it is not retried.
	/// </summary>
	private readonly Dictionary<string, Texture2D> m_cardDummyTextures = new Dictionary<string, Texture2D>();
	
	
// Member Prpoerties
	public CardTextureManager TextureL { get; private set; }

	public CardTextureManager TextureS { get; private set; }

	public SupervisorCardTextureManager TextureSupervisor { get; private set; }
	
// Methods
	public void ClearMemCache(bool bAllClear = true)
	{
		TextureL.ClearMemCache();
		TextureS.ClearMemCache();
		TextureSupervisor.ClearMemCache();
		
		// The loaders always drop their memory caches; the atlas list and frame caches are cleared
		// only when bAllClear is true.
		if (bAllClear)
		{
			CardSmallCaches.Clear();
		
			m_frameAssets.ClearMemCache();
		}
	}
	
	public void ClearAll()
	{
		// Memory caches go first; the supervisor loader and frame assets are then fully cleared,
		// while the large and small loaders only lose their memory caches.
		this.ClearMemCache();
		
		TextureSupervisor.ClearAll();

		m_frameAssets.ClearAll();
	}
	
	public void StopLoad()
	{
		TextureL.StopLoad();
		TextureS.StopLoad();
		TextureSupervisor.StopLoad();
	}
	
	public void CreateCardLarge(OwnPlayerCard cardInfo, System.Action<CardLarge> didLoad)
	{
		// Init runs after the year-specific component is attached; here the caller's callback may
		// be null, unlike in CreateCardLargeEx.
		CreateCardLargeEx(cardInfo, (CardLarge card) => {
        	card.Init(cardInfo, m_frameAssets);
        	
        	if (didLoad != null)
        	{
				didLoad(card);
			}
		});
	}
	
	public void CreateCardLarge(PlayerCard cardInfo, System.Action<CardLarge> didLoad)
	{
		CreateCardLargeEx(cardInfo, (CardLarge card) => {
        	card.Init(cardInfo, m_frameAssets);
        	
        	if (didLoad != null)
        	{
				didLoad(card);
			}
		});
	}
	
	public void CreateCardLargeEx(PlayerCard cardInfo, System.Action<CardLarge> didLoad)
	{
		var cardImgIDType = cardInfo.ImgIDType;
		
		// [注]:' 2014:USカード(印刷中)
		if (cardImgIDType == CardImgIDType.US_NowPrinting_2014 ||
			cardImgIDType == CardImgIDType.US_NowPrinting_2015 ||
			cardImgIDType == CardImgIDType.US_Anim_NowPrinting_2015)
		{
			var card = CreateCardLargeUSNowPrinting(cardInfo);
			didLoad(card);
			return;
		}
		
		// Otherwise completion is asynchronous, and the loader may hand back a null material.
		TextureL.Load(cardInfo.ImgID, (Material tex) => {

			var card = CreateCardLarge(cardInfo, tex);
			didLoad(card);
		});
	}
	
	
	private CardLarge CreateCardLarge(PlayerCard cardInfo, Material tex)
	{
		// A null material becomes a dummy-texture material, which itself is null for US image
		// types.
		tex = CheckCardTextureL(cardInfo, tex);
		
		GameObject prefabItem = Instantiate(m_frameAssets.GetPrefab("Card_Large", cardInfo)) as GameObject;
		CardLarge cardItem = null;
		
		switch (cardInfo.CardYear)
		{
		case 2013:
			cardItem = prefabItem.AddComponent<CardLarge2013>();
			break;

		case 2014:
			cardItem = prefabItem.AddComponent<CardLarge2014>();
			break;
			
		case 2015:
			cardItem = prefabItem.AddComponent<CardLarge2015>();
			break;
		}
		
		cardItem.InitPlayerMaterial(tex);
		
		return cardItem;
	}
	
	private CardLarge CreateCardLargeUSNowPrinting(PlayerCard cardInfo)
	{
		GameObject prefabItem = Instantiate(m_frameAssets.GetPrefab("Card_Large", cardInfo)) as GameObject;
		
		// If no atlas is found, the prefab keeps its own Player sprite.
		GameObject atlasObj = m_frameAssets.GetUSNowPrintingAtlas(cardInfo.ImgID);
		
		if (atlasObj != null)
		{
			foreach (UISprite sprite in prefabItem.GetComponentsInChildren<UISprite>())
			{
				if (sprite.name == "Player")
				{
					// 投手か野手かでスプライト切り替え
					sprite.atlas = atlasObj.GetComponent<UIAtlas>();
					// An ImgID containing "_Fielder" picks the batter sprite; any other ID picks
					// the pitcher sprite.
					sprite.spriteName = (cardInfo.ImgID.IndexOf("_Fielder") >= 0) ? "NpBatter" : "NpPitcher";

					break;
				}
			}
		}
		
		// A 2014 component is attached whatever the card year.
		CardLarge card = prefabItem.AddComponent<CardLarge2014>();
		
		return card;
	}
	
	
	private Material CheckCardTextureL(PlayerCard cardInfo, Material tex)
	{
		if (tex != null)
		{
			return CheckCardShader(tex);
		}
		else
		{
			return CreateCardDummyTexture(cardInfo, m_frameAssets.Materials["Photo_Large"], "L_");	
		}
	}

	private Material CheckCardTextureS(PlayerCard cardInfo, Material tex)
	{
		if (tex != null)
		{
			return CheckCardShader(tex);
		}
		else
		{
			// [注]:' 2014:アニバーサリーグローバル
			if (cardInfo.RarityRaw == CardRarityRaw.Legend && cardInfo.CardYear == 2014)
			{
				return m_frameAssets.Materials["Photo_Small_LE_2014"];
			}
			
			return CreateCardDummyTexture(cardInfo, m_frameAssets.Materials["Photo_Small"], "S_");	
		}
	}
	
	private Material CheckCardShader(Material tex)
	{
		if (tex == null)
		{
			return null;
		}
		
		if (m_photoShader == null)
		{
			m_photoShader = Shader.Find("YTS/Unlit AlphaMap");
		}
		
		// Sets the shader on the material instance the loader returned.
		tex.shader = m_photoShader;
						
		return tex;
	}
		
	private Material CreateCardDummyTexture(PlayerCard cardInfo, Material baseMat, string prefix)
	{
		// Reached only when the loader returned null, so the image ID is logged before falling
		// back.
		Debug.LogWarning("Can't Load Card Texture : ID " + cardInfo.ImgID);
		
		Texture2D texture = LoadCardDummyTexture(cardInfo, prefix);
		
		if (texture == null)
		{
			return null; 
		}
		
		// Copying baseMat keeps the shared frame material's mainTexture unchanged.
		Material mat = new Material(baseMat);
		
		mat.mainTexture = texture;
		
		return mat;		
	}
	
	private Texture2D LoadCardDummyTexture(PlayerCard cardInfo, string prefix)
	{
		// US image types have no dummy image, so their card shows no photo.
		switch ((CardImgIDType)cardInfo.ImgIDType)
		{
		case CardImgIDType.US_Anim_2014:
		case CardImgIDType.US_Sign_2014:
		case CardImgIDType.US_NowPrinting_2014:
		case CardImgIDType.US_Anim_2015:
		case CardImgIDType.US_Sign_2015:
		case CardImgIDType.US_NowPrinting_2015:
		case CardImgIDType.US_Anim_NowPrinting_2015:
			// 未対応イメージの場合は、ダミー画像を出さない
			return null;
		}
		
		// Example: prefix "S_" for a pitcher gives "S_P", loaded as "Card_DummyS_P" from the dummy
		// folder.
		string pos = prefix + (cardInfo.IsTypeFielder ? "F" : "P");
		
		if ( !m_cardDummyTextures.ContainsKey(pos) )
		{
			m_cardDummyTextures[pos] = Resources.Load("_Common/_Card/_Dummy/Card_Dummy" + pos, typeof(Texture2D)) as Texture2D;
		}
		
		return m_cardDummyTextures[pos];
	}
		
	public void CreateCardSmall(PlayerCard cardInfo, System.Action<GameObject> didLoad)
	{
		TextureS.Load(cardInfo.ImgID, (Material tex) => {
			tex = CheckCardTextureS(cardInfo, tex);
			
			didLoad(CreateCardSmall(tex, cardInfo));
		});
	}

	private GameObject CreateCardSmall(Material tex, PlayerCard cardInfo)
	{

		// Card_Small/prefb に UITextureがはっていなかったら、Resurces.Load失敗
		GameObject prefabItem = Instantiate(m_frameAssets.GetPrefab("Card_Small", cardInfo)) as GameObject;

		// アニバーサリーグローバル(LE)以外はそれぞれのフレームを読み込む
		if (cardInfo.RarityRaw != CardRarityRaw.Legend)
		{
			// Non-Legend cards get their team frame atlas on every sprite, except sprites with no
			// atlas or using "Card_SBG".
			UIAtlas atlas = CreateFrameAtlasS(cardInfo);
		
			foreach (UISprite sprite in prefabItem.GetComponentsInChildren<UISprite>())
			{
				if (sprite.atlas != null && sprite.atlas.name != "Card_SBG")
				{
					sprite.atlas = atlas;
				}
			}
		}

		// With a null material the prefab's UITexture keeps its own material.
		if (tex != null)
		{
			prefabItem.GetComponentInChildren<UITexture>().material = tex;
		}
		
		return prefabItem;
	}
	
	
	private UIAtlas CreateFrameAtlasS(PlayerCard cardInfo)
	{
		// Built from the team's integer value, e.g. team 3 gives "Card_Mini_3", and looked up by
		// name in the shared list.
		string assetName = "Card_Mini_" + ((int)cardInfo.OfficialTeam); // ₍ Officialな所属に基づく
		
		UIAtlas atlas = CardSmallCaches.Find( (UIAtlas i) => i.name == assetName );
		
		if (atlas == null)
		{
			// The first request for a name caches the prefab's UIAtlas; later requests reuse it
			// until the list is cleared.
			atlas = CreateAtlas(assetName, m_frameAssets.GetPrefab(assetName, cardInfo));
		}
		
		return atlas;
		
	}
	
	
	private UIAtlas CreateAtlas(string assetName, GameObject prefab)
	{
		UIAtlas atlas = prefab.GetComponent<UIAtlas>();
		
		CardSmallCaches.Add(atlas);
		
		return atlas;
	}
	
	public bool TouchCardSmall(PlayerCard cardInfo)
	{
		// The lookup by image ID is left to the small loader.
		return TextureS.TouchCache(cardInfo.ImgID);
	}
	
	
	/// <summary>
	/// スーパーバイザーカード小サイズ作成
	/// </summary>
	/// <param name="callback">コールバック</param>
	public void SetSupervisorCardSmall(System.Action<UIAtlas> callback)
	{
		CreateSupervisorAtlas(callback);
	}

	/// <summary>
	/// スーパーバイザーカード用アトラス作成
	/// 共通アトラスのためスーパーバイザーIDは不要
	/// </summary>
	/// <param name="callback">コールバック</param>
	private void CreateSupervisorAtlas(System.Action<UIAtlas> callback)
	{
		string assetName = "Supervisor_Mini";
		
		// Shares the list with team frames, so clearing it makes the next call load through the
		// supervisor loader.
		UIAtlas atlas = CardSmallCaches.Find( (UIAtlas i) => i.name == assetName );
		
		if (atlas != null)
		{
			// A cache hit calls back synchronously.
			callback(atlas);
			return;
		}
		
		TextureSupervisor.LoadSmallAtlas((UIAtlas newAtlas) => {
			callback(InitAtlas(newAtlas, assetName));
		});
	}
	
	private UIAtlas InitAtlas(UIAtlas atlas, string assetName)
	{
		// A null atlas goes to the callback uncached, so the next call loads again.
		if (atlas == null)
		{
			return null;
		}
		
		CardSmallCaches.Add(atlas);

		return atlas;
	}	
	
	/// <summary>
	/// スーパーバイザーカード大サイズ作成
	/// </summary>
	/// <param name="id">スーパーバイザーID</param>
	/// <param name="callback">コールバック</param>
		public void SetSupervisorCardLarge(int id, System.Action<Texture2D> callback)
	{
		// The ID is passed as its decimal string.
		TextureSupervisor.LoadLarge(id.ToString(), callback);
	}
	
	public UIAtlas GetCoachCardSmall(int id)
	{
		// Loaded once and reused until a scene change resets it; id does not affect the result.
		if (m_coachAtlas == null)
		{
			m_coachAtlas = (Resources.Load("_ItemList/Coach_Atlas") as GameObject).GetComponent<UIAtlas>();
		}
		
		return m_coachAtlas;
	}

	public UIAtlas VersionAtlas
	{
		// Reads the component from the frame assets' version object on every access.
		get { return m_frameAssets.VersionAtlas.GetComponent<UIAtlas>(); }
	}
	
	
	
	
	private void Awake()
	{
		// CardFrameAsset must already be on this GameObject; the loaders are added here, so they
		// exist before Start or any public call.
		m_frameAssets = gameObject.GetComponent<CardFrameAsset>();
		
		TextureL = gameObject.AddComponent<CardTextureManager>();
        // The large loader gets 1 where the small loader gets CardSCacheSize, which is 40.
        TextureL.Init(CardPackLocalStorage.LocalPathOfCardL, 1);
        
        TextureS = gameObject.AddComponent<CardTextureManager>();
        TextureS.Init(CardPackLocalStorage.LocalPathOfCardS, CardSCacheSize);
		
		TextureSupervisor = gameObject.AddComponent<SupervisorCardTextureManager>();
		TextureSupervisor.Init(ClientDefine.SVCardDirectoryPath);
	}
	
	private static uint CardSCacheSize
	{
		get
		{
			uint cacheSize = 40;
        		
			return cacheSize;
		}
	}
	
	private void Start()
	{
		// Each scene change drops the supervisor memory cache and the coach atlas; the large and
		// small loaders keep theirs.
		YTSScreenNavigator.SharedInstance.WillChangeSceneEvent += (MCScreenNavigator sender) => 
		{
			TextureSupervisor.ClearMemCache();
			m_coachAtlas = null;
		};
		
	}
	
	/// <summary>
	/// バージョンチェック、あれば差し替え
	/// </summary>
	public void CheckVersion()
	{
		VersionManager versionManager = YTSApp.SharedInstance.VersionManager;
		
		// The two version checks are independent; each clears only its own asset set.
		if ( versionManager.IsVersionUp(VersionType.abundle_card) )
		{
			m_frameAssets.ClearLocalCache();
		}
		
		if ( versionManager.IsVersionUp(VersionType.abundle_sv_card))
		{
			TextureSupervisor.ClearAll();
		}
	}
	
	/// <summary>
	/// ダウンロード中アセット枚数更新
	/// </summary>
	/// <param name="progressData">Progress data.</param>
	public void CheckDownloadingNum(DownloadingProgessData progressData)
	{
		// Only the supervisor loader and frame assets report here, not the card texture loaders.
		TextureSupervisor.CheckDownloadingNum(progressData);
		
		m_frameAssets.CheckDownloadingNum(progressData);
	}
	
	/// <summary>
	/// 起動時にステージAssetBundleの読み込み
	/// </summary>
	/// <param name="progressData">Progress data.</param>
	public void BootLoad(DownloadingProgessData progressData, System.Action<bool> didEnd)
	{
		m_didEndDelegate = didEnd;
		
		CardSmallCaches.Clear();
		// The atlas list was just cleared, so false drops the loader memory caches but keeps the
		// frame asset caches.
		this.ClearMemCache(false);
		
		TextureSupervisor.BootLoad(progressData, (bool bError) => {
			
			// bErrorがtrueなら終了
			if (bError)
			{
				// A supervisor error ends boot with true, and the frame assets are never loaded.
				m_didEndDelegate(true);
				return;
			}
			
			m_frameAssets.BootLoad(progressData, (bool bError2) => {
			
				// Otherwise the frame assets' own error flag is the final result.
				m_didEndDelegate(bError2);
			});
			
		});
	}
}
