/*
 * Wraps one player template row from YTSParams and exposes its master-data attributes, most of
 * them read from the row on each access. The constructor resolves the template and its name record
 * once, building FullName, the team and the main position, while rarity, image type and season
 * names are derived on demand. Rarity combines the raw rarity with SeasonVer, and the image type
 * is parsed from underscore-separated segments of ImgID. Card_Ext adds extension methods that turn
 * rarities, positions, batting sides, throw hands and ball types into localization keys or sprite
 * names, plus pitcher-slot helpers and a rarity sort index.
 */
using System.Text;
using PELDETRO.Net;
using UnityEngine;

namespace PELDETRO
{
	/// <summary>
	/// 選手マスターデータを抽象化した概念クラス。
	/// <para>一般的な項目(選手個人に紐づく属性)を取り出す場合に使う。</para>
	/// </summary>
	public class PlayerCard
	{
		/// <summary>
		/// Public fields set by the constructor; FullName is built from them once and does not
		/// follow later changes to them.
		/// </summary>
		public string Myoji = string.Empty;
		public string Name = string.Empty;
		/// <summary>
		/// Template row for ID, read by most properties below.
		/// </summary>
		protected Tm_players_list m_param;


		public PlayerCard(ulong id)
		{
			ID = id;
			m_param = YTSParams.GetPlayerData(ID);
			// The name lookup uses players_template_id from the fetched row.
			var namedata = YTSParams.GetPlayerName(m_param.players_template_id);
			Myoji = namedata.first_name;
			Name = namedata.second_name;
			FuriganaName = namedata.furigana;
			// Every backslash is removed, so A\B becomes AB.
			AlphabetName = namedata.alphabet_name.Replace("\\", string.Empty);
			var sb = new StringBuilder(Myoji);

			// The full-width space is added only when a given name exists, so a player with only a
			// family name gets no trailing space.
			if (string.IsNullOrEmpty(Name) == false)
			{
				sb.Append("　");
				sb.Append(Name);
			}

			FullName = sb.ToString();
			OfficialTeam = (TeamID)m_param.pb_team_id;
			MainPosition = (CardMainPosition)m_param.main_position;
		}

		/// <summary>
		/// players_templateの識別子
		/// </summary>
		public ulong ID { get; private set; }

		/// <summary>
		/// サムネイルID
		/// </summary>
		public string ImgID { get { return m_param.img_id; } }

		/// <summary>
		/// 個人識別番号
		/// </summary>
		public int PersonalID { get { return m_param.personal_id; } }

		/// <summary>
		/// 年度
		/// </summary>
		public int CardYear { get { return m_param.players_year; } }

		public int SeasonID { get { return m_param.season_id; } }

		/// <summary>
		/// シーズンバージョン
		/// </summary>
		public int SeasonVer { get { return m_param.season_ver; } }

		/// <summary>
		/// 引退選手か否か
		/// </summary>
		public bool IsRetire { get { return m_param.is_retire > 0; } }

		/// <summary>
		/// 入手不可か否か
		/// </summary>
		public bool IsImpossible { get { return m_param.is_impossible != 0; } }

		/// <summary>
		/// 適性
		/// </summary>
		public int Proper { get { return m_param.proper; } }

		/// <summary>
		/// 姓と名を全角スペースで連結したフルネーム
		/// </summary>
		public string FullName { get; private set; }

		/// <summary>
		/// アルファベット名
		/// </summary>
		public string AlphabetName { get; private set; }

		/// <summary>
		/// ふりがな名
		/// </summary>
		public string FuriganaName { get; private set; }

		/// <summary>
		/// ホームタウン
		/// </summary>
		public int HomeTownID { get { return m_param.hometown; } }

		/// <summary>
		/// 誕生年
		/// </summary>
		public int BirthYear { get { return m_param.birth_year; } }

		/// <summary>
		/// 誕生月
		/// </summary>
		public int BirthMonth { get { return m_param.birth_month; } }

		/// <summary>
		/// 生のレアリティ
		/// </summary>
		public CardRarityRaw RarityRaw { get { return (CardRarityRaw)m_param.rarity; } }

		/// <summary>
		/// 所属球団
		/// </summary>
		public TeamID OfficialTeam  { get; private set; }

		/// <summary>
		/// 背番号
		/// </summary>
		public string PlayerNumber { get { return m_param.players_number; } }

		/// <summary>
		/// 覚醒前カード最大レベル
		/// </summary>
		public virtual int LevelMax { get { return m_param.lv_max; } }

		/// <summary>
		/// 覚醒後カード最大レベル
		/// </summary>
		public int LevelMaxEvo { get { return m_param.lv_max_evolution; } }

		/// <summary>
		/// コスト
		/// </summary>
		public int Cost { get { return m_param.cost; } }

		/// <summary>
		/// CardMainPositionとしての守備位置
		/// </summary>
		public CardMainPosition MainPosition { get; private set; }

		/// <summary>
		/// 野手ならば真。CardMainPosition.Pitcher以外は真になる。
		/// </summary>
		public bool IsTypeFielder { get { return MainPosition.IsFielder(); } }

		/// <summary>
		/// 投手ならば真。
		/// </summary>
		public bool IsTypePitcher { get { return MainPosition.IsPitcher(); } }

		/// <summary>
		/// 打席位置
		/// </summary>
		public BattingSide BattingSide  { get { return (BattingSide)(m_param.batter_box); } }

		/// <summary>
		/// 投球腕
		/// </summary>
		public ThrowHand ThrowHand { get { return (ThrowHand)m_param.throw_hand; } }


		/// <summary>
		/// 成長タイプ
		/// </summary>
		public int Growth { get { return m_param.growthth; } }

		/// <summary>
		/// 覚醒後の最大レアリティ
		/// </summary>
		public EvolutionCardRarity EvolutionMaxRarity { get { return (EvolutionCardRarity)m_param.max_rarity; } }

		/// <summary>
		/// 覚醒後カードのID
		/// </summary>
		public ulong AfterEvolutionID { get { return m_param.evolution_players_template_id; } }

		/// <summary>
		/// These checks go through Rarity, so they depend on SeasonVer as well as the raw rarity.
		/// </summary>
		public bool IsUSNormal { get { return Rarity == CardRarity.UltraStar; } }
		public bool IsUSPlus { get { return Rarity == CardRarity.UltraStarAnim; } }
		public bool IsUSSign { get { return Rarity == CardRarity.UltraStarSign; } }
		public bool IsUSGrowth { get { return Rarity == CardRarity.UltraStarGrowth; } }
		public bool IsLegendNormal { get { return Rarity == CardRarity.Legend; } }
		public bool IsSLegend { get { return Rarity == CardRarity.SLegend; } }
		/// <summary>
		/// Both image-type checks parse ImgID again on every call through ImgIDType.
		/// </summary>
		public bool IsImgIDTypeUSAnim { get { return ImgIDType == CardImgIDType.US_Anim_2014 || ImgIDType == CardImgIDType.US_Anim_2015; } }
		public bool IsImgIDTypeUSSign { get { return ImgIDType == CardImgIDType.US_Sign_2014 || ImgIDType == CardImgIDType.US_Sign_2015; } }
		public CardImgIDType ImgIDType
		{
			get
			{
				// Any exception while splitting or indexing, such as an ImgID with too few
				// segments or a null one, yields NotImplemented.
				try
				{
					var splitted = ImgID.Split('_');

					if (splitted[0] == "NowPrinting")
					{
						return GetCardIDTypeOfNowPrinting(splitted);
					}
					else
					{
						return GetCardIDTypeOfNormal(splitted);
					}
				}
				catch
				{
					return CardImgIDType.NotImplemented;
				}
			}
		}
		private CardImgIDType GetCardIDTypeOfNormal(string[] list)
		{
			// Segment 1 is the year, segment 2 must be 5 and segment 4 picks the art kind; segment
			// 3 is not examined. Example: X_2015_5_1_7 gives US_Sign_2015.
			if (list[1] == "2014") 
			{
				if (list[2] == "5" && list[4] == "2")
				{
					return CardImgIDType.US_Anim_2014;
				}
				else if (list[2] == "5" && list[4] == "3")
				{
					return CardImgIDType.US_Sign_2014;
				}
				else
				{
					return CardImgIDType.NotImplemented;
				}
			}
			else if (list[1] == "2015") 
			{
				if (list[2] == "5" && list[4] == "2")
				{ // アニメ通常絵柄
					return CardImgIDType.US_Anim_2015;
				}
				else if (list[2] == "5" && (list[4] == "3" || list[4] == "7"))
				{ // サイン通常絵柄
					return CardImgIDType.US_Sign_2015;
				}
				else
				{
					return CardImgIDType.NotImplemented;
				}
			}
			else
			{
				return CardImgIDType.NotImplemented;
			}
		}
		private CardImgIDType GetCardIDTypeOfNowPrinting(string[] list)
		{
			// NowPrinting IDs are classified only for raw UltraStar cards; other rarities, and
			// years other than 2014 and 2015, give NotImplemented.
			if (RarityRaw == CardRarityRaw.UltraStar)
			{
				if (list[1] == "2014")
				{
					return CardImgIDType.US_NowPrinting_2014;
				}
				else if (list[1] == "2015")
				{
					// For 2015 the third segment separates the anime variant; for 2014 it is
					// ignored.
					if (list[2] == "USAnime")
					{
						return CardImgIDType.US_Anim_NowPrinting_2015;
					}
					else
					{
						return CardImgIDType.US_NowPrinting_2015;
					}
				}
			}

			return CardImgIDType.NotImplemented;
		}

		public string GetSeasonName()
		{
			// Prefixes the card year, so year 2015 with season name S gives "2015 S".
			return m_param.players_year + " " + YTSParams.GetPlayerSeasonName(m_param.season_id).season_name;
		}
		
		public string GetSeasonNameKana()
		{
			return m_param.players_year + " " + YTSParams.GetPlayerSeasonName(m_param.season_id).season_katakana;
		}

		public string GetDateOfBitrhStr()
		{
			// Retired players and a zero birth year both show the placeholder; otherwise month and
			// day are zero-padded, so 1990, 4, 7 gives 1990/04/07.
			if (IsRetire || m_param.birth_year == 0)
			{
				return "-/-/-";
			}
			
			return m_param.birth_year + "/" + m_param.birth_month.ToString("D2") + "/" + m_param.birth_day.ToString("D2");
		}
		
		public string GetHometownName()
		{
			if (IsRetire)
			{
				return "-";
			}
			
			// Retired players show "-" without a hometown lookup.
			return YTSParams.GetHometownName(m_param.hometown).hometown_name;
		}

		public int GetBallSpeed()
		{
			return m_param.ball_speed;
		}

		public Tm_players_record_list GetRecord()
		{
			return YTSParams.GetPlayerRecord(m_param.record_id);
		}

		public string GetThrowHandAndBattingSideStr()
		{
			// PLAYER_SIDE_3 is a format string whose first slot receives the localized throw hand
			// and the second the batting side.
			return string.Format(Localization.instance["PLAYER_SIDE_3"], Card_Ext.ToDispStr(this.ThrowHand), Card_Ext.ToDispStr(this.BattingSide));
		}
		
		public void SetFullNameScaleToLabel(UILabel label, float width)
		{
			string name = FullName;
			// Two units of margin are removed before fitting.
			width -= 2;
			Vector3 scale = label.transform.localScale;

			// Lowers the horizontal scale one unit at a time until printed width times scale fits;
			// y and z are untouched. Example: printed width 30 at scale 10 is 300; for width 252,
			// reduced to 250, the loop stops at scale 8, giving 240.
			while (label.font.CalculatePrintedSize(name, label.supportEncoding, label.symbolStyle).x * scale.x > width)
			{
				scale.x--;
			}
			label.transform.localScale = scale;
			label.text = name;
		}

		/// <summary>
		/// レアリティを返す実装。
		/// </summary>
		public CardRarity Rarity 
		{ 
			get
			{
				// Raw rarities other than UltraStar and Legend map one to one; an unlisted raw
				// value falls back to Normal.
				switch (RarityRaw)
				{
					case CardRarityRaw.Normal:
						return CardRarity.Normal;
					case CardRarityRaw.Regular:
						return CardRarity.Regular;
					case CardRarityRaw.Great:
						return CardRarity.Great;
					case CardRarityRaw.Star:
						return CardRarity.Star;
					case CardRarityRaw.SuperStar:
						return CardRarity.SuperStar;
					case CardRarityRaw.UltraStar:
						// For UltraStar, SeasonVer picks the variant: 2 anime, 3 sign, 5 or 6
						// event, 7 growth, and any other value plain UltraStar.
						switch (SeasonVer)
						{
							case 2:
								return CardRarity.UltraStarAnim;
							case 3:
								return CardRarity.UltraStarSign;
							case 5:
							case 6:
								return CardRarity.UltraStarEvent;
							case 7:
								return CardRarity.UltraStarGrowth;
							default:
								return CardRarity.UltraStar;
						}
					case CardRarityRaw.Legend:
						// Legend becomes SLegend only when SeasonVer is 9.
						if (SeasonVer == 9)
						{
							return CardRarity.SLegend;
						}
						return CardRarity.Legend;
					default:
						return CardRarity.Normal;
				}
			}
		}

		/// <summary>
		/// 指定インデックスの変化球種を返す
		/// </summary>
		public BreakingBall GetBreakingBallType(int index)
		{
			// Ball types come from the odd columns value_03 to value_21, so index 0 to 9 selects
			// one of ten; any other index throws.
			var methods = new []{m_param.value_03, m_param.value_05, m_param.value_07, m_param.value_09, m_param.value_11, m_param.value_13, m_param.value_15, m_param.value_17, m_param.value_19, m_param.value_21};
			return (BreakingBall) methods[index];
		}
	}
}

namespace PELDETRO
{
	/// <summary>
	/// Extension methods of card related types.
	/// </summary>
	public static class Card_Ext
	{
		/// <summary>
		/// Returns logo sprite name of TeamID source.
		/// </summary>
		public static string ToSpriteNameOfLogoS(this TeamID t)
		{
			// Uses the numeric team value, so team 3 gives Logo_3.
			return "Logo_" + (int)t;
		}

		/// <summary>
		/// レアリティの列挙型をStringで返します。
		/// </summary>
		public static string GetFullName(this CardRarityRaw val)
		{
			// The enum member's name, not its number, forms the key, so renaming a member changes
			// the key looked up.
			return Localization.instance["PLAYER_RARITY_" + val];
		}

		/// <summary>
		/// レアリティの列挙型を2文字に略したStringで返します。
		/// </summary>
		public static string GetShortName(this CardRarityRaw val)
		{
			return Localization.instance["PLAYER_RARITY_S_" + val];
		}

		/// <summary>
		/// レアリティのアイコン画像が入っているスプライトの名称を返します。
		/// </summary>
		public static string ToIconSpriteName(this CardRarityRaw val)
		{
			// The sprite name is built from the localized short name, so it follows the active
			// localization's text.
			return string.Format("RarityIcon_{0}", val.GetShortName());
		}
		
		/// <summary>
		/// レアリティの列挙型の名前配列の中でのインデックスを返す
		/// </summary>
		public static int GetEnumIndex(this CardRarityRaw val)
		{
			// Finds the member in the name list, which Enum.GetNames orders by underlying value; a
			// value with no named member gives -1.
			return System.Array.FindLastIndex(System.Enum.GetNames(typeof(CardRarityRaw)), i => i == val.ToString());
		}

		// --------------------------------------------------------------
		// CardRarity

		public static string GetFullName(this CardRarity val)
		{
			return Localization.instance["PLAYER_RARITY_" + val];
		}
		
		public static string GetShortName(this CardRarity val)
		{
			return Localization.instance["PLAYER_RARITY_S_" + val];
		}
		
		public static string ToIconSpriteName(this CardRarity val)
		{
			return string.Format("RarityIcon_{0}", val.GetShortName());
		}

		// --------------------------------------------------------------
		// CardMainPosition

		public static bool IsFielder(this CardMainPosition pos)
		{
			// Every position other than Pitcher counts as a fielder, so IsFielder and IsPitcher
			// are exact opposites.
			return pos != CardMainPosition.Pitcher;
		}
		
		public static bool IsPitcher(this CardMainPosition pos)
		{
			return pos == CardMainPosition.Pitcher;
		}
		
		/// <summary>
		/// ポジションラベルを位置名で返す
		/// </summary>
		public static string ToDispStr(this CardMainPosition pos)
		{
			return Localization.instance["PLAYER_MPOS_" + ((int)pos)];
		}
		
		public static TeamSet.Position[] ToPosition(this ProperPitcher proper)
		{
			if (proper == ProperPitcher.Starting_A || proper == ProperPitcher.Starting_B)
			{
				// Starting_A and Starting_B map to the five starting slots; every other
				// ProperPitcher value maps to the relief, setup and closer slots.
				return new[] { 	TeamSet.Position.StartingPitcher1,
								TeamSet.Position.StartingPitcher2,
								TeamSet.Position.StartingPitcher3,
								TeamSet.Position.StartingPitcher4,
								TeamSet.Position.StartingPitcher5
							};
			}
			else
			{
				return new[] { 	TeamSet.Position.ReliefPitcher1,
								TeamSet.Position.ReliefPitcher2,
								TeamSet.Position.ReliefPitcher3,
								TeamSet.Position.ReliefPitcher4,
								TeamSet.Position.ReliefPitcher5,
								TeamSet.Position.SetupPitcher,
								TeamSet.Position.Closer
							};
			}
		}
		
		/// <summary>
		/// 入れ替え先の守備位置が変更元と合致しているかどうかを返す
		/// </summary>
		public static bool IsValidChange(this ProperPitcher proper, TeamSet.Position pos)
		{
			// Uses the same split as ToPosition: a starter may move only to a starting slot,
			// anyone else only to a non-starting slot.
			if (proper == ProperPitcher.Starting_A || proper == ProperPitcher.Starting_B)
			{
				return pos.IsStartingPitcher();
			}
			else
			{
				return !pos.IsStartingPitcher();
			}
		}

		// --------------------------------------------------------------
		// ProperPitcher

		public static string GetLongName(this ProperPitcher proper)
		{
			// Integer division pairs ordinals, so 0 and 1 share key 0 and 2 and 3 share key 1.
			return Localization.instance["PLAYER_POS_LONG_P_" + ((int)proper / 2)];
		}

		public static string GetShortName(this ProperPitcher proper)
		{
			return Localization.instance["PLAYER_POS_P_" + ((int)proper / 2)];
		}

		// --------------------------------------------------------------
		// BattingSide

		/// <summary>
		/// 打席方向を返す
		/// </summary>
		public static string ToDispStr(this BattingSide side)
		{
			// Batting side and throw hand share the PLAYER_SIDE_ prefix, so their ordinals index
			// the same key range.
			return Localization.instance["PLAYER_SIDE_" + ((int)side)];
		}

		// --------------------------------------------------------------
		// ThrowHand

		/// <summary>
		/// 投球腕を返す
		/// </summary>
		public static string ToDispStr(this ThrowHand side)
		{
			return Localization.instance["PLAYER_SIDE_" + ((int)side)];
		}

		//--------------------------------------
		// 球種名を取得する

		public static string GetBallName(this BreakingBall b)
		{
			return Localization.instance["PLAYER_BALL_" + ((int)b)];
		}

		/// <summary>
		/// カードをレアリティ順に並び替え
		/// </summary>
		public static int ToCardRarityOrderIndex(this PELDETRO.PlayerCard card)
		{
			// Rarity ordinals 0 to 4 are used as the sort index directly.
			if ((int)card.Rarity >= 0 && (int)card.Rarity <= 4)
			{
				return (int)card.Rarity;
			}

			if (card.RarityRaw == CardRarityRaw.UltraStar)
			{
				// UltraStar cards sort by their SeasonVer's place in this list plus 5, so
				// SeasonVer 4 gives 5 and SeasonVer 6 gives 7; an unlisted SeasonVer falls
				// through.
				var USOrder = new [] {4, 1, 6, 5, 3, 7, 2};
				for (int i = 0; i < 7; i++)
				{
					if (card.SeasonVer == USOrder[i])
					{
						return 5 + i;
					}
				}
			}

			if (card.IsLegendNormal)
			{
				return 12;
			}
			else if (card.IsSLegend)
			{
				return 13;
			}

			// Anything not matched above sorts with index 0.
			return 0;
		}
	}
}
