/*
 * Decides whether a first-time explanation screen should appear for a FirstDescriptType and, if
 * so, creates and initializes it. The extension methods map each enum value to one bit of the
 * user's read-flags word and to a template record whose id is the enum value plus one. CheckDisp
 * consults IsNeedDisp, builds the screen, and keeps it in the shared NowScreen field until the
 * screen fires its end event or its Init callback reports failure.
 */
using System;
using System.Linq;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
    public static class FirstDescriptHelper
    {
        /// <summary>
        /// Set by CheckDisp and reset to null by either the screen's DidEndEvent or a failed Init
        /// callback.
        /// </summary>
        public static SecretaryExplainSController NowScreen = null;
        private static Action cbp;

        /// <summary>
        /// 「初めてリセマラ」などの説明画面表示チェック
        /// </summary>
        public static bool CheckDisp(FirstDescriptType type, GameObject parentGO)
        {
            if (!type.IsNeedDisp()) return false;

            NowScreen = SecretaryExplainSController.Create(parentGO);

            NowScreen.DidEndEvent += () =>
            {
                NowScreen = null;
            };

            return NowScreen.Init(type, (bool bSuccess) =>
            {
                if (!bSuccess)
                {
                    NowScreen = null;
                }
            });
        }
    }

    public static class FirstDescriptTypeExtension
    {
        /// <summary>
        /// 関連テンプレートデータ取得
        /// </summary>
        public static Tm_secretary_explain_list_list GetTemplateData(this FirstDescriptType type)
        {
            // テンプレートデータ取得
            var Pd = YTSParams.GetSecretaryExplainData();
            if (Pd == null) return null;
            // Template ids are one-based: enum value 0 looks up secretary_explain_id 1, and value
            // 3 looks up 4.
            var id = (int)type + 1;

            var aTemplates = Pd.items.Where(i => i.secretary_explain_id == id);
            // When no item matches, an error is logged and null is returned, so callers must
            // handle null here as well as when the param data itself is missing.
            if (aTemplates.Count() <= 0)
            {
                UnityEngine.Debug.LogError("[FirstDescriptType] ERROR : no template : " + type);
                return null;
            }

            // When several templates share the id, only the first is used.
            return aTemplates.First();
        }

        /// <summary>
        /// 初めて説明フラグ取得
        /// </summary>
        public static ulong GetFlag(this FirstDescriptType type)
        {
            // Each enum value owns one bit: value 0 gives 1, and value 5 gives 32.
            return 1UL << (int)type;
        }

        /// <summary>
        /// 説明が必要か
        /// </summary>
        public static bool IsNeedDisp(this FirstDescriptType type)
        {
            var app = YTSApp.SharedInstance;

            // チュートリアル中は表示しない
            if (app.IsTutorial) return false;

            ulong flg = app.MyUser.Info.Dynamic.SecretaryDescriptionReadFlg;
            // A zero bit means the explanation has not been read yet. With flags 0b101 and type
            // value 1, 0b101 & 0b10 is 0, so the result is true.
            return ((flg & type.GetFlag()) == 0);
        }
    }
}
