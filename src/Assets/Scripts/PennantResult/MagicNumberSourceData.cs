/*
 * Turns one team's record into the figures used by the magic-number and own-victory checks. These
 * are wins, losses, wins minus losses, draws (games played minus decided games) and games still to
 * play.
 */
using PELDETRO.Net;

namespace PELDETRO.PennantResult
{
    /// <summary>
    /// マジック数計算の元になるデータ
    /// </summary>
    public class MagicNumberSourceData
    {
        public MagicNumberSourceData(RocTeamRecord record, PennantResultScreenData data)
        {
            Win = record.Wins;
            Lose = record.Losses;
            Ahead = Win - Lose;
            Draw = record.GamesPlayed - (Win + Lose);

            int totalGameNum = data.CurrentSeasonTotalGameNum;
            int offsetDay = data.CurrentDayOffset;
            int startOffset = 0;
            if (data.IsCurrentSeasonRookie)
            {
                startOffset = PennantHelper.GetStartGameNumOffsetRookie(offsetDay + 1) - 1;
            }
            else
            {
                startOffset = PennantHelper.GetStartGameNumOffset(offsetDay + 1) - 1;
            }
            // Games left are the season total minus games played and the schedule start offset for
            // the day after the current offset. For example, a total of 140 with 40 played and
            // offset 0 gives Rest 100.
            Rest = totalGameNum - (record.GamesPlayed + startOffset);
        }

        public int Win { get; private set; }
        public int Lose { get; private set; }
        public int Ahead { get; private set; }
        public int Draw { get; private set; }
        public int Rest { get; private set; }
    }
}
