/*
 * Holds the result of one step-up scout draw for the rare-up effect: the drawn cards, plus one
 * wrapper per card that tracks a pool of lower-rarity cards to show first and how many promotions
 * remain. ScoutRareUpData builds the wrappers and marks those whose index is in the fixed list.
 * Later code fills each pool and RareUpCount, calls SetUpRareUpCard once per card, then calls
 * ExecRareUp once per promotion step.
 */
using UnityEngine;
using System.Collections.Generic;
using MeldavelMC.Unity;

namespace PELDETRO
{
	public class ScoutRareUpData
	{
		/// <summary>
		/// ガチャ演出や売却演出に対して、必要な情報をデータ保持する.
		/// </summary>
		/// <param name="gachaId">ガチャID</param>
		/// <param name="stepNum">ステップ数</param>
		/// <param name="cardList">獲得カードリスト</param>
		/// <param name="fixedIndexList">固定インデックスリスト</param>
		public ScoutRareUpData(int gachaId, int stepNum, PlayerCard[] cardList, int[] fixedIndexList)
		{
			GachaId = gachaId;
			StepNum = stepNum;
			// Copies the array, so GainCardList keeps the drawn cards as they were even after a
			// wrapper's Card is replaced during the effect.
			GainCardList = cardList.Clone() as PlayerCard[];
            // A null fixed list is treated as empty, so no card is marked fixed.
            if (fixedIndexList == null) {
                fixedIndexList = new int[0];
            }
			RareUpCardList = new List<ScoutRareUpGetPlayerCard>();
			for (int i = 0; i < cardList.Length; i++) {
				// A card is fixed when its position i appears anywhere in fixedIndexList; a
				// repeated index has no extra effect.
				bool bFixed = System.Array.Exists(fixedIndexList, index => index == i);
				RareUpCardList.Add(new ScoutRareUpGetPlayerCard(cardList[i], bFixed));
			}
		}
		
		/// <summary>
		/// ガチャID
		/// </summary>
		public int GachaId {
			get;
			private set;
		}
		
		/// <summary>
		/// ステップ数
		/// </summary>
		public int StepNum {
			get;
			private set;
		}
		
		/// <summary>
		/// 獲得カードリスト
		/// </summary>
		public PlayerCard[] GainCardList {
			get;
			private set;
		}
		
		/// <summary>
		/// 輪っかを付けるカードリスト
		/// </summary>
		public List<ScoutRareUpGetPlayerCard> RareUpCardList {
			get;
			private set;
		}
		
		/// <summary>
		/// アンカー要素に輪をつけるかどうか
		/// </summary>
		public bool IsRareUp {
			// This turns true as soon as any one card still has a promotion left.
			get {
				foreach(var c in RareUpCardList) {
					if (c.IsRareUp) {
						return true;
					}
				}
				return false;
			}
		}
	}
	
	public class ScoutRareUpGetPlayerCard
	{
		/// <summary>
		/// ガチャ演出で使われるユーザーカード
		/// </summary>
		public ScoutRareUpGetPlayerCard(PlayerCard card, bool bFixed)
		{
			Card = card;
			IsFixed = bFixed;
			LowRarityCards = new List<PlayerCard>();
		}
		
		/// <summary>
		/// 獲得したカード情報
		/// </summary>
		public PlayerCard Card {
			get;
			private set;
		}
		
		/// <summary>
		/// 輪付けカードリスト
		/// </summary>
		public List<PlayerCard> LowRarityCards {
			get;
			private set;
		}
		
		/// <summary>
		/// 輪付け枚数
		/// </summary>
		public int RareUpCount {
			get;
			set;
		}
		
		/// <summary>
		/// 輪付けにより固定
		/// </summary>
		public bool IsFixed {
			get;
			set;
		}
		
		/// <summary>
		/// 昇格するかどうか
		/// </summary>
		public bool IsRareUp {
			get {
				return (RareUpCount > 0);
			}
		}
		
		/// <summary>
		/// 輪付けを適応させカードをセットする
		/// </summary>
		public void SetUpRareUpCard()
		{
			if (IsRareUp == false) {
				return;
			}
			// With fewer pool cards than promotions won, the card is left as it is, while IsRareUp
			// stays true.
			if (LowRarityCards.Count < RareUpCount) {
				return;
			}
			
			// Keeps only the last RareUpCount pool entries. For example, 3 pool cards and
			// RareUpCount 2 give firstIndex 1, so entries 1 and 2 are kept.
			int firstIndex = LowRarityCards.Count - RareUpCount;
			LowRarityCards = LowRarityCards.GetRange(firstIndex, RareUpCount);
			// The real drawn card goes after the kept pool cards, and Card becomes whatever
			// ListHelper.Dequeue returns from this list.
			LowRarityCards.Add(Card);
			Card = ListHelper.Dequeue(LowRarityCards);
		}
		
		/// <summary>
		/// 輪付けを１つだけ解除したカードを返す
		/// </summary>
		/// <returns>The rare upCard.</returns>
		public PlayerCard ExecRareUp()
		{
			if (IsRareUp == false) {
				return Card;
			}
			// Each call uses up one list entry and one promotion. The anchor unit pairs each call
			// with dropping one small-card view, so both lists stay in step.
			Card = ListHelper.Dequeue(LowRarityCards);
			RareUpCount--;
			return Card;
		}
	}
}
