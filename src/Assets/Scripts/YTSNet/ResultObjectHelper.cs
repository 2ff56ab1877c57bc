/*
 * Sorts a template ID into a kind by its number band. The lower bounds are tested from highest to
 * lowest and the first one reached wins. For example, 150000 is below 200000 but at least 100000,
 * so it is Gacha; 0 is None.
 */
namespace PELDETRO.Net{
	/// <summary>
	/// サーバーから届くテンプレートIDの種別判定.
	/// テンプレートIDは種別ごとに番号帯が分かれている:
	///   アイテム 1～99999 / ガチャ 100000～199999 / 獲得メンバー(シークレットスカウト) 200000～999999 / 選手カード 1000000～
	/// </summary>
	public static class ResultObjectHelper{
		public const ulong ITEM_ID_MIN			= 1;
		public const ulong GACHA_ID_MIN			= 100000;
		public const ulong SECRET_SCOUT_ID_MIN	= 200000;
		public const ulong PLAYER_CARD_ID_MIN	= 1000000;

		public static TemplateIDType ToTemplateIDType(ulong templateId){
			if(templateId >= PLAYER_CARD_ID_MIN)	return TemplateIDType.PlayerCard;
			if(templateId >= SECRET_SCOUT_ID_MIN)	return TemplateIDType.SecretScout;
			if(templateId >= GACHA_ID_MIN)			return TemplateIDType.Gacha;
			if(templateId >= ITEM_ID_MIN)			return TemplateIDType.Item;
			return TemplateIDType.None;
		}
	}
}
