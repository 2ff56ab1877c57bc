/*
 * Parses a quest list message: a class code, a count, a nested array of quests, a server time and
 * a notification value. UpdateStateFrom then marks one quest's reward as received. It searches
 * top-level quests and their children, and when a child changes, it tells the parent to refresh.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGetQuestList : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int QuestCount { get; protected set; }

        public RocQuestInfo[] QuestInfoList { get; protected set; }

        public ulong ServerTime { get; protected set; }

        public int GeneralNotification { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            // QuestCount is a separate slot and is never compared with the length of
            // QuestInfoList.
            QuestCount = Convert.ToInt32(obj[index]);
            ++index;
            QuestInfoList = MsgPackHelper.ParseArrayList<RocQuestInfo>(
                obj[index] as object[]);
            ++index;
            ServerTime = Convert.ToUInt64(obj[index]);
            ++index;
            GeneralNotification = Convert.ToInt32(obj[index]);
        }

        /// <summary>
        /// Walks the quests in list order and checks each parent before its children. It stops at
        /// the first quest whose template id matches. If nothing matches, nothing changes. Example:
        /// when id matches the second child of the first parent, only that child is marked and then
        /// that parent recounts.
        /// </summary>
        public void UpdateStateFrom(int id)
        {
            foreach (RocQuestInfo questParentInfo in QuestInfoList)
            {
                if (questParentInfo.QuestTemplateId == id)
                {
                    questParentInfo.UpdateStateToReceivedReward();
                    return;
                }
                foreach (RocQuestInfo questChildInfo in questParentInfo.ChildQuestInfoList)
                {
                    if (questChildInfo.QuestTemplateId == id)
                    {
                        questChildInfo.UpdateStateToReceivedReward();
                        // The parent recounts right after its child's state changes, so the
                        // parent's achievement count includes the new received state.
                        questParentInfo.UpdateAchievementNum();
                        return;
                    }
                }
            }
        }
    }
}
