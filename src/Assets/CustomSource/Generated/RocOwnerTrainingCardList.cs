using System;
using System.Linq;

namespace PELDETRO.Net {
    /// <summary>
    /// Part of RocApiOwnerTrainingCardList, RocExecOwnerTraining
    /// </summary>
    public class RocOwnerTrainingCardList : IMsgPack {

		/// <summary>
		/// ClassCode
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// Membership card list
		/// </summary>
		public RocCard[] CardList { get; protected set; }

		/// <summary>
		/// Training progress
		/// </summary>
		public int[] TrainingStage { get; protected set; }

		/// <summary>
		/// Stage of the level after training
		/// </summary>
		public int[] AfterLevel { get; protected set; }

		/// <summary>
		/// Stage of the power after the training
		/// </summary>
		public int[] AfterPower { get; protected set; }

		/// <summary>
		/// Remaining number of trainings
		/// </summary>
		public int RestTrainingNum { get; protected set; }

		/// <summary>
		/// Total number of fans
		/// </summary>
		public int TotalFanNum { get; protected set; }

		/// <summary>
		/// Total number of times of understanding shared by the Player
		/// </summary>
		public int AllTrainingNum { get; protected set; }


		/// <summary>
		/// TrainingStage, AfterLevel and AfterPower run in parallel with CardList by index.
		/// UpdateFrom writes all four at the same index.
		/// </summary>
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
			this.TrainingStage = MsgPackHelper.ParseToPrimitiveArray<int>(obj[2] as object[]);
			this.AfterLevel = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
			this.AfterPower = MsgPackHelper.ParseToPrimitiveArray<int>(obj[4] as object[]);
			this.RestTrainingNum = Convert.ToInt32(obj[5]);
			this.TotalFanNum = Convert.ToInt32(obj[6]);
			this.AllTrainingNum = Convert.ToInt32(obj[7]);
		}

		/// <summary>
		/// Sum of all stages: for example {2,0,3} gives 5, and an empty array gives 0.
		/// </summary>
		public int CurrentStage
		{
			get
			{
				return TrainingStage.Select(i=>i).Sum();
			}
		}

		/// <summary>
		/// Finds the card by ID and replaces its entry in every parallel array. An unknown ID
		/// leaves everything unchanged, RestTrainingNum included.
		/// </summary>
		public void UpdateFrom(RocExecOwnerTraining ro, ulong id)
		{
			int updateCard = Array.FindIndex(CardList, i => i.CardId == id);

			if(updateCard < 0)
			{
				return;
			}

			CardList[updateCard] = ro.CardList;

			TrainingStage[updateCard] = ro.TrainingStage;
			AfterLevel[updateCard] = ro.AfterLevel;
			AfterPower[updateCard] = ro.AfterPower;

			// Counted down here once per training, while AllTrainingNum is taken from the result.
			RestTrainingNum--;

			AllTrainingNum = ro.AllTrainingNum;
		}
    }
}
