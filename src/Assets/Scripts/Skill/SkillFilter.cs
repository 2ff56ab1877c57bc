/*
 * Narrows an array of skills by category and by ability, then orders it by rank or by level. Apply
 * runs the selection step first and the sort second, then writes the app's local data to file so
 * the current settings are saved. An unrecognised value in any of the three settings yields an
 * empty array instead of a partial result.
 */
using System.Linq;
using System;
using PELDETRO ;

namespace PELDETRO
{
	public class SkillFilter
	{
		public CategorySelectType CategorySelecter ;
		public AbilitySelectType AbilitySelecter ;
		public SortFilterType SortFilter;
	
		/// <summary>
		/// With no arguments, the filter sorts by highest rank first and puts no limit on category
		/// or ability.
		/// </summary>
		public SkillFilter()
		{
			this.SortFilter = SortFilterType.HighRank;
			this.CategorySelecter = CategorySelectType.All ;
			this.AbilitySelecter = AbilitySelectType.All;
		}
		
		public SkillFilter(SortFilterType sort, CategorySelectType category, AbilitySelectType ability)
		{
			this.SortFilter = sort;
			this.CategorySelecter = category ;
			this.AbilitySelecter = ability;
		}
		
		/// <summary>
		/// Selection happens before sorting, so only the kept skills are sorted. When selection
		/// keeps any skills it returns a new array, so the in-place sort that follows does not
		/// reorder the caller's array.
		/// </summary>
		public Skill[] Apply(Skill[] list)
		{
			var selectedList = ApplySelecter(list) ;
			var sortedList   = ApplySort(selectedList) ;
			// フィルター設定を書き込むために保存処理を追加
			YTSApp.SharedInstance.LocalData.WriteToFile() ;
			return sortedList ;
		}
		
		private Skill[] ApplySelecter(Skill[] sourceList)
		{
			// An empty input comes back as the same array instance, without the selectors being
			// checked.
			if (sourceList.Length <= 0) {
				return sourceList;
			}
						
			// The identity Select only starts a lazy query. The Where clauses below stack onto it,
			// and nothing is evaluated until ToArray at the end.
			var list = sourceList.Select(i=>i);
			switch(CategorySelecter)
			{
			case CategorySelectType.All: break;	// 特になし
			case CategorySelectType.Common: 		// 共通
				list = list.Where(i=>(i.Type == SkillType.Common)) ;
				break ;
			case CategorySelectType.Pitcher: 		// 投手
				list = list.Where(i=>(i.Type == SkillType.Pitcher)) ;
				break ;
			case CategorySelectType.Fielder:		// 野手
				list = list.Where(i=>(i.Type == SkillType.Fielder)) ;
				break ;
			default:
				return new Skill[0];
			}
			
			switch(AbilitySelecter)
			{
			case AbilitySelectType.All: break;
				
			case AbilitySelectType.PitcherStamina:
			case AbilitySelectType.PitcherSpeed:
			case AbilitySelectType.PitcherPower:
			case AbilitySelectType.PitcherBall_Max:
			case AbilitySelectType.PitcherControl:
			case AbilitySelectType.FielderBatSkill:
			case AbilitySelectType.FielderBatPower:
			case AbilitySelectType.FielderRun:
			case AbilitySelectType.FielderThrow:
			case AbilitySelectType.FielderDefence:
			case AbilitySelectType.Mental:
			case AbilitySelectType.Combination:
				// AbilitySelectType starts with All = 0, so subtracting one maps PitcherStamina
				// (1) to SkillAbility value 0 and Combination (12) to 11. The cast depends on
				// SkillAbility following this enum's order shifted down by one.
				SkillAbility ability = (SkillAbility)((int)AbilitySelecter - 1);
				// A skill is kept only if its value for the chosen ability is above zero, so a
				// skill with 0 for that ability is dropped.
				list = list.Where(i=>i.GetSkillAbility(ability)>0);
				break;
				
			default: 
				return new Skill[0];
			}
			
			return list.Select(i=>i).ToArray() ;
		}
		
		private Skill[] ApplySort(Skill[] sourceList)
		{
			if (sourceList.Length <= 0){
				return sourceList ;
			}
			
			// まずはフィルタプランに寄らずにIDで整理＆比較高速化のPrefetchを行う
			Array.Sort(sourceList, (i, j)=> i.ID - j.ID) ;
			
			// そしてソートしていく
			switch(SortFilter)
			{
			case SortFilterType.HighRank: 
				// The comparison is j minus i, which puts higher ranks first: a rank 5 skill sorts
				// before a rank 3 skill.
				Array.Sort(sourceList, (i, j)=>(int)j.Rank - (int)i.Rank) ; 
				break;
				
			case SortFilterType.LowRank: 
				Array.Sort(sourceList, (i, j)=>(int)i.Rank - (int)j.Rank) ; 
				break;
				
			case SortFilterType.HighLevel :
				// Level descending, with ties broken by rank descending. For example, (level 3,
				// rank 2), (level 1, rank 5) and (level 3, rank 4) sort to (3,4), (3,2), (1,5).
				Array.Sort(sourceList, (i, j)=>{
					if (i.Level != j.Level) {
						return j.Level - i.Level ;
					}
					else{
						return (int)j.Rank - (int)i.Rank ; // ランクで降順
					}
				}) ;
				break ;
				
			case SortFilterType.LowLevel :
				// Level ascending, but ties are still broken by rank descending, the same as in
				// HighLevel.
				Array.Sort(sourceList, (i, j)=>{
					if (i.Level != j.Level) {
						return i.Level - j.Level ;
					}
					else{
						return (int)j.Rank - (int)i.Rank ; // ランクで降順
					}
				}) ;
				break;
				
			default:
				return new Skill[0];
			}
			
			return sourceList ;
		}
		
		/// <summary>
		/// The values run 1 to 12 after All in the order they are declared. That order drives the
		/// minus-one mapping to SkillAbility in ApplySelecter, and the member names form the
		/// localization keys.
		/// </summary>
		public enum AbilitySelectType
		{
			All = 0 ,
			PitcherStamina ,
			PitcherSpeed ,
			PitcherPower ,
			PitcherBall_Max ,
			PitcherControl ,
			FielderBatSkill ,
			FielderBatPower ,
			FielderRun ,
			FielderThrow ,
			FielderDefence ,
			Mental ,
			Combination ,
		}

		public enum CategorySelectType
		{
			All = 0 ,
			Common ,
			Pitcher ,
			Fielder ,
		}
		
		public enum SortFilterType
		{
			HighRank = 0,
			LowRank ,
			HighLevel ,
			LowLevel ,
		} ;
		
	}; // class SkillFilter

	/// <summary>
	/// Each key is a fixed prefix plus the enum member's name, so SortFilterType.HighRank looks up
	/// "SKILL_SORT_HighRank". Renaming a member changes which key is looked up.
	/// </summary>
	public static class SkillFilterHelper
	{
		public static string ToLocalizeString(this SkillFilter.CategorySelectType type) {
			return Localization.instance["SKILL_FILTER_CATEGORY_" + type.ToString()] ;
		}
		public static string ToLocalizeString(this SkillFilter.AbilitySelectType type) {
			return Localization.instance["SKILL_FILTER_ABILITY_" + type.ToString()] ;
		}
		public static string ToLocalizeString(this SkillFilter.SortFilterType type)
		{
			return Localization.instance["SKILL_SORT_" + type.ToString()] ;
		}
	}

}//namespace
