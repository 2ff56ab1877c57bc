/*
 * Switches an NGUI sprite between a premier image and a normal image by rewriting the sprite name,
 * driven by one static flag shared by all instances.
 */
using System;
using UnityEngine;
using PELDETRO.Pennant;

namespace PELDETRO.PennantResult
{
    /// <summary>
    /// ペナント結果画面 スプライト名スイッチャー
    /// 2種類の画像を設定して、プレミア情報をもとに自動で切替
    /// </summary>
    public class PennantResultSpriteSwitcher : MonoBehaviour
    {
        private UISprite sprite;

        private const string SUFFIX_PREMIER = "_Premier";
        private const string SUFFIX_NORMAL = "_Nomal";
        /// <summary>
        /// Captured once in Awake, so every switch starts from the original name rather than an
        /// already rewritten one.
        /// </summary>
        private string defaultSpriteName = string.Empty;

        /// <summary>
        /// Because it is static, one assignment affects every instance, but each instance applies
        /// it only on Awake and OnEnable.
        /// </summary>
        public static bool IsPremiere { private get; set; }

        private void Awake()
        {
            // Tries the three sprite component types in order and keeps the first one found.
            sprite = gameObject.GetComponent<UISprite>();
            if (sprite == null)
            {
                sprite = gameObject.GetComponent<UISlicedSprite>();
                if (sprite == null)
                {
                    sprite = gameObject.GetComponent<UITiledSprite>();
                }
            }

            if (sprite != null)
            {
                defaultSpriteName = sprite.spriteName;
            }

            ChangeSprite();
        }

        private void OnEnable()
        {
            ChangeSprite();
        }

        public void ChangeSprite()
        {
            if (sprite == null)
            {
                return;
            }

            var str = defaultSpriteName;
            // Keeps the text before the first underscore and appends the suffix, e.g. Frame_Nomal
            // becomes Frame_Premier and A_B_Nomal becomes A_Premier; a name with no underscore is
            // left unchanged.
            var idx = str.IndexOf('_');
            if (idx < 0)
            {
                return;
            }

            str = str.Substring(0, idx);
            var suffix = string.Empty;

            if (IsPremiere)
            {
                suffix = SUFFIX_PREMIER;
            }
            else
            {
                suffix = SUFFIX_NORMAL;
            }

            str += suffix;
            sprite.spriteName = str;
        }
    }
}
