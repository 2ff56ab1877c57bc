/*
 * Holds two shop lists parsed from a three-element array and patches single entries after a
 * purchase. Each UpdateFrom overload finds the first entry in its own list whose ItemTemplateId
 * matches the purchase result and forwards the result to that entry; with no match nothing
 * changes. Parse must run first so that the arrays are set.
 */
namespace PELDETRO.Net
{
	public class RocShopItemList : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public RocShopItemListInfo[] RocShopItemListInfo { get; protected set; }
		public RocMedalShopItemListInfo[] RocMedalShopItemListInfo { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			RocShopItemListInfo = MsgPackHelper.ParseArrayList<RocShopItemListInfo>(obj[1] as object[]);
			RocMedalShopItemListInfo = MsgPackHelper.ParseArrayList<RocMedalShopItemListInfo>(obj[2] as object[]);
		}

		public void UpdateFrom(RocBuyShop ro)
		{
			// 購入したShopのItemIDが一致する要素を取得する.
			var actionResult = System.Array.Find(RocShopItemListInfo, (i) => { return i.ItemTemplateId == ro.BuyItemTemplateid; });
			// Array.Find returns null when no element matches, so a purchase of an item that is
			// not in the list is ignored.
			if (actionResult == null)
				return;

			actionResult.UpdateFrom(ro);
		}

		public void UpdateFrom(RocBuyMedalShop ro)
		{
			// 購入したShopのItemIDが一致する要素を取得する.
			var actionResult = System.Array.Find(RocMedalShopItemListInfo, (i) => { return i.ItemTemplateId == ro.BuyItemTemplateId; });
			if (actionResult == null)
				return;

			actionResult.UpdateFrom(ro);
		}
	}
}
