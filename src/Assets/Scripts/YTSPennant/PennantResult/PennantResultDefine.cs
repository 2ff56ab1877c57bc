using UnityEngine;

namespace PELDETRO.PennantResult
{
	/// <summary>過去成績画面用文言定義</summary>
    public static class PennantResultDefine
    {
        // term_type
        /// <summary>通常リーグ戦</summary>
        public const int    NORMAL_IN_REGULAR_SEASON = 0;
        /// <summary>リーグ戦交流戦</summary>
        public const int    INTERLEAGUE_IN_REGULAR_SEASON = 1;

    } // PennantResultDefine
}
