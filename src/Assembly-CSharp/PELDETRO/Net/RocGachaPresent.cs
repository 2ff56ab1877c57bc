/*
 * Parses a gacha present from 11 positional slots and also presents it through IRocCard, so
 * card-handling code can treat a present as a card. Card members backed by parsed data return that
 * data: values, cooperation, reaction speeds, skills and max level. The others return fixed
 * defaults, such as level 1 and zero experience.
 */
using System;

namespace PELDETRO.Net
{
    public class RocGachaPresent : IMsgPack, IRocCard
    {
        public int ClassCode { get; protected set; }

        public int GainType { get; protected set; }

        public int ItemType { get; protected set; }

        public ulong ItemTemplateId { get; protected set; }

        public int ItemCount { get; protected set; }

        public int[] CardValues { get; protected set; }

        public int CardCooperation { get; protected set; }

        public int[] CardReactionSpeeds { get; protected set; }

        public RocSkill[] CardSkills { get; protected set; }

        public int CardMaxLevel { get; protected set; }

        public int SpecialEffectId { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            GainType = Convert.ToInt32(obj[index]);
            ++index;
            ItemType = Convert.ToInt32(obj[index]);
            ++index;
            ItemTemplateId = Convert.ToUInt64(obj[index]);
            ++index;
            ItemCount = Convert.ToInt32(obj[index]);
            ++index;
            // Both stat arrays go through ParseToPrimitiveArray; the "as" cast passes null when
            // the slot is not an object array.
            CardValues = MsgPackHelper.ParseToPrimitiveArray<int>(
                obj[index] as object[]);
            ++index;
            CardCooperation = Convert.ToInt32(obj[index]);
            ++index;
            CardReactionSpeeds = MsgPackHelper.ParseToPrimitiveArray<int>(
                obj[index] as object[]);
            ++index;
            CardSkills = MsgPackHelper.ParseArrayList<RocSkill>(
                obj[index] as object[]);
            ++index;
            CardMaxLevel = Convert.ToInt32(obj[index]);
            ++index;
            SpecialEffectId = Convert.ToInt32(obj[index]);
        }

        /// <summary>
        /// The card identity is the template id, so two presents of the same card template report
        /// the same CardId.
        /// </summary>
        public ulong CardId
        {
            get
            {
                return ItemTemplateId;
            }
        }

        /// <summary>
        /// Fixed at -1 for every present.
        /// </summary>
        public int CardIndex
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// This and the following members up to IsPut return fixed zero values.
        /// </summary>
        public ulong CreatedDatetime
        {
            get
            {
                return 0ul;
            }
        }

        public int PositionId
        {
            get
            {
                return 0;
            }
        }

        public int NumBattingOrder
        {
            get
            {
                return 0;
            }
        }

        public int IsLeader
        {
            get
            {
                return 0;
            }
        }

        public int IsLocked
        {
            get
            {
                return 0;
            }
        }

        public int IsProtected
        {
            get
            {
                return 0;
            }
        }

        public int IsPut
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Fixed at 1 for every present, while MaxLevel comes from the parsed CardMaxLevel.
        /// </summary>
        public int Level
        {
            get
            {
                return 1;
            }
        }

        public int MaxLevel
        {
            get
            {
                return CardMaxLevel;
            }
        }

        public int NowExp
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// NextExp is fixed at 100 and NowExp at 0, so the experience values are the same for every
        /// present.
        /// </summary>
        public int NextExp
        {
            get
            {
                return 100;
            }
        }

        public int Condition
        {
            get
            {
                return 0;
            }
        }

        public int Cooperation
        {
            get
            {
                return CardCooperation;
            }
        }

        public int[] Values
        {
            get
            {
                return CardValues;
            }
        }

        public int[] ReactionSpeeds
        {
            get
            {
                return CardReactionSpeeds;
            }
        }

        public RocSkill[] Skills
        {
            get
            {
                return CardSkills;
            }
        }

        public int SkillReleaseCount
        {
            get
            {
                return 0;
            }
        }

        public int AbilityExplosionCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Backing field for AbilityExplosionValues; it stays null until first read.
        /// </summary>
        private int[] abilityExplosionValues;

        /// <summary>
        /// Created on first read as six zeros, and that same array is returned afterwards, so
        /// element writes by callers persist on this instance.
        /// </summary>
        public int[] AbilityExplosionValues
        {
            get
            {
                return abilityExplosionValues ?? (abilityExplosionValues = new
                    int[6]);
            }
        }

        private int[] abilityExplosionReactionSpeeds;

        /// <summary>
        /// Follows the same lazy pattern: six zeros created once and then reused.
        /// </summary>
        public int[] AbilityExplosionReactionSpeeds
        {
            get
            {
                return abilityExplosionReactionSpeeds ?? (
                    abilityExplosionReactionSpeeds = new int[
                    6]);
            }
        }

        public void UpdateFromTutorialTeamEdit(int _PositionId, int _NumBattingOrder, int _IsLocked)
        {
        }
    }
}
