/*
 * Tracks a team's color list across updates so the UI can tell which colors are new. UpdateFrom
 * keeps the previous list, then marks each incoming color as new when its ID was absent from that
 * list. ClearPrev drops the previous list and resets every item's new flag, while Clear drops both
 * lists.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO
{
	public enum TeamColorCategory
	{
		Batting,
		Battery,
		Pitcher,
		Pennant,
	};

	/// <summary>チームカラー</summary>
	public class TeamColor
	{
		public TeamColor()
		{
			// Starting with empty arrays rather than null means the first UpdateFrom marks every
			// color as new.
			Items = PrevItems = new TeamColorItem[0];
		}

		public TeamColorItem[] Items { get; private set; }
		public TeamColorItem[] PrevItems { get; private set; }

		public bool IsChange
		{
			get
			{
				// With no previous list there is nothing to compare against, so no change is
				// reported.
				if (PrevItems == null) return false;
				if (PrevItems.Length != Items.Length) return true;
				return Array.Exists(Items, i => i.IsNew);
			}
		}

		public void Clear()
		{
			Items = PrevItems = null;
		}

		public void ClearPrev()
		{
			PrevItems = null;
			if (Items != null)
			{
				foreach(var i in Items) i.ClearPrev();
			}
		}
		
		public void UpdateFrom(RocTeamColor[] roList)
		{
			// A null Items, as after Clear, leaves PrevItems as it was instead of overwriting it.
			if (Items != null) PrevItems = Items;
			Items = new TeamColorItem[roList.Length];
			for (int index = 0; index < roList.Length; ++index)
			{
				Items[index] = new TeamColorItem(roList[index], !IsExistPrev(roList[index].TeamColorId));
			}
		}

		bool IsExistPrev(int id)
		{
			// Without a previous list every ID counts as existing, so items built after Clear or
			// ClearPrev are not flagged new.
			if (PrevItems == null) return true;
			return Array.Exists(PrevItems, i => (i.ID == id));
		}
	}

	/// <summary>チームカラー１つあたりのデータ</summary>
	public class TeamColorItem
	{
		readonly RocTeamColor m_ro;
		Tm_team_color_list m_data;
		Tm_team_color_name_list m_textData;

		public TeamColorItem(RocTeamColor ro, bool bNew)
		{
			m_ro = ro;
			IsNew = bNew;

			m_textData = YTSParams.GetTeamColorText(ID);
			m_data = YTSParams.GetTeamColorData(ID);
			// Category comes from the table's category value cast to TeamColorCategory and is
			// fixed at construction.
			Category = (TeamColorCategory)m_data.category;
		}

		public int ID { get { return m_ro.TeamColorId; } }
		public string Name { get { return m_textData.team_color_name; } }
		public string Description { get { return m_textData.team_color_text; } }
		public int Rank { get { return m_data.rank; } }
		public TeamColorCategory Category { get; private set; }
		public int InvocationRate
		{
			get { return m_ro.InvocationRate; }
		}
		public bool IsNew { get; private set; }
		public void ClearPrev() { IsNew = false; }
	}
}
