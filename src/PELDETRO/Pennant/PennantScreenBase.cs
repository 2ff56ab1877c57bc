/*
 * Wraps the shared pennant data so a screen can read the logged-in player's ID, a season's team
 * list and a season's base info through one object, with every lookup keyed by PennantSeason.
 */
namespace PELDETRO.Pennant
{
    public class PennantScreenBase
    {
        public PennantScreenBase(PennantRequiredData requiredData, PennantTeamData teamData)
        {
            this.requiredData = requiredData;
            this.teamData = teamData;
        }

        public int MyID
        {
            get
            {
                return this.requiredData.MyID;
            }
        }

        public TeamInfoList GetTeamList(PennantSeason season)
        {
            return this.teamData[season];
        }

        public SeasonBaseInfo GetSeasonInfo(PennantSeason season)
        {
            return this.requiredData.SeasonInfo[season];
        }

        protected PennantRequiredData requiredData;
        protected PennantTeamData teamData;
    }

}
