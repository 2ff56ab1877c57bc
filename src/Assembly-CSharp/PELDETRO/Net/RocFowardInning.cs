/*
 * Turns one decoded message, given as a flat object array, into a snapshot of the game state after
 * an inning step. It then lets callers overwrite chosen fields in place. Parse reads 35 slots by
 * position. Thirty-one of them are scalars converted to int, and four are nested arrays handed to
 * MsgPackHelper.ParseArrayList for cards, boosters, friends and a second card list. The Update
 * methods change only the fields named in their parameters and leave every other parsed value as
 * it was. Any later reader sees the patched values.
 */
using System;

namespace PELDETRO.Net
{
    public class RocFowardInning : IMsgPack
    {
        public int ClassCode { get; protected set; }

        public int HPoint { get; protected set; }

        public int VPoint { get; protected set; }

        public int EventType { get; protected set; }

        public int NextEventType { get; protected set; }

        public int NowExp { get; protected set; }

        public int NowAp { get; protected set; }

        public int MaxAp { get; protected set; }

        public int LvupLevel { get; protected set; }

        public int LvupNextExp { get; protected set; }

        public int BonusId { get; protected set; }

        public int BonusYp { get; protected set; }

        public RocCard[] EventGetCard { get; protected set; }

        public int EventUseItemId { get; protected set; }

        public int EventUseItemActionPoint { get; protected set; }

        public int EventUseItemGamePoing { get; protected set; }

        public RocPlayerBooster[] EventUseItemPlayerBooster { get; protected set; }

        public int EventGetItemId { get; protected set; }

        public int EventGetItemIndex { get; protected set; }

        public RocFriendInfo[] EventFriends { get; protected set; }

        public int EventRaidId { get; protected set; }

        public int EventRaidTemplateId { get; protected set; }

        public int EventRaidRaivalTemplateId { get; protected set; }

        public int MissionId { get; protected set; }

        public int InningCount { get; protected set; }

        public int MissionState { get; protected set; }

        public int EventSecretScoutId { get; protected set; }

        public int EventSecretScoutIndex { get; protected set; }

        public int NowNumCard { get; protected set; }

        public int NowGp { get; protected set; }

        public int NowOwnerVsPoint { get; protected set; }

        public int EventUseItemOwnerVsPoint { get; protected set; }

        public RocCard[] AbExpRocCard { get; protected set; }

        public int AutoSellYp { get; protected set; }

        public int AbExpEventType { get; protected set; }

        /// <summary>
        /// Fills every property from the array by fixed position, so the sender's order is the
        /// contract: adding, removing or reordering a slot shifts every later field. An array
        /// shorter than 35 slots throws IndexOutOfRangeException partway through, leaving the
        /// earlier properties already assigned. A null scalar slot becomes 0, because
        /// Convert.ToInt32 maps null to 0. A number outside the int range throws OverflowException.
        /// </summary>
        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }
            // A single running index is advanced after each read, so each field's slot is its
            // position in this sequence; for example ClassCode is slot 0 and EventType is slot 3.
            int index = 0;
            ClassCode = Convert.ToInt32(obj[index]);
            ++index;
            HPoint = Convert.ToInt32(obj[index]);
            ++index;
            VPoint = Convert.ToInt32(obj[index]);
            ++index;
            EventType = Convert.ToInt32(obj[index]);
            ++index;
            NextEventType = Convert.ToInt32(obj[index]);
            ++index;
            NowExp = Convert.ToInt32(obj[index]);
            ++index;
            NowAp = Convert.ToInt32(obj[index]);
            ++index;
            MaxAp = Convert.ToInt32(obj[index]);
            ++index;
            LvupLevel = Convert.ToInt32(obj[index]);
            ++index;
            LvupNextExp = Convert.ToInt32(obj[index]);
            ++index;
            BonusId = Convert.ToInt32(obj[index]);
            ++index;
            BonusYp = Convert.ToInt32(obj[index]);
            ++index;
            // Slot 12 is a nested list; the "as" cast hands null to the helper when the slot is
            // not an object array, instead of throwing here.
            EventGetCard = MsgPackHelper.ParseArrayList<RocCard>(
                obj[index] as object[]);
            ++index;
            EventUseItemId = Convert.ToInt32(obj[index]);
            ++index;
            EventUseItemActionPoint = Convert.ToInt32(obj[index]);
            ++index;
            EventUseItemGamePoing = Convert.ToInt32(obj[index]);
            ++index;
            // Slot 16 holds the booster list; it sits between two scalar runs, so a missing
            // element here misaligns every field after it.
            EventUseItemPlayerBooster =
                MsgPackHelper.ParseArrayList<RocPlayerBooster>(
                obj[index] as object[]);
            ++index;
            EventGetItemId = Convert.ToInt32(obj[index]);
            ++index;
            EventGetItemIndex = Convert.ToInt32(obj[index]);
            ++index;
            // Slot 19 carries full RocFriendInfo records, each parsed by that class's own
            // positional Parse.
            EventFriends = MsgPackHelper.ParseArrayList<RocFriendInfo>(
                obj[index] as object[]);
            ++index;
            EventRaidId = Convert.ToInt32(obj[index]);
            ++index;
            EventRaidTemplateId = Convert.ToInt32(obj[index]);
            ++index;
            EventRaidRaivalTemplateId = Convert.ToInt32(obj[index]);
            ++index;
            MissionId = Convert.ToInt32(obj[index]);
            ++index;
            InningCount = Convert.ToInt32(obj[index]);
            ++index;
            MissionState = Convert.ToInt32(obj[index]);
            ++index;
            EventSecretScoutId = Convert.ToInt32(obj[index]);
            ++index;
            EventSecretScoutIndex = Convert.ToInt32(obj[index]);
            ++index;
            NowNumCard = Convert.ToInt32(obj[index]);
            ++index;
            NowGp = Convert.ToInt32(obj[index]);
            ++index;
            NowOwnerVsPoint = Convert.ToInt32(obj[index]);
            ++index;
            EventUseItemOwnerVsPoint = Convert.ToInt32(obj[index]);
            ++index;
            // Slot 32 is a second RocCard list, separate from EventGetCard in slot 12; both use
            // the same card parser.
            AbExpRocCard = MsgPackHelper.ParseArrayList<RocCard>(
                obj[index] as object[]);
            ++index;
            AutoSellYp = Convert.ToInt32(obj[index]);
            ++index;
            AbExpEventType = Convert.ToInt32(obj[index]);
        }

        /// <summary>
        /// These setters patch fields without re-parsing or validating anything. Values are stored
        /// exactly as given, including negatives or zero.
        /// </summary>
        public void UpdateMissionInfo(int missionId, int missionState)
        {
            MissionId = missionId;
            MissionState = missionState;
        }

        /// <summary>
        /// Updates the inning counter together with both point values in one call, so the three
        /// stay consistent with each other.
        /// </summary>
        public void UpdateInningInfo(int inningCount, int hPoint, int vPoint)
        {
            InningCount = inningCount;
            HPoint = hPoint;
            VPoint = vPoint;
        }

        /// <summary>
        /// Takes the maximum first and the current value second; nothing here checks that nowAp
        /// stays within maxAp.
        /// </summary>
        public void UpdateAP(int maxAp, int nowAp)
        {
            MaxAp = maxAp;
            NowAp = nowAp;
        }

        public void UpdateGP(int nowGp)
        {
            NowGp = nowGp;
        }

        public void UpdateExp(int nowExp)
        {
            NowExp = nowExp;
        }

        /// <summary>
        /// Changes only LvupLevel; LvupNextExp keeps its parsed value.
        /// </summary>
        public void UpdateLevelUp(int level)
        {
            LvupLevel = level;
        }

        /// <summary>
        /// Sets the current and the following event type together, so a reader never sees one
        /// updated without the other.
        /// </summary>
        public void UpdateEventType(int eventType, int nextEventType)
        {
            EventType = eventType;
            NextEventType = nextEventType;
        }

        public void UpdateNowNumCard(int nowNumCard)
        {
            NowNumCard = nowNumCard;
        }
    }
}
