/*
 * Holds rows of version and host settings and converts them to and from positional
 * MessagePack-style object arrays, where each field sits at a fixed index and strings travel as
 * UTF-8 bytes. Tm_version_list_list is the current row shape. The _old1 and _old2 row classes read
 * shorter layouts of 16 and 17 elements and copy themselves into a current row, filling in the
 * fields their layout lacks. The _old1 and _old2 list classes parse an array of such rows, then
 * build a fresh array of current rows for a Tm_version_list. Unpack must run on raw decoded arrays
 * before Parse, because Parse only accepts byte arrays in string slots.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// Current row layout of 18 positional elements. Parse, Pack and Unpack must all use the same
    /// index for each field, or packed data reads back into the wrong fields.
    /// </summary>
    public class Tm_version_list_list : IMsgPack
    {
        //格納パラメータ
        public int app;
        public string host_api;
        public string host_cdn;
        public string pennant_api;
        public string ios_store_url;
        public string android_store_url;
        public int param_other;
        public int param_card;
        public int param_gacha;
        public int abundle_card;
        public int abundle_parts;
        public int abundle_sv_card;
        public int img_adbanner;
        public int localize;
        public int ios;
        public int android;
        public string owner_vs_api;
        public int abundle_explain;

        public Tm_version_list_list()
        {
        }

        #region IMsgPack メンバ

        /// <summary>
        /// Reads each element by a fixed index, so obj needs at least 18 entries. Integer slots go
        /// through Convert.ToInt32, which accepts any numeric type the decoder produced and turns a
        /// null into 0. String slots use as byte[], so a slot holding anything else, such as a raw
        /// object[] not yet converted by Unpack, becomes null, and GetString then throws.
        /// </summary>
        public void Parse(object[] obj)
        {
            app = System.Convert.ToInt32(obj[0]);
            host_api = UTF8Encoding.UTF8.GetString(obj[1] as byte[]);
            host_cdn = UTF8Encoding.UTF8.GetString(obj[2] as byte[]);
            pennant_api = UTF8Encoding.UTF8.GetString(obj[3] as byte[]);
            ios_store_url = UTF8Encoding.UTF8.GetString(obj[4] as byte[]);
            android_store_url = UTF8Encoding.UTF8.GetString(obj[5] as byte[]);
            param_other = System.Convert.ToInt32(obj[6]);
            param_card = System.Convert.ToInt32(obj[7]);
            param_gacha = System.Convert.ToInt32(obj[8]);
            abundle_card = System.Convert.ToInt32(obj[9]);
            abundle_parts = System.Convert.ToInt32(obj[10]);
            abundle_sv_card = System.Convert.ToInt32(obj[11]);
            img_adbanner = System.Convert.ToInt32(obj[12]);
            localize = System.Convert.ToInt32(obj[13]);
            ios = System.Convert.ToInt32(obj[14]);
            android = System.Convert.ToInt32(obj[15]);
            owner_vs_api = UTF8Encoding.UTF8.GetString(obj[16] as byte[]);
            abundle_explain = System.Convert.ToInt32(obj[17]);
        }

        /// <summary>
        /// Maps a VersionType to the matching numeric field. Only the nine listed cases return a
        /// stored value. Any other type, such as app, ios or android, falls to the default and
        /// returns -1.
        /// </summary>
        public int GetVersion(VersionType type)
        {
            switch (type)
            {
                case VersionType.param_other:
                    return param_other; 
                case VersionType.param_card:
                    return param_card;
                case VersionType.param_gacha:
                    return param_gacha;
                case VersionType.abundle_card:
                    return abundle_card;
                case VersionType.abundle_sv_card:
                    return abundle_sv_card;
                case VersionType.abundle_parts:
                    return abundle_parts;
                case VersionType.img_adbanner:
                    return img_adbanner;
                case VersionType.localize:
                    return localize;
                case VersionType.abundle_explain:
                    return abundle_explain;
                default: return -1;
            }
        }

        /// <summary>
        /// Builds the inverse of Parse: the same 18 slots in the same order, with strings encoded
        /// back to UTF-8 bytes. Every string field must be non-null here, since Encoding.GetBytes
        /// throws on a null string.
        /// </summary>
        public object[] Pack()
        {
            //配列化処理
            object[] objs =
            {
                app,
                UTF8Encoding.UTF8.GetBytes(host_api),
                UTF8Encoding.UTF8.GetBytes(host_cdn),
                UTF8Encoding.UTF8.GetBytes(pennant_api),
                UTF8Encoding.UTF8.GetBytes(ios_store_url),
                UTF8Encoding.UTF8.GetBytes(android_store_url),
                param_other,
                param_card,
                param_gacha,
                abundle_card,
                abundle_parts,
                abundle_sv_card,
                img_adbanner,
                localize,
                ios,
                android,
                UTF8Encoding.UTF8.GetBytes(owner_vs_api),
                abundle_explain,
            };
            return objs;
        }

        /// <summary>
        /// Prepares an array straight from the decoder, whose byte strings at indices 1 to 5 and 16
        /// arrive as object arrays. It replaces those slots in place with byte arrays and then
        /// calls Parse, so the caller's array is modified. Integer slots are left as they are
        /// because Convert.ToInt32 handles them directly.
        /// </summary>
        public void Unpack(object[] objs)
        {
            objs[1] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[1] as object[]);
            objs[2] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[2] as object[]);
            objs[3] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[3] as object[]);
            objs[4] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[4] as object[]);
            objs[5] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[5] as object[]);
            objs[16] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[16] as object[]);
            Parse(objs);
        }

        #endregion
    }

    /// <summary>
    /// Reads an array of rows in the 16-element layout; after Parse, CopyTo turns them into current
    /// rows.
    /// </summary>
    public class Tm_version_list_old1 : IMsgPack
    {
        public Tm_version_list_list_old1[] items;

        #region IMsgPack メンバ

        /// <summary>
        /// Delegates to MsgPackHelper.ParseArrayList to build one old1 row per element of obj.
        /// </summary>
        public void Parse(object[] obj)
        {
            items = MsgPackHelper.ParseArrayList<Tm_version_list_list_old1>(obj);
        }

        /// <summary>
        /// Replaces dest.items with a newly built array of the same length, holding one fresh
        /// current row per old row, so dest shares no row objects with this list. Parse must have
        /// run first, since reading Length on a null items throws. An empty items gives dest an
        /// empty array.
        /// </summary>
        public void CopyTo(Tm_version_list dest)
        {
            int length = this.items.Length;
            // This local array shadows the items field: this.items is the source, and the local
            // items is the new target.
            Tm_version_list_list[] items = new Tm_version_list_list[length];
            for (int i = 0;i < length;i++)
            {
                items[i] = new Tm_version_list_list();
                this.items[i].CopyTo(items[i]);
            }
            dest.items = items;
        }

        #endregion
    }

    /// <summary>
    /// Row in the 16-element layout, which has the current fields minus owner_vs_api and
    /// abundle_explain.
    /// </summary>
    public class Tm_version_list_list_old1 : IMsgPack
    {
        //格納パラメータ
        public int app;
        public string host_api;
        public string host_cdn;
        public string pennant_api;
        public string ios_store_url;
        public string android_store_url;
        public int param_other;
        public int param_card;
        public int param_gacha;
        public int abundle_card;
        public int abundle_parts;
        public int abundle_sv_card;
        public int img_adbanner;
        public int localize;
        public int ios;
        public int android;

        #region IMsgPack メンバ

        /// <summary>
        /// Reads indices 0 to 15 only, so a 16-element array is enough. String slots must already
        /// be byte arrays, as Unpack prepares them.
        /// </summary>
        public void Parse(object[] obj)
        {
            app = System.Convert.ToInt32(obj[0]);
            host_api = UTF8Encoding.UTF8.GetString(obj[1] as byte[]);
            host_cdn = UTF8Encoding.UTF8.GetString(obj[2] as byte[]);
            pennant_api = UTF8Encoding.UTF8.GetString(obj[3] as byte[]);
            ios_store_url = UTF8Encoding.UTF8.GetString(obj[4] as byte[]);
            android_store_url = UTF8Encoding.UTF8.GetString(obj[5] as byte[]);
            param_other = System.Convert.ToInt32(obj[6]);
            param_card = System.Convert.ToInt32(obj[7]);
            param_gacha = System.Convert.ToInt32(obj[8]);
            abundle_card = System.Convert.ToInt32(obj[9]);
            abundle_parts = System.Convert.ToInt32(obj[10]);
            abundle_sv_card = System.Convert.ToInt32(obj[11]);
            img_adbanner = System.Convert.ToInt32(obj[12]);
            localize = System.Convert.ToInt32(obj[13]);
            ios = System.Convert.ToInt32(obj[14]);
            android = System.Convert.ToInt32(obj[15]);
        }

        /// <summary>
        /// Copies the shared fields one to one. owner_vs_api is set to string.Empty instead of
        /// being left null, so a later Pack of dest can encode it. abundle_explain is not touched,
        /// so it keeps dest's existing value, which is 0 for a newly created row.
        /// </summary>
        public void CopyTo(Tm_version_list_list dest)
        {
            dest.app = this.app;
            dest.host_api = this.host_api;
            dest.host_cdn = this.host_cdn;
            dest.pennant_api = this.pennant_api;
            dest.ios_store_url = this.ios_store_url;
            dest.android_store_url = this.android_store_url;
            dest.param_other = this.param_other;
            dest.param_card = this.param_card;
            dest.param_gacha = this.param_gacha;
            dest.abundle_card = this.abundle_card;
            dest.abundle_parts = this.abundle_parts;
            dest.abundle_sv_card = this.abundle_sv_card;
            dest.img_adbanner = this.img_adbanner;
            dest.localize = this.localize;
            dest.ios = this.ios;
            dest.android = this.android;
            dest.owner_vs_api = string.Empty;
        }

        /// <summary>
        /// Converts only the five string slots at indices 1 to 5, because this layout has no
        /// owner_vs_api at index 16.
        /// </summary>
        public void Unpack(object[] objs)
        {
            objs[1] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[1] as object[]);
            objs[2] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[2] as object[]);
            objs[3] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[3] as object[]);
            objs[4] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[4] as object[]);
            objs[5] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[5] as object[]);
            Parse(objs);
        }

        #endregion
    }

    /// <summary>
    /// Works like the old1 list class, but for rows in the 17-element layout.
    /// </summary>
    public class Tm_version_list_old2 : IMsgPack
    {
        public Tm_version_list_list_old2[] items;

        #region IMsgPack メンバ

        public void Parse(object[] obj)
        {
            items = MsgPackHelper.ParseArrayList<Tm_version_list_list_old2>(obj);
        }

        /// <summary>
        /// Builds a new current row for each old2 row and replaces dest.items. items must already
        /// be set by Parse, and an empty list yields an empty array.
        /// </summary>
        public void CopyTo(Tm_version_list dest)
        {
            int length = this.items.Length;
            // The local items shadows the field; this.items is read, and the local array is
            // filled.
            Tm_version_list_list[] items = new Tm_version_list_list[length];
            for (int i = 0; i < length; i++)
            {
                items[i] = new Tm_version_list_list();
                this.items[i].CopyTo(items[i]);
            }
            dest.items = items;
        }

        #endregion
    }

    /// <summary>
    /// Row in the 17-element layout, which has the current fields minus abundle_explain.
    /// </summary>
    public class Tm_version_list_list_old2 : IMsgPack
    {
        //格納パラメータ
        public int app;
        public string host_api;
        public string host_cdn;
        public string pennant_api;
        public string ios_store_url;
        public string android_store_url;
        public int param_other;
        public int param_card;
        public int param_gacha;
        public int abundle_card;
        public int abundle_parts;
        public int abundle_sv_card;
        public int img_adbanner;
        public int localize;
        public int ios;
        public int android;
        public string owner_vs_api;

        #region IMsgPack メンバ

        /// <summary>
        /// Reads indices 0 to 16, with owner_vs_api at 16 as in the current layout, so the two
        /// layouts agree on every index they share.
        /// </summary>
        public void Parse(object[] obj)
        {
            app = System.Convert.ToInt32(obj[0]);
            host_api = UTF8Encoding.UTF8.GetString(obj[1] as byte[]);
            host_cdn = UTF8Encoding.UTF8.GetString(obj[2] as byte[]);
            pennant_api = UTF8Encoding.UTF8.GetString(obj[3] as byte[]);
            ios_store_url = UTF8Encoding.UTF8.GetString(obj[4] as byte[]);
            android_store_url = UTF8Encoding.UTF8.GetString(obj[5] as byte[]);
            param_other = System.Convert.ToInt32(obj[6]);
            param_card = System.Convert.ToInt32(obj[7]);
            param_gacha = System.Convert.ToInt32(obj[8]);
            abundle_card = System.Convert.ToInt32(obj[9]);
            abundle_parts = System.Convert.ToInt32(obj[10]);
            abundle_sv_card = System.Convert.ToInt32(obj[11]);
            img_adbanner = System.Convert.ToInt32(obj[12]);
            localize = System.Convert.ToInt32(obj[13]);
            ios = System.Convert.ToInt32(obj[14]);
            android = System.Convert.ToInt32(obj[15]);
            owner_vs_api = UTF8Encoding.UTF8.GetString(obj[16] as byte[]);
        }

        /// <summary>
        /// Copies all 17 shared fields one to one.
        /// </summary>
        public void CopyTo(Tm_version_list_list dest)
        {
            dest.app = this.app;
            dest.host_api = this.host_api;
            dest.host_cdn = this.host_cdn;
            dest.pennant_api = this.pennant_api;
            dest.ios_store_url = this.ios_store_url;
            dest.android_store_url = this.android_store_url;
            dest.param_other = this.param_other;
            dest.param_card = this.param_card;
            dest.param_gacha = this.param_gacha;
            dest.abundle_card = this.abundle_card;
            dest.abundle_parts = this.abundle_parts;
            dest.abundle_sv_card = this.abundle_sv_card;
            dest.img_adbanner = this.img_adbanner;
            dest.localize = this.localize;
            dest.ios = this.ios;
            dest.android = this.android;
            dest.owner_vs_api = this.owner_vs_api;
            // This layout has no abundle_explain, so it is set to 0 explicitly, overwriting any
            // value dest already held.
            dest.abundle_explain = 0;
        }

        /// <summary>
        /// Converts the string slots at 1 to 5 and 16, the same set as the current row's Unpack.
        /// </summary>
        public void Unpack(object[] objs)
        {
            objs[1] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[1] as object[]);
            objs[2] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[2] as object[]);
            objs[3] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[3] as object[]);
            objs[4] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[4] as object[]);
            objs[5] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[5] as object[]);
            objs[16] = MsgPackHelper.ParseToPrimitiveArray<byte>(objs[16] as object[]);
            Parse(objs);
        }

        #endregion
    }
}
