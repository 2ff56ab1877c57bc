/*
 * Static server calls for the product list and the receipt check, plus a parser for the bonus text
 * returned with a receipt. Both request methods pass the server response to didEnd unchanged and
 * call it without a null check, so a callback is required.
 */
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO.IAP
{
    public class PurchaseHelper
    {
        /// 商品リスト取得.
        public static void RequestProductList(System.Action<NetResponse> didEnd)
        {
            var req = NetCommand.REQ_API_GET_APPLE_SHOP_LIST.ToRequest() as ReqApiGetAppleShopList;
            req.ConnectToServer((res) => { didEnd(res); });
        }

        // レシート認証.
        public static void RequestPaymentEnd(string receipt, System.Action<NetResponse> didEnd)
        {
            var req = NetCommand.REQ_API_IOS_PAYMENT_END.ToRequest() as ReqApiIosPaymentEnd;
            req.apple_receipt_id = receipt;
            // The item template is always sent as 0.
            req.item_template_id = 0;
            req.ConnectToServer((res) => { didEnd(res); });
        }

        public static PurchaseBonusData[] ParsePurchaseBonusInfo(RocItunesRegistReceipt ro)
        {
			List<PurchaseBonusData> result = new List<PurchaseBonusData>();

            var origin = ro.Omake;
            if (string.IsNullOrEmpty(origin))
            {
                return result.ToArray();
            }

            //ボーナスの値をパースする
            var arrays = origin.Split(',');
            // Omake is read as comma-separated ID,count pairs; any field count that is odd or
            // below two gives an empty array, so "10,2,11" returns nothing.
            int arraysCnt = arrays.Length;
            
            if (arraysCnt < 2 || arraysCnt % 2 != 0)
            {
                return result.ToArray();
            }
            
            for (int i = 0; i < arraysCnt; i += 2)
            {
                int index = 0;
                // A pair with a non-integer half is skipped on its own: "10,2,x,3" gives only (10,
                // 2).
                if (!int.TryParse( arrays[i], out index ))
                {
                    continue;
                }
                int count = 0;
                if (!int.TryParse( arrays[i+1], out count ))
                {
                    continue;
                }

				result.Add(new PurchaseBonusData(index, count));
            }

            return result.ToArray();
        }

        // 再認証.
        public static void RecoveryStart()
        {
        }
    }

    /// <summary>
    /// An ID and count pair parsed from the bonus text; both are set only by the constructor.
    /// </summary>
    public class PurchaseBonusData
    {
        public PurchaseBonusData(int id, int count)
        {
            ID = id;
            Count = count;
        }
        public int ID { get; private set; }
        public int Count { get; private set; }
    }
}
