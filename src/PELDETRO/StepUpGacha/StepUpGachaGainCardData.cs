/*
 * Holds one card drawn in a step-up gacha with its draw position, rare guarantee flag and hold or
 * redraw state, built from either a fresh card or a server redraw record.
 */
using UnityEngine;

namespace PELDETRO.StepUpGacha
{
public class StepUpGachaGainCardData
{
	public StepUpGachaGainCardData(OwnPlayerCard player, int index, bool bInsureRare)
	{
		this.Player = player;
		this.Index = index;
		this.IsInsureRare = bInsureRare;
		// Fresh cards start in None until the player picks hold or redraw.
		this.State = CardState.None;
	}

	public StepUpGachaGainCardData(PELDETRO.Net.RocStepGachaRedrawInfo ro)
	{
		this.Player = new PELDETRO.OwnPlayerCard(ro);
		this.Index = ro.DrawPlayersIndex;
		// Any non-zero flag counts as a guaranteed rare.
		this.IsInsureRare = (ro.IsRareFlag == 0) ? false : true;
		this.State = (CardState)ro.State;
	}

	public OwnPlayerCard Player { get; private set; }
	public int Index { get; private set; }
	public bool IsInsureRare { get; private set; }
	public CardState State { get; private set; }

	public bool IsHold { get { return this.State == CardState.Hold; } }

	public CardRarity RarityDetail { get { return this.Player.Rarity; } }

	public void UpdateCardState(bool bHold)
	{
		// Only Hold or Redraw can be set here; None cannot be restored.
		State = (bHold) ? CardState.Hold : CardState.Redraw;
	}
}
}
