/*
 * Reads the card pack list file into two lists of CardPackInfo: the packs to keep and the packs to
 * delete, each stored in MsgPack as [id, version] pairs. WriteTo writes the received bytes back to
 * local storage unchanged, so a later LoadFrom(dirPath) reads the same list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MsgPack;

namespace PELDETRO.Net
{
/// <summary>
/// カードパック1つの ID とバージョン.
/// </summary>
public class CardPackInfo
{
    public int ID { get; private set; }
    public int Version { get; private set; }

    public CardPackInfo(int id, int version)
    {
        ID = id;
        Version = version;
    }

    /// <summary>
    /// [id, version] から.
    /// </summary>
    public static CardPackInfo Parse(object o)
    {
        var p = (object[])o;
        // Convert.ToInt32 accepts whichever integer width MsgPack produced.
        return new CardPackInfo(Convert.ToInt32(p[0]), Convert.ToInt32(p[1]));
    }
}

/// <summary>
/// カードパックの一覧(サーバーの 0_v_v_0.dat).
/// </summary>
/// <remarks>
/// 形式: MsgPack の配列 [ [[id, version], ...]有効なパック, [[id, version], ...]削除するパック ].
/// 取得元: {VersionManager.GetAccessURL(VersionType.abundle_card)}0_v_v_0.dat
/// 端末には受け取ったバイト列をそのまま [フォルダ]/0_v_v_0.dat に置く.
/// </remarks>
public class CardPackInfoList
{
    public const string FILE_NAME = "0_v_v_0.dat";

    byte[] m_data;

    public List<CardPackInfo> Items { get; private set; }
    public List<CardPackInfo> DeleteItems { get; private set; }

    public CardPackInfoList()
    {
        Items = new List<CardPackInfo>();
        DeleteItems = new List<CardPackInfo>();
    }

    public static string GetLocalPath(string dirPath)
    {
        return Path.Combine(dirPath, FILE_NAME);
    }

    /// <summary>
    /// 端末のフォルダから読む.
    /// </summary>
    public void LoadFrom(string dirPath)
    {
        LoadFrom(File.ReadAllBytes(GetLocalPath(dirPath)));
    }

    /// <summary>
    /// バイト列から読む.
    /// </summary>
    public void LoadFrom(byte[] data)
    {
        // The first element must be present. The delete list is optional.
        var root = (object[])new BoxingPacker().Unpack(data);
        var items = new List<CardPackInfo>();
        var deleteItems = new List<CardPackInfo>();
        foreach (object o in (object[])root[0])
        {
            items.Add(CardPackInfo.Parse(o));
        }
        // A missing or nil second element leaves DeleteItems empty.
        if (root.Length > 1 && root[1] != null)
        {
            foreach (object o in (object[])root[1])
            {
                deleteItems.Add(CardPackInfo.Parse(o));
            }
        }

        // Assigned only after both lists parse, so a throw during parsing leaves the previous
        // lists and bytes untouched.
        Items = items;
        DeleteItems = deleteItems;
        // Keeps the raw bytes for WriteTo, which saves them as they are.
        m_data = data;
    }

    /// <summary>
    /// 端末のフォルダに書く.
    /// </summary>
    public void WriteTo(string dirPath)
    {
        Directory.CreateDirectory(dirPath);
        // Needs an earlier successful LoadFrom, because before that m_data is null.
        File.WriteAllBytes(GetLocalPath(dirPath), m_data);
    }
}
}
