/*
 * Holds one card's skill slots and answers queries over them. The constructor copies skill records
 * into a slot array and leaves null where SkillId is 0, so every query skips nulls. ExpandCount,
 * the number of released extra frames, is added to 3 base frames to give the frame count, the
 * locked indices and the next index to unlock. Ability queries first map a player ability to a
 * skill ability, then sum that ability over all held skills. The all-skill level and rank checks
 * return false when no skill is held.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO
{
    public class PlayerSkill
    {
        public PlayerSkill(IRocCard ro)
            : this(ro.Skills, ro.SkillReleaseCount)
        {
        }

        /// <summary>
        /// List keeps rocList's length and order, with empty records left as null; e.g. ids {5,0,9}
        /// give {Skill,null,Skill} and HaveSkillNum 2.
        /// </summary>
        public PlayerSkill(RocSkill[] rocList, int skillExpandCount = 0)
        {
            ExpandCount = skillExpandCount;
            this.List = new Skill[rocList.Length];
            for (int i = 0; i < this.List.Length; ++i)
            {
                if (rocList[i].SkillId != 0)
                {
                    this.List[i] = new Skill(rocList[i]);
                }
            }
        }

        public Skill[] List { get; private set; }

        public bool IsHaveSkillOneOrMore
        {
            get
            {
                return HaveSkillNum != 0;
            }
        }

        public int HaveSkillNum
        {
            get
            {
                // Counts the non-null slots again on every access, so a change to List is always
                // reflected.
                return Array.FindAll(List, (s) => s != null).Length;
            }
        }

        public int ExpandCount { get; private set; }

        public bool IsExpand
        {
            get
            {
                return ExpandCount > 0;
            }
        }

        public bool IsExpandMax
        {
            get
            {
                // True only when exactly 3 extra frames are released.
                return ExpandCount == 3;
            }
        }

        public int FrameNum
        {
            get
            {
                // Base of 3 plus released frames, e.g. ExpandCount 2 gives 5.
                return 3 + ExpandCount;
            }
        }

        public int NextExpandIndex
        {
            get
            {
                // Equals FrameNum: with ExpandCount 2, indices 0 to 4 are open, so the next to
                // unlock is 5.
                return 3 + ExpandCount;
            }
        }

        public bool IsLocked(int index)
        {
            // Indices at or past the open frame count are locked, e.g. ExpandCount 1 locks index 4
            // and up.
            return index >= ExpandCount + 3;
        }

        public bool IsEmpty(int index)
        {
            // Matches on Skill.Index rather than array position, so an index that no held skill
            // carries counts as empty.
            return System.Array.Find(this.List, (i) => i != null && i.Index == index) == null;
        }

        public Skill GetSkillByIndex(int index)
        {
            return System.Array.Find(this.List, (i) => i != null && i.Index == index);
        }

        public Skill GetSkillById(int skillId)
        {
            return System.Array.Find(this.List, (i) => i != null && i.ID == skillId);
        }

        public bool IsHaveSkill(int id)
        {
            return System.Array.Find(this.List, (i) => i != null && i.ID == id) != null;
        }

        public int GetSkillAbility(bool isTypePitcher, PlayerAbility a)
        {
            SkillAbility skillAbirity = PlayerAbilityToSkillAbirity(isTypePitcher, a);

            return GetSkillAbility(skillAbirity);
        }

        public int GetSkillAbility(SkillAbility sa)
        {
            int point = 0;

            // Adds each held skill's contribution; with no skills held the result is 0.
            foreach (Skill s in this.List)
            {
                if (s == null) continue;
                point += s.GetSkillAbility(sa);
            }

            return point;
        }

        private SkillAbility PlayerAbilityToSkillAbirity(bool isTypePitcher, PlayerAbility pa)
        {
            // For pitchers, fielder abilities are redirected to pitcher skill abilities: Run to
            // PitcherPower, BatPower to PitcherSpeed, BatSkill to PitcherStamina. Throw, defence,
            // fielder mental and ball counts 4 through Max all go to PitcherBall_Max, and any
            // other ability falls back to Mental.
            if (isTypePitcher)
            {
                switch (pa)
                {
                    case PlayerAbility.PitcherMental:
                    case PlayerAbility.Mental:
                        return SkillAbility.Mental;
                    case PlayerAbility.FielderThrow:
                    case PlayerAbility.FielderDefence:
                    case PlayerAbility.FielderMental:
                    case PlayerAbility.PitcherBall_4:
                    case PlayerAbility.PitcherBall_5:
                    case PlayerAbility.PitcherBall_6:
                    case PlayerAbility.PitcherBall_7:
                    case PlayerAbility.PitcherBall_8:
                    case PlayerAbility.PitcherBall_9:
                    case PlayerAbility.PitcherBall_10:
                    case PlayerAbility.PitcherBall_Max:
                        return SkillAbility.PitcherBall_Max;
                    case PlayerAbility.PitcherControl:
                        return SkillAbility.PitcherControl;
                    case PlayerAbility.FielderRun:
                        return SkillAbility.PitcherPower;
                    case PlayerAbility.FielderBatPower:
                        return SkillAbility.PitcherSpeed;
                    case PlayerAbility.FielderBatSkill:
                        return SkillAbility.PitcherStamina;
                    default:
                        return SkillAbility.Mental;
                }
            }
            else
            {
                // Fielder abilities map one to one; anything else, pitcher abilities included,
                // falls back to Mental.
                switch (pa)
                {
                    case PlayerAbility.FielderMental:
                    case PlayerAbility.Mental:
                        return SkillAbility.Mental;
                    case PlayerAbility.FielderBatPower:
                        return SkillAbility.FielderBatPower;
                    case PlayerAbility.FielderBatSkill:
                        return SkillAbility.FielderBatSkill;
                    case PlayerAbility.FielderDefence:
                        return SkillAbility.FielderDefence;
                    case PlayerAbility.FielderRun:
                        return SkillAbility.FielderRun;
                    case PlayerAbility.FielderThrow:
                        return SkillAbility.FielderThrow;
                    default:
                        return SkillAbility.Mental;
                }
            }
        }

        public bool IsLowerLevelFromAllSkill(int level)
        {
            // With no skill held this returns false rather than a vacuous true; the same guard
            // opens each of the following checks.
            if ( false == IsHaveSkillOneOrMore )
            {
                return false;
            }

            // True when no held skill is above level, e.g. levels {2,3} with level 3 give true and
            // with level 2 give false.
            Skill result = Array.Find<Skill>(List, (i) => i != null && i.Level > level);
            return (result == null);
        }

        public bool IsHigherLevelFromAllSkill(int level)
        {
            if ( false == IsHaveSkillOneOrMore )
            {
                return false;
            }

            // True when no held skill is below level, so every skill is at or above it.
            Skill result = Array.Find<Skill>(List, (i) => i != null && i.Level < level);
            return (result == null);
        }

        public bool IsLowerRankFromAllSkill(SkillRank rank)
        {
            if ( false == IsHaveSkillOneOrMore )
            {
                return false;
            }

            // Compares SkillRank values by their enum order.
            Skill result = Array.Find<Skill>(List, (i) => i != null && i.Rank > rank);
            return ( result == null );
        }

        public bool IsHigherRankFromAllSkill(SkillRank rank)
        {
            if ( false == IsHaveSkillOneOrMore )
            {
                return false;
            }

            var result = Array.Find<Skill>(List, i => i != null && i.Rank < rank);
            return (result == null);
        }

        public bool IsHaveSkillType(SkillType type)
        {
            if ( false == IsHaveSkillOneOrMore )
            {
                return false;
            }

            var result = Array.Find<Skill>(List, i => i != null && i.Type == type);
            return ( result != null );
        }

        public void UpdateFrom(RocReleaseSkill ro)
        {
            // Changes only the expansion count; the skill slots stay as they were.
            ExpandCount = ro.ReleaseSkillCount;
        }
    }
}
