/*
 * Parses a list of shop rows, each a four-element positional array holding item_template_id,
 * count_1day, img_url as UTF-8 bytes, and limited_shop_count.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
    public class Tm_yc_shop_list : IMsgPack
    {
        public Tm_yc_shop_list_list[] items;

        #region IMsgPack メンバ

        public void Parse(object[] obj)
        {
            items = MsgPackHelper.ParseArrayList<Tm_yc_shop_list_list>(obj);
        }

        #endregion
    }

    public class Tm_yc_shop_list_list : IMsgPack
    {
        //格納パラメータ
        public int item_template_id;
        public int count_1day;
        public string img_url;
        public int limited_shop_count;

        #region IMsgPack メンバ

        /// <summary>
        /// Reads indices 0 to 3. img_url at index 2 must already be a byte array, since as byte[]
        /// gives null otherwise and GetString then throws. This class does no such conversion
        /// itself.
        /// </summary>
        public void Parse(object[] obj)
        {
            item_template_id = System.Convert.ToInt32(obj[0]);
            count_1day = System.Convert.ToInt32(obj[1]);
            img_url = UTF8Encoding.UTF8.GetString(obj[2] as byte[]);
            limited_shop_count = System.Convert.ToInt32(obj[3]);
        }

        #endregion
    }
}
