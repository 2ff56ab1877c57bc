/*
 * Fills one list row with an item's name, description, counts and icon. Each Init stores the item
 * and picks a routine. Start waits for the item, runs the chosen routine after a short Invoke
 * delay and then sets IsInitEnd. Icons come from the item atlas, from a downloaded texture for
 * secret scout items, or from card atlases, and a downloaded texture is destroyed together with
 * this component.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;

public class View_ListItem_ItemInfo : MCView {
	private System.Action m_initProc;
	public Item Item { get; private set; }

	public bool IsInitEnd {
		get; private set;
	}

	private static UIAtlas SecretScoutAtlas;

	private UnityEngine.Texture2D m_iconTexture;

	public static void Dispose() {
		SecretScoutAtlas = null;
	}

	private static UIAtlas GetSecretScoutAtlas() {
		if (SecretScoutAtlas == null) {
			SecretScoutAtlas = (Resources.Load("_PresentBox/ScoutFile_Atlas") as GameObject).GetComponent<UIAtlas>();
		}
		return SecretScoutAtlas;
	}

	public View_ListItem_ItemInfo() {
	}

	void Awake() {
		InitInternalLabel();
		InitInternalSprite();

		// The icon stays hidden so the prefab's sprite does not show before the item's sprite is
		// set.
		Sprites["ItemIcon"].enabled = false;
		if (Sprites.ContainsKey("SkillIcon")) {
			Sprites["SkillIcon"].enabled = false;
		}

		IsInitEnd = false;
	}

	protected override void OnDestroy() {
		if (m_iconTexture != null) {
			UnityEngine.Object.Destroy(m_iconTexture);
			m_iconTexture = null;
		}
		base.OnDestroy();
	}

	private IEnumerator Start() {
		// Init usually comes after AddComponent has run Awake, so Start polls each frame until an
		// item is set.
		while (Item == null) {
			yield return null;
		}

		Invoke("StartInitProc", 0.001f);
	}

	private void StartInitProc() {
		m_initProc();
		IsInitEnd = true;
	}

	public void Init(Item item) {
		Item = item;
		m_initProc = InitProc;
	}

	private void InitProc() {
		if (Item.Category == ItemCategory.SupervisorCard || Item.Category.IsKindCoach()) {
			InitForSupervisorProc();
		} else {
			InitForItemProc();
		}
	}

	public void InitForItem(Item item) {
		Item = item;
		m_initProc = InitForItemProc;
	}

	private void InitForItemProc() {
		InitInternal();

		UISprite baseSprite = Sprites["ItemIcon"];

		if (Item.UseType == ItemUseType.SecretScout) {
			SetIconSecretScout(Item);
			baseSprite.enabled = false;
		} else {
			baseSprite.spriteName = Item.SpriteName;

			baseSprite.enabled = true;
		}
	}

	public void InitForSupervisor(Item item) {
		Item = item;
		m_initProc = InitForSupervisorProc;
	}

	private void InitForSupervisorProc() {
		InitInternal();

		var item = Item;
		if (item.Category.IsKindCoach()) {
			var sprite = Sprites["ItemIcon"];
			sprite.atlas = YTSApp.SharedInstance.CardAssets.GetCoachCardSmall(item.ID);
			// Card sprites are named by the item ID in hex, so ID 255 gives 0xFF.
			sprite.spriteName = string.Format("0x{0:X}", item.ID);
			sprite.enabled = true;

		} else {
			var sprite = Sprites["ItemIcon"];
			sprite.enabled = false;

			// The supervisor atlas arrives in a callback, so the sprite stays hidden until then.
			// The callback does nothing if this view was destroyed or no atlas came back.
			YTSApp.SharedInstance.CardAssets.SetSupervisorCardSmall(atlas => {
				if (IsDestroyed) {
					return;
				}

				if (atlas != null) {
					sprite.atlas = atlas;
					sprite.spriteName = string.Format("0x{0:X}", item.ID);
					sprite.enabled = true;
				}
			});
		}
	}


	private void InitInternal() {
		InitInternalLabel();
		InitInternalSprite();
		InitLabel();
	}

	private void InitLabel() {
		if (Labels.ContainsKey("PGM_nameText")) {
			Labels["PGM_nameText"].text = Item.Name;
		}
		if (Labels.ContainsKey("PGM_descriptText")) {
			Labels["PGM_descriptText"].text = Item.Description;
		}
		if (Labels.ContainsKey("PGM_numText")) {
			Labels["PGM_numText"].text = Item.Count.ToString();
		}
		if (Labels.ContainsKey("PGM_numBeforeText")) {
			Labels["PGM_numBeforeText"].text = Item.Count.ToString();
		}
		if (Labels.ContainsKey("PGM_numAfterText")) {
			// The after count assumes one unit is used, so 3 owned shows 3 before and 2 after.
			Labels["PGM_numAfterText"].text = (Item.Count - 1).ToString();
		}
	}

	void SetIconSecretScout(PELDETRO.Item item) {
		UISprite baseSprite = Sprites["ItemIcon"];

		var parent = baseSprite.transform.parent.gameObject;
		var secretScoutData = PELDETRO.Net.YTSParams.GetSecretScoutData(item.ID);

		// On success the texture is kept so that OnDestroy can free it, and it is shown in a new
		// top-left child widget. On failure an error view is attached to the same parent.
		StartCoroutine(YTSApp.SharedInstance.SecretScoutTextureManager.LoadImgIcon(secretScoutData.icon_url, tex => {
			if (tex != null) {
				m_iconTexture = tex;

				var texture = MCUIManager.CreateChild( parent, Resources.Load("_Common/ItemIcon_Img") as GameObject ).GetComponent<UITexture>();

				texture.mainTexture = tex;
				texture.pivot = UIWidget.Pivot.TopLeft;

			} else {
				var error = PELDETRO.SecretScoutTextureManager.AttachLoadErrorView(parent);

				// For a top-left icon, the error view is moved to the icon's centre: half its
				// scale to the right and half down.
				if ( baseSprite.pivot == UIWidget.Pivot.TopLeft ) {
					var localPosition = baseSprite.transform.localScale;
					error.transform.localPosition = new Vector3(localPosition.x/2, -localPosition.y/2, 0);
				}
			}
		}));
	}
}
