/*
 * Gives the start edit screens name validation, random defaults and the player-creation request.
 * IsNgWord returns true for text that must be rejected; the random getters pick from the parameter
 * tables or fixed integer ranges; RequestCreatePlayer sends the chosen values through a
 * LoginControll on the given object.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO
{
    public static class StartEditHelper
    {
        /// <summary>
        /// Expects at least one character, since the first check indexes text[0]; each check
        /// returns true as soon as its rule is broken.
        /// </summary>
        public static bool IsNgWord(string text)
        {
            //全角半角スペース
            var last = text.Length - 1;
            if (text[0] == ' ' || text[0] == '\u3000' ||
                text[last] == ' ' || text[last] == '\u3000')
            {
                return true;
            }

            //全角半角スペース2つ以上
            var asciiSpaceMaybeHead = text.IndexOf("  ");
            // Only runs of the same kind of space match, e.g. "a  b" is rejected here while a
            // half-width space next to a full-width one passes this check.
            var multibyteSpaceMaybeHead = text.IndexOf("\u3000\u3000");
            if (asciiSpaceMaybeHead >= 0 || multibyteSpaceMaybeHead >= 0)
            {
                return true;
            }

            //入力可能文字（英数＋ひらがな＋カタカナ＋数字＋漢字）
            foreach (var t in text)
            {
                // Every character must fall in one of the listed classes or be the full-width
                // space or U+3005; one stray character rejects the whole text.
                if (!CharChecker.IsAsciiDigit(t)
                    && !CharChecker.IsAlphabet(t)
                    && !CharChecker.IsHiragana(t)
                    && !CharChecker.IsFullwidthKatakana(t)
                    && !CharChecker.IsKanji(t)
                    && !CharChecker.IsHalfSymbol(t)
                    && t != '\u3000' //全角空白
                    && t != '\u3005' //々
                    )
                {
                    return true;
                }
            }

            //なるべく勝手に入られたくない文字
            if (YTSParams.IsNgWordStartEdit(text))
            {
                return true;
            }

            return false;
        }

        public static string GetRandomTeamName()
        {
            var names = YTSParams.GetStartEditNameList();
            // Entries whose team name field is the string "0" are skipped; the integer Range
            // excludes its upper bound, so the index stays inside targetNames.
            var targetNames = Array.FindAll(names, i => i.recommendation_team_name != "0");
            var recNumber = UnityEngine.Random.Range(0, targetNames.Length);
            return targetNames[recNumber].recommendation_team_name;
        }

        public static string GetRandomOwnerName()
        {
            var names = YTSParams.GetStartEditNameList();
            var targetNames = Array.FindAll(names, i => i.recommendation_owner_name != "0");
            var recNumber = UnityEngine.Random.Range(0, targetNames.Length);
            return targetNames[recNumber].recommendation_owner_name;
        }

        public static int GetRandomHomeTown()
        {
            // The integer Range excludes the maximum, so this yields 0 to 46.
            return UnityEngine.Random.Range(0, 47);
        }

        public static int GetRandomFanTeam()
        {
            // Yields 0 to 11 for the same reason.
            return UnityEngine.Random.Range(0, 12);
        }

        public static void RequestCreatePlayer(GameObject parent, StartEditData data, Action<bool> didLoad)
        {
            var param = NetCommand.REQ_API_CREATE_PLAYER.ToRequest() as Net.ReqApiCreatePlayer;
            param.home_ground_id = data.HometownId;
            // Names are URL-escaped before being put in the request.
            param.team_name      = WWW.EscapeURL(data.TeamName);
            param.owner_name     = WWW.EscapeURL(data.OwnerName);
            param.fun_team_id    = data.FanTeamId;

            // Reuses a LoginControll already on parent, adding one only when none is there.
            var login = parent.GetComponent<LoginControll>();
            if (login == null)
            {
                login = parent.AddComponent<LoginControll>();
            }

            login.StartCreatePlayerAndLogin(param, (bError) =>
            {
                // The error flag is inverted, so didLoad receives true on success.
                didLoad(!bError);
            });
        }
    }
}
