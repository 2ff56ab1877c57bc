namespace PELDETRO
{
	public static class CharChecker
	{
		// 全角ひらがな '\u3041'-'\u309F' + 長音（ー） + '\u30A0'
		public static bool IsHiragana(char c)
		{
			// U+30FC and U+30A0 also lie in the katakana range, so they pass both checks.
			return ('\u3041' <= c && c <= '\u309F') || (c == '\u30FC') || (c == '\u30A0');
		}
		
		// 全角カタカナ '\u30A0'-'\u30FF'
		public static bool IsFullwidthKatakana(char c)
		{
			// The ranges also take U+31F0–U+31FF and U+3099–U+309C, the latter overlapping
			// IsHiragana.
			return ('\u30A0' <= c && c <= '\u30FF') || ('\u31F0' <= c && c <= '\u31FF') || ('\u3099' <= c && c <= '\u309C');
		}
			
		// 半角カタカナ '\uFF65'-'\uFF9F'
		public static bool IsHalfwidthKatakana(char c)
		{ 
			return ('\uFF65' <= c && c <= '\uFF9F');
		}
			
		// 漢字 '\u4E00'-'\u9FCF', '\uF900'-'\uFAFF', '\u3400'-'\u4DBF'  
		public static bool IsKanji(char c)
		{
			return ('\u4E00' <= c && c <= '\u9FCF') || ('\uF900' <= c && c <= '\uFAFF') || ('\u3400' <= c && c <= '\u4DBF');
		}
		
		// 数字 '\u0030'-'\u0039', '\uFF10'-'\uFF19'
		public static bool IsAsciiDigit(char c)
		{
			// Full-width digits U+FF10–U+FF19 also return true.
			return ('0' <= c && c <= '9') || ('\uFF10' <= c && c <= '\uFF19');
		}
		
		// 英字アルファベット '\u0041'-'\u005A', '\uFF21'-'\uFF3A', '\u0061'-'\u007A', '\uFF41'-'\uFF5A'
		public static bool IsAlphabet(char c)
		{
			return ('A' <= c && c <= 'Z') || ('\uFF21' <= c && c <= '\uFF3A') || ('a' <= c && c <= 'z') || ('\uFF41' <= c && c <= '\uFF5A');
		}
		
		// 半角記号 '\u0020'-'\u002F', '\u003A'-'\u0040', '\u005B'-'\u0060', '\u007B'-'\u007F'
		public static bool IsHalfSymbol(char c)
		{
			// The last range includes U+007F.
			return (' ' <= c && c <= '/') || (':' <= c && c <= '@') || ('[' <= c && c <= '`') || ('{' <= c && c <= '\u007F');
		}
	}
}
