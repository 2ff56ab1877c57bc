/*
 * Turns a PennantEventCommentType into two things: the localization key of the secretary's comment
 * text, and the SecretaryLookType expression shown with it. The pennant views call both methods on
 * the same comment type and pass the results together to View_PennantEventSecretary.InitDisp.
 */
using UnityEngine;

public static class PennantEventSecretaryExtension
{
   public static string ToLocalizeKey( this PennantEventCommentType commentType )
    {
        // The key is built from the enum's integer value, not its name. For example, a member
        // whose value is 7 gives "PENNANT_SECRETARY_COMMENT_7". Renumbering enum members therefore
        // changes which localized text each one shows.
        return string.Format( "PENNANT_SECRETARY_COMMENT_{0}", (int)commentType );
    }

    public static PELDETRO.SecretaryLookType ToSecretaryLookType( this PennantEventCommentType commentType )
    {
        // Case labels are stacked, so every comment type in a group shares one expression.
        switch( commentType )
        {
        case PennantEventCommentType.BundleUnconfirmedResult:
        case PennantEventCommentType.ViewsCollectively:
        case PennantEventCommentType.ResultPennant_0:
        case PennantEventCommentType.LeagueLevelUpReturner:
        case PennantEventCommentType.LeagueLevelUnchanged:
        case PennantEventCommentType.ResultClimaxFinal_3:
            return PELDETRO.SecretaryLookType.Normal;

        case PennantEventCommentType.OpenPennant:
        case PennantEventCommentType.OpenInterleague:
        case PennantEventCommentType.OpenClimaxFinal_1:
        case PennantEventCommentType.OpenChampion_1:
        case PennantEventCommentType.DailyMVPAward:
        case PennantEventCommentType.ResultPennant_2:
        case PennantEventCommentType.ResultClimax1st_1:
        case PennantEventCommentType.ResultClimax1st_3:
        case PennantEventCommentType.AwardWinningPennant:
        case PennantEventCommentType.AwardWinningInterleague:
        case PennantEventCommentType.AwardWinningClimax:
        case PennantEventCommentType.AwardWinningChampion:
        case PennantEventCommentType.Reward:
        case PennantEventCommentType.LeagueLevelUp:
        case PennantEventCommentType.NextEntryPremier:
            return PELDETRO.SecretaryLookType.Pleasure;

        case PennantEventCommentType.OpenClimax1st_0:
        case PennantEventCommentType.OpenClimaxFinal_0:
        case PennantEventCommentType.OpenChampion_0:
        case PennantEventCommentType.DailyMVPNotAward:
        case PennantEventCommentType.ResultPennantRookie_0:
        case PennantEventCommentType.ResultInterleague_0:
        case PennantEventCommentType.ResultClimax1st_0:
        case PennantEventCommentType.ResultClimax1st_2:
        case PennantEventCommentType.ResultClimaxFinal_0:
        case PennantEventCommentType.ResultClimaxFinal_1:
        case PennantEventCommentType.ResultChampion_0:
        case PennantEventCommentType.NotAwardPennant:
        case PennantEventCommentType.NotAwardInterleague:
        case PennantEventCommentType.NotAwardClimax:
        case PennantEventCommentType.NotAwardChampion:
        case PennantEventCommentType.NoReward:
        case PennantEventCommentType.LeagueLevelDown:
            return PELDETRO.SecretaryLookType.Disapponted;

        // Only these three comment types use the Choice look. They include the rookie
        // league-level-up comment used by View_PennantLeagueLvUp.
        case PennantEventCommentType.OpenClimax1st_1:
        case PennantEventCommentType.ResultPennant_1:
        case PennantEventCommentType.LeagueLevelUpNewbie:
            return PELDETRO.SecretaryLookType.Choice;

        case PennantEventCommentType.OpenClimax1st_2:
        case PennantEventCommentType.ResultPennantRookie_1:
        case PennantEventCommentType.ResultInterleague_1:
        case PennantEventCommentType.ResultClimaxFinal_2:
        case PennantEventCommentType.ResultChampion_2:
        case PennantEventCommentType.NextEntryRookie:
        case PennantEventCommentType.NextEntryNormal:
            return PELDETRO.SecretaryLookType.Smile;

        // Please is used by this single comment type alone.
        case PennantEventCommentType.ResultChampion_1:
            return PELDETRO.SecretaryLookType.Please;
        }

        // Any comment type not listed above falls back to the same Disapponted look as the
        // explicit group.
        return PELDETRO.SecretaryLookType.Disapponted;
    }

}
