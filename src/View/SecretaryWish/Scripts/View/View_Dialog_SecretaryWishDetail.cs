/*
 * Shows one quest in detail: condition text, optional jump and learn-more buttons, an embedded
 * normal list item for the quest, and a secretary portrait with a looping message. A reload
 * requested by the embedded item is passed up through ReloadDelegate. Once that reload completes,
 * this dialog destroys itself.
 */
using UnityEngine;
using PELDETRO;

public class View_Dialog_SecretaryWishDetail : MCView
{
	public GameObject TargetItemAnchor;
	public System.Action<System.Action> ReloadDelegate;
	
    PELDETRO.SecretaryWish.QuestData data;
    UILabelChangeSpeedExtension m_label;
	
	
	protected override void OnDestroy()
	{
		ReloadDelegate = null;
		base.OnDestroy();
	}

	/// <summary>
	/// The InitInternal calls run before InitDisp, which reads the Labels, Sprites and Buttons
	/// lookups.
	/// </summary>
	public void Init(PELDETRO.SecretaryWish.QuestData data)
	{
		this.data = data;
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		InitDisp();
	}
	
	void InitDisp()
	{
		InitDispQuestInfo();
		InitDispTargetItem();
		InitDispSecretaryWindow();
        Animation animation = gameObject.GetComponent<Animation>();
        if (animation != null)
        {
            animation.Play();
        }
	}
	
	void InitDispQuestInfo()
	{
		Labels["PGM_Condition"].text = data.AchieveConditionText;
		Labels["PGM_JumpBtnText"].text = data.JumpText;
		
		Buttons["JumpButton"].gameObject.SetActive(data.IsDispJump);
		Buttons["LearnMoreButton"].gameObject.SetActive(data.IsDispLearnMore);
	}
	
	/// <summary>
	/// The embedded item's reward flow reloads through this dialog. Its detail button is disabled
	/// so it cannot open another detail view from inside this one.
	/// </summary>
	void InitDispTargetItem()
	{
		var obj = MCUIManager.CreateChild(TargetItemAnchor, Resources.Load("_SecretaryWish/ListItem_SecretaryWishNomal") as GameObject);
		
		var view = obj.GetComponent<View_Listitem_SecretaryWishNormal> ();
		view.Init(data);
		view.ReloadDelegate = Reload;
		view.DisableDetailButton();
	}
	
	void InitDispSecretaryWindow()
	{
        m_label = Labels["PGM_Text"].GetComponent<UILabelChangeSpeedExtension>();

        Sprites["Secretary"].spriteName = PELDETRO.SecretaryLookTypeExtension.ToSpriteName(data.SecretaryLookType);
        m_label.Play(data.SecretaryComment);
        m_label.IsEnableMessageLoop = true;
		
	}
	
	public void HideCloseButton()
	{
		Buttons["CloseButton"].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Called by the embedded item after its prize dialog closes. Once the owner's reload
	/// completes, the item's callback runs first and then this dialog is destroyed.
	/// </summary>
	void Reload(System.Action didReload)
	{
		ReloadDelegate(() => {
			didReload();
			Destroy(gameObject);
		});
	}
	
	void DidTapClose()
	{
		DestroySelf();
	}
	
	void DidTapJump()
	{
		data.GoToScene();
	}
	
	/// <summary>
	/// m_label is only set in InitDispSecretaryWindow, hence the null checks here and in DidTapMsg.
	/// The message is skipped to its end when the web view opens.
	/// </summary>
	void DidTapLearnMore()
	{
        string title = Localization.instance["SECRETARY_WISH_LEARN_MORE_TITLE"];
        Screen_WebView.Open(data.Url, title);
        if (m_label != null)
        {
            m_label.SkipText();

        }
	}
	
	void DidTapMsg()
	{
		if(m_label != null)
		{
			m_label.GoNextPage();
		}
	}
	
	private void DestroySelf()
	{
		Destroy(gameObject);
	}
}
