/*
 * Handles card image packs on local storage. CardPackData reads one downloaded pack, which holds
 * an id, a version and small and large image bytes for each card. Its WriteTo writes each image
 * under its image ID and then writes a CardPackDataInfo file listing those IDs. Because the info
 * file is written last, its presence means the images were written. CardPackDataInfo.LoadFrom
 * reads that file back for the version, and DeletePackData uses its ID list to remove the images
 * and the info file. MsgPack strings may arrive as raw bytes, so both readers pass them through
 * ToStr.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MsgPack;

namespace PELDETRO.Net
{
/// <summary>
/// 端末に展開済みのカードパックの情報(バージョンと、展開したカード画像のID).
/// </summary>
/// <remarks>
/// 端末のファイル: [情報フォルダ]/[パックID].dat、MsgPack の配列 [id, version, [画像ID, ...]].
/// カード画像は [小画像フォルダ]/[画像ID] と [大画像フォルダ]/[画像ID] (CardTextureManager が読む).
/// </remarks>
public class CardPackDataInfo
{
    public int ID { get; private set; }
    public int Version { get; private set; }
    /// <summary>
    /// Image file names, used in both the small and the large image folders.
    /// </summary>
    public List<string> ImgIDs { get; private set; }

    public CardPackDataInfo()
    {
        ImgIDs = new List<string>();
    }

    public CardPackDataInfo(int id, int version, List<string> imgIDs)
    {
        ID = id;
        Version = version;
        // Keeps the given list itself, not a copy.
        ImgIDs = imgIDs;
    }

    public static string GetLocalPath(string infoDirPath, string id)
    {
        // Example: id 12 gives 12.dat in the info folder.
        return Path.Combine(infoDirPath, id + ".dat");
    }

    /// <summary>
    /// 端末の情報ファイルを読む.
    /// </summary>
    public CardPackDataInfo LoadFrom(string infoDirPath, int id)
    {
        // Expects the array [id, version, [image IDs]]. A missing file or any other shape throws.
        var p = (object[])new BoxingPacker().Unpack(File.ReadAllBytes(GetLocalPath(infoDirPath, id.ToString())));
        ID = Convert.ToInt32(p[0]);
        Version = Convert.ToInt32(p[1]);
        ImgIDs = new List<string>();
        foreach (object o in (object[])p[2])
        {
            ImgIDs.Add(CardPackData.ToStr(o));
        }
        // Returns this, so new CardPackDataInfo().LoadFrom(dir, id) reads the file in one
        // expression.
        return this;
    }

    /// <summary>
    /// 端末に情報ファイルを書く.
    /// </summary>
    public void WriteTo(string infoDirPath)
    {
        Directory.CreateDirectory(infoDirPath);
        byte[] data = new BoxingPacker().Pack(new object[] { ID, Version, ImgIDs.ToArray() });
        File.WriteAllBytes(GetLocalPath(infoDirPath, ID.ToString()), data);
    }

    /// <summary>
    /// 展開したカード画像と情報ファイルを消す.
    /// </summary>
    public void DeletePackData(string infoDirPath, string cardSDirPath, string cardLDirPath)
    {
        foreach (string imgID in ImgIDs)
        {
            File.Delete(Path.Combine(cardSDirPath, imgID));
            File.Delete(Path.Combine(cardLDirPath, imgID));
        }
        // The info file is removed last. If an image delete above throws, the info file remains
        // and the pack still counts as present.
        File.Delete(GetLocalPath(infoDirPath, ID.ToString()));
    }
}

/// <summary>
/// カードパック1つ分のデータ(サーバーの [パックID].dat).
/// </summary>
/// <remarks>
/// 形式: MsgPack の配列 [id, version, [[画像ID(str), 小画像(bin), 大画像(bin)], ...]].
/// 取得元: {VersionManager.GetAccessURL(VersionType.abundle_card)}[パックID].dat
/// 画像はそれぞれカード画像の AssetBundle.
/// </remarks>
public class CardPackData
{
    /// <summary>
    /// One entry of the pack. Either image may be null.
    /// </summary>
    class Card
    {
        public string ImgID;
        public byte[] Small;
        public byte[] Large;
    }

    int m_id;
    int m_version;
    readonly List<Card> m_cards = new List<Card>();

    /// <summary>
    /// バイト列から読む.
    /// </summary>
    public void LoadFrom(byte[] data)
    {
        var p = (object[])new BoxingPacker().Unpack(data);
        m_id = Convert.ToInt32(p[0]);
        m_version = Convert.ToInt32(p[1]);
        // Cleared so that a reused instance holds only the latest pack.
        m_cards.Clear();
        foreach (object o in (object[])p[2])
        {
            var c = (object[])o;
            // Image values that are not byte arrays become null through as, and WriteTo then skips
            // them.
            m_cards.Add(new Card { ImgID = ToStr(c[0]), Small = c[1] as byte[], Large = c[2] as byte[] });
        }
    }

    /// <summary>
    /// カード画像を展開し、最後に情報ファイルを書く(情報ファイルがあれば展開済み).
    /// </summary>
    public void WriteTo(string infoDirPath, string cardSDirPath, string cardLDirPath)
    {
        Directory.CreateDirectory(cardSDirPath);
        Directory.CreateDirectory(cardLDirPath);

        var imgIDs = new List<string>();
        foreach (Card card in m_cards)
        {
            if (card.Small != null)
            {
                File.WriteAllBytes(Path.Combine(cardSDirPath, card.ImgID), card.Small);
            }
            if (card.Large != null)
            {
                File.WriteAllBytes(Path.Combine(cardLDirPath, card.ImgID), card.Large);
            }
            // The ID is listed even if neither image was written.
            imgIDs.Add(card.ImgID);
        }

        new CardPackDataInfo(m_id, m_version, imgIDs).WriteTo(infoDirPath);
    }

    internal static string ToStr(object o)
    {
        var bytes = o as byte[];
        // Byte arrays are decoded as UTF-8. Other values go through Convert.ToString, so a number
        // 5 becomes "5".
        return bytes != null ? Encoding.UTF8.GetString(bytes) : Convert.ToString(o);
    }
}
}
