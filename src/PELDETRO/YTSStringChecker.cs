/*
 * Sends user-entered text to the server for checking and recognises the game's stock phrases. The
 * request reports its result through the didLoad callback, passing a success flag and the server's
 * checked text. IsFixedPhrase compares text with the current localised value of each stock phrase
 * key.
 */
using System;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
    public static class YTSStringChecker
    {
        static string[] FixedPhraseLocalizeKeys = new string[] 
        {
            "MESSAGE_DEFAULT_FRIEND",
            "MESSAGE_DEFAULT_NON_FRIEND",
            "RAID_DEFAULT_THANKS_INDIV",
            "RAID_DEFAULT_THANKS_ALL",
            "RAID_DEFAULT_THANKS_FAILED",
            "SECRETSCOUT_DEFAULT_THANKS",
        };
        
        /// <summary>
        /// サーバに文字列チェックリクエスト
        /// </summary>
        public static void RequestCheckInputText( string text, Action<bool, string> didLoad)
        {
            // Builds the check request from its command and casts it to the concrete request type
            // so that the input field can be set.
            var req = NetCommand.REQ_API_USER_INPUT_CHECK_TEXT.ToRequest()
                as ReqApiUserInputCheckText;
        
            // 入力チェック
            req.input_text = WWW.EscapeURL(text);
        
            req.ConnectToServer((NetResponse res) =>
            {
                // On a network or server error the caller gets false and an empty string.
                if (res.IsError)
                {
                    didLoad(false, string.Empty);
                    return;
                }
            
                // Picks the check-text result from the response's result objects by its server
                // class code.
                var obj = res.ResultObjects.Find(i => i.Key ==
                    ServerClassCode.RocUserInputCheckText).Value;
                
                var roc = obj as RocUserInputCheckText;
            
                // もし文字列に引っ掛かったらエラー状態になる
                didLoad(!res.IsError,roc.AfterCheckText);
            });
        }
        
        /// <summary>
        /// 指定された文字が固定文字列に含まれているか
        /// </summary>
        public static bool IsFixedPhrase(string text)
        {
            // Keys are resolved through Localization at call time, so a match depends on the
            // active language.
            foreach(string key in FixedPhraseLocalizeKeys)
            {
                Debug.Log("CHeck" + Localization.instance[key]);
                // The match is exact and case-sensitive; a phrase with extra whitespace does not
                // count.
                if(text == Localization.instance[key])
                {
                    return true;
                }
            }
            
            return false;
        }
    }
}
