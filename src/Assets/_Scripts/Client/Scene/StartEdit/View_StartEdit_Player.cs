/*
 * Shows one player as a small card with a name label scaled to fit its background. Awake records
 * the label's starting scale so each Init can restore it before rescaling, which keeps repeated
 * calls from compounding; InitCard replaces any card already under CardAnchor with one created
 * asynchronously and sets IsDispCard once it is attached.
 */
using UnityEngine;
using PELDETRO;

public class View_StartEdit_Player : MCView
{
    public GameObject CardAnchor;

    public bool IsDispCard { get; private set; }
	private Vector3 defalutNameLabelScale;

    void Awake()
    {
        InitInternalLabel();
		defalutNameLabelScale = Labels["PGM_PlayerName"].transform.localScale;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(OwnPlayerCard player)
    {
        InitInternalSprite();
        IsDispCard = false;

        InitCard(player);

		//選手名のスケール補正
		Labels["PGM_PlayerName"].transform.localScale = defalutNameLabelScale;
		float scaleMax = Sprites["NameBg"].transform.localScale.x;
		player.SetFullNameScaleToLabel(Labels["PGM_PlayerName"], scaleMax);
    }


    void InitCard(OwnPlayerCard player)
    {
        var card = CardAnchor.GetComponentInChildren<CardSmall>();
        if (card != null) Destroy(card.gameObject);

        CardSmall.CreateForSprite((PlayerCard)player, (ret) =>
        {
            // A card arriving after this view was destroyed is discarded.
            if (IsDestroyed)
            {
                Destroy(ret.gameObject);
                return;
            }
            MCUIManager.AddChild(CardAnchor, ret.gameObject);
            IsDispCard = true;
        });
    }
}
