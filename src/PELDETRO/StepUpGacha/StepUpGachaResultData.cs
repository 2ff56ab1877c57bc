/*
 * Assembles the outcome of one step-up gacha draw from the step's data and an optional server
 * result. Each constructor runs Init once. Init takes the cached gain item list only when a result
 * exists, then builds the box stock changes and the list of drawn cards. The stock step writes new
 * counts back into the step data's stock entries. The card list is sorted by rarity and player id
 * so the display order is fixed, and the retry properties answer -1 or 0 for gachas without
 * retries.
 */
using UnityEngine;
using PELDETRO.Net;
using System.Collections.Generic;
using System.Linq;

namespace PELDETRO.StepUpGacha
{
	public class StepUpGachaResultData
	{
		public StepUpGachaResultData(StepUpGachaData data)
		{
			this.data = data;
			// With no server result gainRO stays null, so cards can come only from the reserved
			// redraw data.
			resultRO = null;

			Init();
		}

		/// <summary>
		/// Both typed constructors forward through the interface constructor.
		/// </summary>
		public StepUpGachaResultData(StepUpGachaData data, RocStepGachaRedrawDraw ro)
			: this(data, ro as IRocStepUpGachaResult)
		{ }

		public StepUpGachaResultData(StepUpGachaData data, RocStepGachaBoxDraw ro)
			: this(data, ro as IRocStepUpGachaResult)
		{ }

		public StepUpGachaResultData(StepUpGachaData data, IRocStepUpGachaResult ro)
		{
			this.data = data;
			resultRO = ro;

			Init();
		}

		private StepUpGachaData data;
		private IRocStepUpGachaResult resultRO;
		private RocGachaGainItemList gainRO;
		private List<StepUpGachaGainCardData> gainCardList;
		private List<RocBoxGachaStockInfoItem> stockChangeList;

		public int ID { get { return this.data.ID; } }

		public int Step { get { return this.data.Step; } }

		public string Notes { get { return this.data.Notes; } }

		public bool IsBoxGacha { get { return this.data.IsBoxGacha; } }

		public bool IsRetryGacha { get { return this.data.IsRetryGacha; } }

		public bool IsHaveBonus { get { return this.gainRO != null && this.gainRO.IsHaveBonus; } }

		public bool IsCardToPresent { get { return this.gainRO != null && this.gainRO.IsCardToPresent; } }

		public bool IsHold { get { return this.data.IsHold; } }

		private void Init()
		{
			if (this.resultRO != null)
				this.gainRO = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGachaGainItemList] as RocGachaGainItemList;

			InitStockChangeList();
			InitGainCardList();
		}

		public List<StepUpGachaGainCardData> GainCardList { get { return this.gainCardList; } }

		public List<RocBoxGachaStockInfoItem> StockChangeList { get { return this.stockChangeList; } }

		public bool IsFirst
		{
			get
			{
				// For retry gachas this is the first view only when retries remain, none have been
				// spent and no retry right is held, e.g. max 3 and remaining 3 without a right
				// gives true.
				if (!IsRetryGacha)
					return true;

				int remainingRetryNum = this.RemainingRetryNum;

				if (remainingRetryNum <= 0)
					return false;

				return this.data.MaxRetryNum == remainingRetryNum && !this.data.IsHaveRetryRight;
			}
		}

		public int RemainingRetryNum
		{
			get
			{
				if (!this.IsRetryGacha)
					return -1;

				RocStepGachaRedrawDraw ro = this.resultRO as RocStepGachaRedrawDraw;

				// Without a redraw result the remaining count comes from the step data.
				if (ro == null)
					return this.data.RemainingRetryNum;

				return ro.RemainRedrawCount;
			}
		}

		public int RetryUseValue
		{
			get
			{
				if (!this.IsRetryGacha)
					return -1;

				return this.data.RetryUseValue;
			}
		}

		public int MaxRetryNum
		{
			get
			{
				if (!this.IsRetryGacha)
					return 0;

				return this.data.MaxRetryNum;
			}
		}

		public int[] GainCardStateArray
		{
			get
			{
				if (this.IsHold == false)
					return null;

				// States are ordered by draw index, e.g. cards at indexes 1 and 0 put the state of
				// index 0 first.
				return this.GainCardList.OrderBy(i => i.Index).Select(i => (int)i.State).ToArray();
			}
		}

		//---------------
		// 在庫変更更新通知
		//---------------
		private void InitStockChangeList()
		{
			this.stockChangeList = new List<RocBoxGachaStockInfoItem>();

			RocStepGachaBoxDraw ro = this.resultRO as RocStepGachaBoxDraw;

			if (ro == null)
				return;

			// Each existing stock entry is compared with the new stock list from the box draw.
			RocBoxGachaStockInfoItem[] currentStockInfoList = this.data.StockInfoList;

			foreach (RocBoxGachaStockInfoItem current in currentStockInfoList)
			{
				RocBoxGachaStockInfoItem changeStock = GetChangeStockInfo(current);

				if (changeStock != null)
					this.stockChangeList.Add(changeStock);
			}
		}

		private RocBoxGachaStockInfoItem GetChangeStockInfo(RocBoxGachaStockInfoItem currentStock)
		{
			RocStepGachaBoxDraw ro = this.resultRO as RocStepGachaBoxDraw;
			// Featured entries match by player template id, others by rarity; ro is non-null here
			// because InitStockChangeList checks it before calling.
			RocBoxGachaStockInfoItem nextStock = System.Array.Find(ro.BoxGachaStockInfo, i => (currentStock.IsFeatured) ? (currentStock.PlayersTemplateId == i.PlayersTemplateId) : (currentStock.Rarity == i.Rarity));

			if (nextStock == null)
				return null;

			// The drop in stock, e.g. current 10 and next 7 gives 3; no drop or an increase
			// returns null.
			int stock = currentStock.Stock - nextStock.Stock;

			if (stock <= 0)
				return null;

			// Sets the entry to the new stock, 10 - 3 = 7, changing the object held in the step
			// data's stock list.
			currentStock.UpdateStockFromValue(currentStock.Stock - stock);

			return currentStock;
		}

		//---------------
		// 入手カード情報初期化
		//---------------
		private void InitGainCardList()
		{
			this.gainCardList = new List<StepUpGachaGainCardData>();

			// Non-retry draws with a gain list take every card from TotalCardList, indexed by
			// position and not rare-guaranteed; a non-retry draw without a gain list falls into
			// the other branch.
			if (this.data.IsRetryGacha == false && this.gainRO != null)
			{
				OwnPlayerCard[] cardList = this.gainRO.TotalCardList;

				for (int i = 0; i < cardList.Length; ++i)
				{
					this.gainCardList.Add(new StepUpGachaGainCardData(cardList[i], i, false));
				}
			}
			else
			{
				// Retry cards come from the redraw result, or from the reserved list when a retry
				// right is held; otherwise the list stays empty.
				RocStepGachaRedrawDraw ro = this.resultRO as RocStepGachaRedrawDraw;

				if (ro != null)
				{
					foreach (RocStepGachaRedrawInfo current in ro.StepGachaRedrawInfoList)
					{
						this.gainCardList.Add(new StepUpGachaGainCardData(current));
					}
				}
				else
				if (this.data.IsHaveRetryRight)
				{
					foreach (RocStepGachaRedrawInfo current in this.data.ReservedCardList)
					{
						this.gainCardList.Add(new StepUpGachaGainCardData(current));
					}
				}
			}

			// Sorts by rarity value descending, then by player id descending within equal rarity.
			this.gainCardList.Sort((StepUpGachaGainCardData i, StepUpGachaGainCardData j) =>
				{
					if (j.RarityDetail == i.RarityDetail)
						return j.Player.ID.CompareTo(i.Player.ID);

					return (int)j.RarityDetail - (int)i.RarityDetail;
				}
			);
		}

	}
}
