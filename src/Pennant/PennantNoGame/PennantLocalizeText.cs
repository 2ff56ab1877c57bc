/*
 * Maps pennant values to display text. It either builds a Localization key from a fixed prefix
 * plus a number, or fills a localized format string with numbers. Several helpers treat zero or
 * out-of-range input specially and return an empty string or the localized NONE text without
 * looking up a key. Other helpers append any number straight into the key. The class holds no
 * state, so the helpers can be called in any order.
 */
using PELDETRO;
using UnityEngine;

public static class PennantLocalizeText
{
    public static string GetOfficialGameName(int officialGame)
    {
        var result = string.Empty;
        // Zero or negative IDs return an empty string without a lookup.
        if (officialGame > 0)
        {
            //公式戦名  異文字
            result = Localization.instance["OFFICIAL_GAME_"+officialGame];
        }

        return result;
    }


    public static string GetShortOfficialGameName(int officialGame)
    {
        var result = string.Empty;

        // As with the full name, zero or below gives an empty string; only the key prefix differs.
        if (officialGame > 0)
            result = Localization.instance[ "PENNANT_SHORT_OFFICIA_GAME_" + officialGame];

        return result;
    }
    
    public static string GetResultStr()
    {
        return Localization.instance["GAME_RESULT"];
    }

    public static string GetPennantClassName(int pennantClass)
    {
        // There is no range check here: any number, including 0 or negatives, is appended to the
        // key.
        return Localization.instance["PENNANT_CLASS_" + pennantClass];
    }

    public static string GetPennantClassShortName(int pennantClass)
    {
        return Localization.instance["PENNANT_CLASS_SHORT_" + pennantClass];
    }


    public static string GetIndividualModeName(int idx)
    {
        return Localization.instance["INDIVIDUAL_MODE_" + idx];
    }

    public static string GetIndividualTitleName(int idx)
    {
        return Localization.instance["INDIVIDUAL_TITLE_" + idx];
    }

    public static string GetMVPName(int idx)
    {
        var result = "";
        result = Localization.instance["MVP_NAME_" + idx];
        return result;
    }


    public static string GetLeagueName(int league)
    {
        var result = "";
        {
            result = Localization.instance["LEAGUE_NAME_" + league];
        }

        return result;
    }

    public static string GetDayString(int day)
    {
        return string.Format(Localization.instance["DAY_STR"], day);
    }

    public static string GetWinningStreakString(int winNum)
    {
        // A streak of one or less shows nothing, and larger counts show the bare number, e.g. 3
        // gives "3".
        if (winNum <= 1)
        {
            return string.Empty;
        }
        else
        {
            return winNum.ToString();
        }
    }

    public static string GetRankingString()
    {
        return Localization.instance["RANKING"];
    }

    public static string GetRoundNumString(int gameNum)
    {
        return string.Format(Localization.instance["GAME_ROUND"], gameNum);
    }

    public static string GetGameNumString(int gameNum)
    {
        return string.Format(Localization.instance["GAME_NUM"], gameNum);
    }

    public static string GetSeasonNumString(int seasonNum)
    {
        // Season numbers below 1 show the NONE text, e.g. the 0 carried by a season the player did
        // not enter.
        if (seasonNum < 1)
        {
            return GetNoneStr();
        }

        return string.Format(Localization.instance["SEASON_NUM"], seasonNum);
    }


    public static string GetStadiumName(int idx)
    {
        return Localization.instance["STADIUM_NAME_" + idx];
    }

    public static string GetLeagueShortName(int idx)
    {
        return Localization.instance["LEAGUE_SHORT_NAME_" + idx];
    }

    public static string GetVODSymbolString(int idx)
    {
        return Localization.instance["VOD_SYMBOL_" + idx];
    }

    public static string GetRankString(int rank)
    {
        // Ranks below 1 show the NONE text rather than a number.
        if (rank < 1)
        {
            return GetNoneStr();
        }

        return string.Format(Localization.instance["TEAM_RANK_NUM"], rank);
    }

    public static string GetInningNumStr(int inning, int attackSide)
    {
        // Appends the attacking-side text, keyed by attackSide, directly after the inning text
        // with no separator.
        return GetInningNumStr(inning) + Localization.instance["ATTACK_SIDE_" + attackSide];
    }

    public static string GetInningNumStr(int inning)
    {
        return string.Format(Localization.instance["INNING_NUM"], inning);
    }

    public static string GetHomerunNameStr(int score)
    {
        // Keys are zero-based while score starts at one, so a score of 1 reads HOMERUN_NAME_0 and
        // a score of 4 reads HOMERUN_NAME_3.
        return Localization.instance["HOMERUN_NAME_" + (score-1)];
    }

    public static string GetHomerunNumStr(int homerunNum)
    {
        return string.Format(Localization.instance["HOMERUN_COUNT"], homerunNum);
    }

    public static string GetOpenGameStr()
    {
        return Localization.instance["OPEN_GAME_TITLE"];
    }



    public static string GetDefensePosShortName(int defPos)
    {
        var result = string.Empty;
        // Positions of zero or below give an empty string.
        if (defPos > 0)
            result = Localization.instance["DEF_POS_SHORT_NAME_" + defPos];

        return result;
    }

    public static string GetExchangeTypeName(int exType)
    {
        // Only exchange types 1 and 2 have text; every other value returns an empty string.
        if (exType <= 0 || exType >= 3)
        {
            return string.Empty;
        }

        return Localization.instance["EXCHANGE_TYPE_" + exType];
    }

    public static string GetNoneStr()
    {
        return Localization.instance["NONE"];
    }

    public static string GetGameStartTimeStr(int pennantClass, int sectionNum)
    {
        string key;
        // Class 1 selects the rookie key set and class 2 the normal set; any other value,
        // including 0 or negatives, falls to the premium set, e.g. class 3 with section 2 gives
        // PREMIUM_PENNANT_2.
        if (pennantClass == 1)
        {
            key = "ROOKIE_PENNANT_" + sectionNum;
        }
        else if (pennantClass == 2)
        {
            key = "NORMAL_PENNANT_" + sectionNum;
        }
        else
        {
            key = "PREMIUM_PENNANT_" + sectionNum;
        }

        return Localization.instance[key];
    }
    public static string GetGameRecordStr(int win, int lose, int draw)
    {
        // Wins, losses and draws fill format arguments 0, 1 and 2, in that order.
        return string.Format(Localization.instance["GAME_RECORD"], win, lose, draw);
    }


    public static string GetOnlyMVPStrInterleague()
    {
        return Localization.instance["INTERLEAGUE_ONLY_MVP"];

    }

    public static string GetOnlyMVPStrClimax()
    {
        return Localization.instance["CLIMAX_ONLY_MVP"];
    }

    public static string GetOnlyMVPStrChampion()
    {
        return Localization.instance["CHAMPION_ONLY_MVP"];
    }

    public static string GetClimaxPendingStr()
    { 
        return Localization.instance["CLIMAX_PENDING"];
    }

    public static string GetChampionPendingStr()
    {
        return Localization.instance["CHAMPION_PENDING"];
    }

    public static string GetPennantPendingStr()
    {
        return Localization.instance["PENNANT_PENDING"];
    }

    public static string GetInterleaguePendingStr()
    { 
        return Localization.instance["INTERLEAGUE_PENDING"];
    }

    public static string GetDescriptionInterleagueStr()
    {
        return Localization.instance[ "NOTHING_INTERLEAGUE_IN_ROOKIE"];
    }

    public static string GetDescriptionClimaxStr()
    { 
        return Localization.instance[ "NOTHING_CLIMAX_IN_ROOKIE"];
    }

    public static string GetDescriptionChampionStr()
    {
        return Localization.instance[ "NOTHING_CHAMPION_IN_ROOKIE"];
    }

    public static string GetPennantUpdateStr()
    {
        return Localization.instance["PENNANT_UPDATE"];
    }
}
