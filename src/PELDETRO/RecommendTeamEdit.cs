/*
 * Builds an editable copy of a card list for recommended team building, then scores, validates and
 * writes the lineup back. Each card is wrapped in a RecommendTeamEditPlayer that snapshots its
 * position and batting order and computes a mode-dependent Value and the positions it may move to;
 * edits happen on these wrappers. Team power and cost sum regular-position players only. IsValid
 * checks that each position is held once, that batting orders 1 to 9 are each used once, the
 * per-player rules and the cost limit, and ApplyToCardList pushes the wrappers back to their
 * cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELDETRO
{
    public class RecommendTeamEdit 
    {
        /// <summary>
        /// Shared empty result returned when a player may not move.
        /// </summary>
        private readonly TeamSet.Position[] ENABLE_POSITION_EMPTY = new TeamSet.Position[0];

        public RecommendTeamEditPlayer[] PlayerList
        {
            get;
            private set;
        }

        public int TotalPower
        {
            get
            {
                return FielderPower + PitcherPower;
            }
        }

        public int FielderPower
        {
            get
            {
                // Keeps regular positions first, then fielder positions, and sums each card's
                // TotalPower.
                var regularList = Array.FindAll( PlayerList, i => i.Position.IsRegular() );
                var fielderList = Array.FindAll( regularList, i => i.Position.IsFielder() );

                int point = 0;
                foreach ( var fielder in fielderList )
                {
                    point += fielder.Own.TotalPower;
                }
                return point;
            }
        }

        public int PitcherPower
        {
            get
            {
                var regularList = Array.FindAll( PlayerList, i => i.Position.IsRegular() );
                var pitcherList = Array.FindAll( regularList, i => i.Position.IsPitcher() );

                int point = 0;
                foreach ( var fielder in pitcherList )
                {
                    point += fielder.Own.TotalPower;
                }
                return point;
            }
        }

        public int TeamCost
        {
            get
            {
                // Only regular positions count, so a bench card adds nothing to the cost.
                var regularList = Array.FindAll( PlayerList, i => i.Position.IsRegular() );

                int cost = 0;
                foreach ( var player in regularList )
                {
                    cost += player.Own.Cost;
                }
                return cost;
            }
        }

        public RecommendTeamEdit( RecommendTeamEditMode mode, CardList cardList )
        {
            var rawList = cardList.List;
            // The wrapper array mirrors cardList.List index for index.
            PlayerList = new RecommendTeamEditPlayer[ cardList.List.Length ];
            for ( int i = 0; i < PlayerList.Length; ++i )
            {
                PlayerList[i] = new RecommendTeamEditPlayer( rawList[i], mode );
            }
        }

        public bool IsValid( int maxTeamCost )
        {
            RecommendTeamEditPlayer[] regularList = Array.FindAll( PlayerList, i => i.IsRegular );

            // Checks run in this order: position and batting-order rules on regulars, then each
            // player's own rules for all players, regular or not, then cost against maxTeamCost;
            // the first failure returns false.
            if ( false == IsValidPosition( regularList ) 
                || false == IsValidBattingOrder( regularList ) )
            {
                return false;
            }

            foreach ( var player in PlayerList )
            {
                if ( false == player.IsValid() )
                {
                    return false;
                }
            }
            if ( TeamCost > maxTeamCost )
            {
                return false;
            }
            return true;
        }

        public bool IsValidPosition()
        {
            var regularList = Array.FindAll( PlayerList, i => i.IsRegular );
            return IsValidPosition( regularList );
        }

        private static bool IsValidPosition( RecommendTeamEditPlayer[] regularList )
        {
            // Every Position value except None must be held by exactly one regular, so a vacant
            // position and a doubled one both fail.
            foreach ( TeamSet.Position pos in Enum.GetValues( typeof( TeamSet.Position ) ) )
            {
                if ( pos == TeamSet.Position.None )
                {
                    continue;
                }

                var posList = Array.FindAll( regularList, i => i.Position == pos );
                if ( posList.Length != 1 )
                {
                    return false;
                }
            }

            // The underlying cards must also pass TeamSet.IsValidRegular.
            var publicPlayerList = regularList.Select( i => i.Own ).ToArray();
            if ( false == TeamSet.IsValidRegular( publicPlayerList ) )
            {
                return false;
            }

            return true;
        }

        public bool IsValidBattingOrder()
        {
            var regularList = Array.FindAll( PlayerList, i => i.IsRegular );
            return IsValidBattingOrder( regularList );
        }

        private static bool IsValidBattingOrder( RecommendTeamEditPlayer[] regularList )
        {
            // Orders 1 through 9 must each appear exactly once among regulars, e.g. two players at
            // order 3 fail, and so does nobody at 9.
            for ( int i = 0; i < 9; ++i )
            {
                var orderList = Array.FindAll( regularList, p => p.BattingOrder == ( 1 + i ) );
                if ( orderList.Length != 1 )
                {
                    return false;
                }
            }
            return true;
        }

        public void ApplyToCardList( CardList cardList )
        {
            // Each wrapper is handed to its card's ApplyRecommend first; the list's ApplyRecommend
            // runs only after all of them.
            foreach ( var player in PlayerList )
            {
                player.Apply();
            }
            cardList.ApplyRecommend();
        }

        public TeamSet.Position[] GetEnableChangePositions( RecommendTeamEditPlayer[] regularList, RecommendTeamEditPlayer player )
        {
            // If any other card in regularList (different Index) shares this card's PersonalID,
            // the player gets no positions to move to; null entries are skipped.
            var find = regularList.Any( i => 
                i != null 
                && i.Own.Index != player.Own.Index 
                && i.Own.PersonalID == player.Own.PersonalID );
            if ( find )
            {
                return ENABLE_POSITION_EMPTY;
            }

            return player.EnableChangePositions;
        }
    }

    public class RecommendTeamEditPlayer
    {
        /// <summary>
        /// Editable state, starting from the card's position and batting order.
        /// </summary>
        public TeamSet.Position Position;
        public int BattingOrder;
        public bool IsChecked;

        public OwnPlayerCard Own
        {
            get;
            private set;
        }

        public int Value
        {
            get;
            private set;
        }

        public TeamSet.Position[] EnableChangePositions
        {
            get;
            private set;
        }

        public bool IsRegular
        {
            get
            {
                return Position.IsRegular();
            }
        }

        public float DecreasePowerValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Value and EnableChangePositions are worked out once here from the card and mode, so
        /// later edits to Position do not change them.
        /// </summary>
        public RecommendTeamEditPlayer( OwnPlayerCard player, RecommendTeamEditMode mode )
        {
            Own = player;
            Position = player.Position;
            BattingOrder = player.BattingOrder;
            Value = GetValue( mode );
            EnableChangePositions = GetEnableChangePositions();
        }

        /// <summary>
        /// Weighted sum of abilities chosen by mode and card type; a mode not listed leaves 0. E.g.
        /// ForBatting for a fielder with BatSkill 10, BatPower 8, Run 6, Mental 4 gives 50 + 40 + 6
        /// + 12 = 108.
        /// </summary>
        private int GetValue( RecommendTeamEditMode mode )
        {
            int value = 0;
            switch ( mode )
            {
                case RecommendTeamEditMode.ForBatting:
                    if ( Own.IsTypeFielder )
                    {
                        value = Own.GetAbility( PlayerAbility.FielderBatSkill ) * 5
                                + Own.GetAbility( PlayerAbility.FielderBatPower ) * 5
                                + Own.GetAbility( PlayerAbility.FielderRun ) * 1
                                + Own.GetAbility( PlayerAbility.Mental ) * 3;
                    }
                    else
                    {
                        // Non-fielders in batting mode get an unweighted sum of six abilities.
                        value = Own.GetAbility( PlayerAbility.FielderBatSkill )
                                + Own.GetAbility( PlayerAbility.FielderBatPower )
                                + Own.GetAbility( PlayerAbility.FielderRun )
                                + Own.GetAbility( PlayerAbility.PitcherBall_Max )
                                + Own.GetAbility( PlayerAbility.PitcherControl )
                                + Own.GetAbility( PlayerAbility.Mental );
                    }
                    break;
                case RecommendTeamEditMode.ForPitcher:
                    if ( Own.IsTypeFielder )
                    {
                        // Fielders in pitcher mode score only on run, throw and defence, with
                        // throw and defence counting double.
                        value = Own.GetAbility( PlayerAbility.FielderRun ) * 1
                                + Own.GetAbility( PlayerAbility.FielderThrow ) * 2
                                + Own.GetAbility( PlayerAbility.FielderDefence ) * 2;
                    }
                    else
                    {
                        // Non-fielders in pitcher mode count each of the same six abilities twice.
                        value = Own.GetAbility( PlayerAbility.FielderBatSkill ) * 2
                                + Own.GetAbility( PlayerAbility.FielderBatPower ) * 2
                                + Own.GetAbility( PlayerAbility.FielderRun ) * 2
                                + Own.GetAbility( PlayerAbility.PitcherBall_Max ) * 2
                                + Own.GetAbility( PlayerAbility.PitcherControl ) * 2
                                + Own.GetAbility( PlayerAbility.Mental ) * 2;
                    }
                    break;
                case RecommendTeamEditMode.ForFunTeam:
                    if ( Own.IsTypeFielder )
                    {
                        value = Own.GetAbility( PlayerAbility.FielderBatSkill )
                                + Own.GetAbility( PlayerAbility.FielderBatPower )
                                + Own.GetAbility( PlayerAbility.FielderRun )
                                + Own.GetAbility( PlayerAbility.FielderThrow )
                                + Own.GetAbility( PlayerAbility.FielderDefence )
                                + Own.GetAbility( PlayerAbility.Mental );
                    }
                    else
                    {
                        value = Own.GetAbility( PlayerAbility.FielderBatSkill )
                                + Own.GetAbility( PlayerAbility.FielderBatPower )
                                + Own.GetAbility( PlayerAbility.FielderRun )
                                + Own.GetAbility( PlayerAbility.PitcherBall_Max )
                                + Own.GetAbility( PlayerAbility.PitcherControl )
                                + Own.GetAbility( PlayerAbility.Mental );
                    }
                    break;
                // ForPower uses the same formulas as ForFunTeam.
                case RecommendTeamEditMode.ForPower:
                    if ( Own.IsTypeFielder )
                    {
                        value = Own.GetAbility( PlayerAbility.FielderBatSkill )
                                + Own.GetAbility( PlayerAbility.FielderBatPower )
                                + Own.GetAbility( PlayerAbility.FielderRun )
                                + Own.GetAbility( PlayerAbility.FielderThrow )
                                + Own.GetAbility( PlayerAbility.FielderDefence )
                                + Own.GetAbility( PlayerAbility.Mental );
                    }
                    else
                    {
                        value = Own.GetAbility( PlayerAbility.FielderBatSkill )
                                + Own.GetAbility( PlayerAbility.FielderBatPower )
                                + Own.GetAbility( PlayerAbility.FielderRun )
                                + Own.GetAbility( PlayerAbility.PitcherBall_Max )
                                + Own.GetAbility( PlayerAbility.PitcherControl )
                                + Own.GetAbility( PlayerAbility.Mental );
                    }
                    break;
            }
            return value;
        }

        public bool CalcDecreasePowerValue( RecommendTeamEditPlayer player )
        {
            // Equal costs would divide by zero, so the method returns false and DecreasePowerValue
            // keeps its previous value.
            if ( Own.Cost - player.Own.Cost == 0 )
            {
                return false;
            }

            // Power difference per unit of cost difference, e.g. power 500 against 440 and cost 12
            // against 9 give 60 / 3 = 20.0.
            DecreasePowerValue = (float)( Own.TotalPower - player.Own.TotalPower ) / (float)( Own.Cost - player.Own.Cost );
            return true;
        }

        public void ResetDecreasePowerValue()
        {
            // Replaces any earlier ratio with the fixed value 10000.0.
            DecreasePowerValue = 10000.0F;
        }

        public bool IsValid()
        {
            // A card with no position must have no batting order and must not be position-locked.
            // A placed starting fielder needs a batting order, and a locked card must stay at its
            // card's own position.
            if ( Position.IsNone() )
            {
                if ( BattingOrder != 0 )
                {
                    return false;
                }
                if ( Own.IsPosLock )
                {
                    return false;
                }
            }
            else
            {
                if ( Position.IsStartingFielder() && BattingOrder == 0 )
                {
                    return false;
                }
                if ( Own.IsPosLock && Own.Position != Position )
                {
                    return false;
                }
            }
            return true;
        }

        public void Apply()
        {
            Own.ApplyRecommend( this );
        }

        private TeamSet.Position[] GetEnableChangePositions()
        {
            // Fielders take their positions from the card; pitchers are handled below by their
            // ProperPitcher value.
            if ( Own.IsTypeFielder )
            {
                return Own.GetEnableChangePositions();
            }

            var proper = (ProperPitcher)Own.Proper;
            // Starting types get only the five starting-pitcher slots.
            if ( proper == ProperPitcher.Starting_A || proper == ProperPitcher.Starting_B )
            {
                return new TeamSet.Position[]
                {
                    TeamSet.Position.StartingPitcher1,
                    TeamSet.Position.StartingPitcher2,
                    TeamSet.Position.StartingPitcher3,
                    TeamSet.Position.StartingPitcher4,
                    TeamSet.Position.StartingPitcher5
                };
            }

            // Other pitchers list their preferred slots first, then every relief, setup and closer
            // slot, and Distinct removes the repeats. E.g. Closer_A gives Closer, ReliefPitcher1
            // to 5 and SetupPitcher, seven positions, and any other value gives the same seven
            // positions.
            var list = new List<TeamSet.Position>();
            if ( proper == ProperPitcher.Relief_A || proper == ProperPitcher.Relief_B )
            {
                list.AddRange( new TeamSet.Position[]{
                    TeamSet.Position.ReliefPitcher1,
                    TeamSet.Position.ReliefPitcher2,
                    TeamSet.Position.ReliefPitcher3,
                    TeamSet.Position.ReliefPitcher4,
                    TeamSet.Position.ReliefPitcher5
                } );
            }
            else if ( proper == ProperPitcher.Setup_A || proper == ProperPitcher.Setup_B )
            {
                list.AddRange( new TeamSet.Position[]{
                    TeamSet.Position.SetupPitcher
                } );
            }
            else if ( proper == ProperPitcher.Closer_A || proper == ProperPitcher.Closer_B )
            {
                list.AddRange( new TeamSet.Position[]{
                    TeamSet.Position.Closer
                } );
            }

            list.AddRange( new TeamSet.Position[]{
                    TeamSet.Position.ReliefPitcher1,
                    TeamSet.Position.ReliefPitcher2,
                    TeamSet.Position.ReliefPitcher3,
                    TeamSet.Position.ReliefPitcher4,
                    TeamSet.Position.ReliefPitcher5,
                    TeamSet.Position.SetupPitcher,
                    TeamSet.Position.Closer
                } );

            return list.Distinct<TeamSet.Position>().ToArray();
        }
    }
}
