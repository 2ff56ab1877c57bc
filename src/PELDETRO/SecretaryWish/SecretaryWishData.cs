/*
 * Holds the paging state for the secretary wish quest list and builds quest list requests from it.
 * The constructor picks the starting category from quest progress. ChangeCategory lets a
 * subscriber confirm a switch before the category and page reset. ToRequest turns a category and
 * page index into a count and an offset.
 */
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.SecretaryWish
{
	public class SecretaryWishData
	{
		public event System.Action<QuestCategory, System.Action<bool>> DidChangeCategory;

        public QuestCategory Category { get; private set; }
        public int MaxDispNum { get { return YTSParams.GetParamControl().secretary_quest_list_count; } }
        /// <summary>
        /// Page index into the quest list, starting at 0 and reset to 0 on a confirmed category
        /// change.
        /// </summary>
        public int Index;
        public LocalEventQuestData LocalEventData { get; private set; }
        public bool IsPrimaryNormal { get { return SecretaryWishHelper.IsPrimary && Category == QuestCategory.Normal; } }

		public SecretaryWishData()
		{
            Category = QuestCategory.Normal;
            if (SecretaryWishHelper.CurrentQuestProgress == QuestProgress.IntermediateStart && SecretaryWishHelper.IsExistEventQuest)
            {
                Category = QuestCategory.Event;
            }
			Index = 0;
            LocalEventData = new LocalEventQuestData();
		}

        /// <summary>
        /// The switch is decided by the DidChangeCategory subscriber. Category and Index change
        /// only when it reports success, and didChangeCategory receives the result either way. With
        /// no subscriber nothing changes and didChangeCategory is never called.
        /// </summary>
        public void ChangeCategory(QuestCategory newCategory, System.Action<bool> didChangeCategory)
        {
            if (DidChangeCategory != null)
            {
                DidChangeCategory(newCategory, (bSuccess) =>
                {
                    if (bSuccess)
                    {
                        Category = newCategory;
                        Index = 0;
                    }
                    didChangeCategory(bSuccess);
                });
            }
        }

		public PELDETRO.Net.ReqApiGetQuestList ToRequest()
		{
			return ToRequest(Category, Index);
		}

		public PELDETRO.Net.ReqApiGetQuestList ToRequest(QuestCategory category, int index)
		{
			var request = PELDETRO.Net.NetCommand.REQ_API_GET_QUEST_LIST.ToRequest() as PELDETRO.Net.ReqApiGetQuestList;

			request.list_type = (int)category;
			// A primary-stage Normal list asks for 1 quest, an Event list asks for 0, and every
			// other case asks for MaxDispNum.
			request.count = SecretaryWishHelper.IsPrimary && category == QuestCategory.Normal ? 1 : (category == QuestCategory.Event ? 0 : MaxDispNum); // それぞれ取得数が異なる
			// With a count of 10 and index 2 the offset is 20. A primary Normal list at index 3
			// gets offset 3, and an Event list always gets offset 0.
			request.offset = index * request.count;
			
			return request;
		}
	}
}
