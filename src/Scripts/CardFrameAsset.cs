/*
 * Loads card frame prefabs, atlases and photo materials from six downloaded asset bundles and
 * hands them out by card year, rarity and image type. BootLoad downloads whichever bundle files
 * are missing from the card directory, then LoadFromLocalCache opens every file one after another
 * in FILE_NAME_LIST order and fills the dictionaries through the LoadFrame coroutine. GetPrefab
 * and GetCardPrefab only read those dictionaries, so they need a finished load.
 * GetUSNowPrintingAtlas loads lazily from the two bundles that stay open. ClearMemCache empties
 * all of this state, and BootLoad calls it first so that the dictionary Add calls cannot meet
 * duplicate keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MeldavelMC.Unity.Net;
using PELDETRO;
using PELDETRO.Net;

public class CardFrameAsset : MonoBehaviour, IDownloadingAssets
{
    /// <summary>
    /// File order matters: LoadFromLocalCache loads in this order, and the etc15l.dat step unloads
    /// the bundles kept by the two earlier steps.
    /// </summary>
    static readonly string[] FILE_NAME_LIST = { "etc13l.dat", "etc14l.dat", "etc15l.dat", "etc14lnp.dat", "etc15lnp.dat", "etc14s.dat" };

    /// <summary>
    /// Frame prefabs keyed by their lookup name, which is often not their name inside the bundle
    /// (for example "Card_Large2014N" is stored under "Card_Large").
    /// </summary>
    readonly Dictionary<string, GameObject> m_frameAssets13 = new Dictionary<string, GameObject>();
    readonly Dictionary<string, GameObject> m_frameAssets14 = new Dictionary<string, GameObject>();
    readonly Dictionary<string, GameObject> m_frameAssets15 = new Dictionary<string, GameObject>();
    /// <summary>
    /// Photo materials from etc13l.dat and etc14s.dat, keyed by lookup name.
    /// </summary>
    readonly Dictionary<string, Material> m_materials = new Dictionary<string, Material>();
    public Dictionary<string, Material> Materials
    {
        get { return m_materials; }
    }

    /// <summary>
    /// Bundles that stay loaded after BootLoad, so GetUSNowPrintingAtlas can load from them on
    /// demand; ClearMemCache unloads them.
    /// </summary>
    AssetBundle m_US14NowPrintingAsset;
    AssetBundle m_US15NowPrintingAsset;
    /// <summary>
    /// The last atlas returned for each season, kept so that repeated requests for the same name
    /// skip Load.
    /// </summary>
    GameObject m_prevPUS14NowPrintingAtlas;
    GameObject m_prevPUS15NowPrintingAtlas;

    /// <summary>
    /// Scene-assigned font objects whose UIFont becomes the replacement of the font atlases loaded
    /// from the bundles.
    /// </summary>
    public GameObject JPFontAtlas;
    public GameObject Dorbetor_MLBO_itc_Atlas;
    public GameObject VersionAtlas;
	
    public void ClearAll()
    {
        // Memory is cleared before the files are deleted, and the dependency bundles are released
        // last; ClearMemCache already releases them, so the second call finds an empty list.
        ClearMemCache();
        ClearLocalCache();
        UnloadDependencyAssetBundle();
    }

    public void ClearMemCache()
    {
        m_frameAssets13.Clear();
        m_frameAssets14.Clear();
        m_frameAssets15.Clear();
        m_materials.Clear();
        if (m_US14NowPrintingAsset != null)
        {
            // Unload(true) also destroys the objects loaded from the bundle, so the cached atlas
            // references are dropped with it.
            m_US14NowPrintingAsset.Unload(true);
            m_US14NowPrintingAsset = null;
            m_prevPUS14NowPrintingAtlas = null;
        }
        if (m_US15NowPrintingAsset != null)
        {
            m_US15NowPrintingAsset.Unload(true);
            m_US15NowPrintingAsset = null;
            m_prevPUS15NowPrintingAtlas = null;
        }

        UnloadDependencyAssetBundle();
    }
    public void ClearLocalCache()
    {
        // With no card directory there is nothing to delete. File.Delete does not throw for a
        // missing file, so a partial cache is also handled; the next BootLoad counts every file as
        // missing again.
        if (!Directory.Exists(ClientDefine.CardDirectoryPath))
        {
            return;
        }

        foreach (string fileName in FILE_NAME_LIST)
        {
            File.Delete(ClientDefine.CardDirectoryPath + fileName);
        }
    }

    public GameObject GetPrefab(string assetName, PlayerCard cardInfo)
    {
        // Mini cards exist only in the 2013 dictionary, so this check runs before the year and
        // applies to every year.
        if (assetName.IndexOf("Card_Mini_") >= 0)
        {
            return m_frameAssets13[assetName];
        }

        switch (cardInfo.CardYear)
        {
            case 2013:
                if (assetName == "Card_Large")
                {
                    // For UltraStar and above the key becomes assetName + "_" + the rarity's short
                    // name. It must match a key loaded from etc13l.dat, such as "Card_Large_US" or
                    // "Card_Large_LE", or the indexer throws KeyNotFoundException.
                    if (cardInfo.RarityRaw >= CardRarityRaw.UltraStar)
                    {
                        return m_frameAssets13[string.Format("{0}_{1}", assetName, cardInfo.RarityRaw.GetShortName())];
                    }

                    return m_frameAssets13[assetName];
                }

                if (assetName == "Card_Small")
                {
                    return m_frameAssets13[assetName];
                }

                // Any other 2013 asset name, card effects included, falls through to the 2014 set.
                return m_frameAssets14[assetName];

            case 2014:
                if (assetName == "Card_Large")
                {
                    // Special US image types map straight to fixed prefabs, ahead of the rarity
                    // rules in GetCardPrefab.
                    switch (cardInfo.ImgIDType)
                    {
                        case CardImgIDType.US_Anim_2014:
                            return m_frameAssets14["Card_Large_US_Anim"];
                        case CardImgIDType.US_Sign_2014:
                            return m_frameAssets14["Card_Large_US_Sign"];
                        case CardImgIDType.US_NowPrinting_2014:
                            return m_frameAssets14["Card_Large_US_NowPrinting"];
                        default:
                            return GetCardPrefab(m_frameAssets14, assetName, cardInfo);
                    }
                }

                if (assetName == "Card_Small")
                {
                    return GetCardPrefab(m_frameAssets14, assetName, cardInfo);
                }

                if (assetName.IndexOf("CardEffect_") >= 0)
                {
                    return m_frameAssets14[assetName];
                }

                return m_frameAssets14[assetName];
            // Every year other than 2013 and 2014 uses this branch. Small frames, card effects and
            // the plain NowPrinting large frame are read from the 2014 dictionary here, and the
            // rest from 2015.
            default:
                if (assetName == "Card_Large")
                {
                    switch (cardInfo.ImgIDType)
                    {
                        case CardImgIDType.US_Anim_2015:
                            return m_frameAssets15["Card_Large_US_Anim"];
                        case CardImgIDType.US_Sign_2015:
                            return m_frameAssets15["Card_Large_US_Sign"];
                        case CardImgIDType.US_NowPrinting_2015:
                            return m_frameAssets14["Card_Large_US_NowPrinting"];
                        case CardImgIDType.US_Anim_NowPrinting_2015:
                            return m_frameAssets15["Card_Large_US_Anim_NowPrinting"];
                        default:
                            return GetCardPrefab(m_frameAssets15, assetName, cardInfo);
                    }
                }

                if (assetName == "Card_Small")
                {
                    return GetCardPrefab(m_frameAssets14, assetName, cardInfo);
                }

                if (assetName.IndexOf("CardEffect_") >= 0)
                {
                    return m_frameAssets14[assetName];
                }

                return m_frameAssets15[assetName];
        }
    }

    /// <summary>
    /// Chooses a frame by rarity in a fixed order: a large frame for SLegend first, then UltraStar
    /// and above, then Star and above, then the plain name. SLegend must be tested first because
    /// the later branches would otherwise build a different key for it.
    /// </summary>
    static GameObject GetCardPrefab(Dictionary<string, GameObject> assets, string assetName, PlayerCard cardInfo)
    {
        if (assetName == "Card_Large" && cardInfo.Rarity == CardRarity.SLegend)
        {
            return assets["Card_Large_SLE"];
        }

        if (cardInfo.RarityRaw >= CardRarityRaw.UltraStar)
        {
            // && binds tighter than ||, so a 2015 NowPrinting card gets the small NowPrinting
            // frame whatever assetName is, while the 2014 NowPrinting type only does so for
            // "Card_Small".
            if (
                (assetName == "Card_Small" && cardInfo.ImgIDType == CardImgIDType.US_NowPrinting_2014)
                || cardInfo.ImgIDType == CardImgIDType.US_NowPrinting_2015
            )
            {
                return assets["Card_Small_US_NowPrinting"];
            }
            return assets[string.Format("{0}_{1}", assetName, cardInfo.RarityRaw.GetShortName())];
        }

        if (cardInfo.RarityRaw >= CardRarityRaw.Star)
        {
            // Star-level cards below UltraStar share one "_S" variant, for example "Card_Large_S".
            return assets[string.Format("{0}_{1}", assetName, "S")];
        }

        return assets[assetName];
    }

    /// <summary>
    /// imgID must have at least three '_'-separated parts: part 1 picks the season bundle and part
    /// 2 the variant. For example "x_2015_USAnime" gives season "15" and asset
    /// "Card_Large_USanm15_np", loaded from the 2015 bundle. "x_2014_USAutograph" gives
    /// "Card_Large_USsin_np" from the 2014 bundle.
    /// </summary>
    public GameObject GetUSNowPrintingAtlas(string imgID)
    {
        string[] imgIDParam = imgID.Split('_');

        // Any part 1 other than "2014" is treated as the 2015 season.
        string season = imgIDParam[1] == "2014" ? String.Empty : "15";
        string assetName = String.Empty;

        if (imgIDParam[2] == "USNormal")
        {
            assetName = string.Format("Card_Large_USnml{0}_np", season);
        }
        else if (imgIDParam[2] == "USAnime")
        {
            assetName = string.Format("Card_Large_USanm{0}_np", season);
        }
        else if (imgIDParam[2] == "USAutograph")
        {
            assetName = string.Format("Card_Large_USsin{0}_np", season);
        }
        else
        {
            assetName = string.Format("Card_Large_USnml{0}_np", season);
        }

        if (imgIDParam[1] == "2014")
        {
            // A one-entry cache per season: asking for a different name replaces the remembered
            // atlas. The bundle field must already be set by BootLoad, and ClearMemCache clears
            // it.
            if (m_prevPUS14NowPrintingAtlas != null && m_prevPUS14NowPrintingAtlas.name == assetName)
            {
                return m_prevPUS14NowPrintingAtlas;
            }
            return m_prevPUS14NowPrintingAtlas = m_US14NowPrintingAsset.Load(assetName, typeof(GameObject)) as GameObject; ;
        }
        else
        {
            if (m_prevPUS15NowPrintingAtlas != null && m_prevPUS15NowPrintingAtlas.name == assetName)
            {
                return m_prevPUS15NowPrintingAtlas;
            }
            return m_prevPUS15NowPrintingAtlas = m_US15NowPrintingAsset.Load(assetName, typeof(GameObject)) as GameObject; ;
        }
    }

    // ダウンローディング
    int m_downloadNum = 0;
    /// <summary>
    /// Adds the count of bundle files missing on disk to the shared progress total. m_downloadNum
    /// above holds how many downloads BootLoad is still waiting for.
    /// </summary>
    public void CheckDownloadingNum(DownloadingProgessData progressData)
    {
        progressData.AddNeedDownlaodNum(GetDownloadingNum());
    }

    static int GetDownloadingNum()
    {
        int count = 0;
        foreach (string fileName in FILE_NAME_LIST)
        {
            if (!File.Exists(ClientDefine.CardDirectoryPath + fileName)) { ++count; }
        }
        return count;
    }

    public void BootLoad(DownloadingProgessData progressData, Action<bool> didEnd)
    {
        // Clearing first keeps the Add calls in LoadPrefab and LoadMaterial from throwing on keys
        // left by an earlier boot.
        ClearMemCache();

        // For example, with two files missing, m_downloadNum is 2 and the local load starts only
        // after the second successful write brings it to 0.
        m_downloadNum = GetDownloadingNum();
        if (m_downloadNum <= 0)
        {
            StartCoroutine(LoadFromLocalCache(didEnd));
            return;
        }

        // Shared by all download callbacks so that only the first network error reports
        // didEnd(true).
        bool bFailed = false;
        foreach (string fileName in FILE_NAME_LIST)
        {
            if (File.Exists(ClientDefine.CardDirectoryPath + fileName)) { continue; }

            // Computed here so that each callback closure captures the path of its own file.
            string filePath = ClientDefine.CardDirectoryPath + fileName;

            MCNetManager.SharedInstance.StartConnectGet(
                "cardAsset",
                MCDownloadDataType.ImageData.GetNetPriority(),
                YTSApp.SharedInstance.VersionManager.GetAccessURL(VersionType.abundle_card) + fileName,
                MCDownloadDataType.ImageData.ToString(),
                con =>
                {
                    if (con.IsError)
                    {
                        if (!bFailed)
                        {
                            bFailed = true;
                            didEnd(true);
                        }
                        return;
                    }

                    try
                    {
                        // A write failure sets an app-level error and returns without counting the
                        // file, so the local load is not started from this callback.
                        File.WriteAllBytes(filePath, con.WWW.bytes);
                    }
                    catch (System.IO.IOException ex)
                    {
                        Debug.LogWarning(ex.Message);
                        YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.LackOfLocalStorage, null);
                        return;
                    }
                    catch (System.Exception)
                    {
                        YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal, null);
                        return;
                    }

                    progressData.AddDownloadEndNum(1);

                    // The last successful download starts the load from disk, whatever order the
                    // requests finish in.
                    if (--m_downloadNum <= 0)
                    {
                        StartCoroutine(LoadFromLocalCache(didEnd));
                    }
                }
            );
        }
    }

    /// <summary>
    /// Loads the files strictly one after another, waiting each frame until LoadFrame reports.
    /// didEnd(false) is called only after the whole list has been processed.
    /// </summary>
    IEnumerator LoadFromLocalCache(Action<bool> didEnd)
    {
        for (int i = 0; i < FILE_NAME_LIST.Length; ++i)
        {
            m_bLoadEnd = false;
            LoadFrame(FILE_NAME_LIST[i], bError =>
            {
                m_bLoadEnd = true;
                // An error clears all loaded state and reports failure; the empty-dictionary check
                // below then ends the coroutine so didEnd is not called a second time.
                if (bError)
                {
                    ClearMemCache();
                    didEnd(true);
                }
            });
            while (!m_bLoadEnd) yield return null;
            // Stops when nothing has been loaded, as after the error path above has cleared
            // everything.
            if (m_frameAssets13.Count <= 0 && m_frameAssets14.Count <= 0
                && m_frameAssets15.Count <= 0 && m_materials.Count <= 0)
            {
            	yield break;
            }
        }
        didEnd(false);
    }

    void LoadFrame(string fileName, Action<bool> didEnd)
    {
        string filePath = ClientDefine.CardDirectoryPath + fileName;

        MCNetManager.SharedInstance.StartConnectGet("cardAsset", MCDownloadDataType.ImageData.GetNetPriority(), "file://" + filePath, MCDownloadDataType.ImageData.ToString(), con => {
            if (con.IsError)
            {
                didEnd(true);
                return;
            }

            AssetBundle asset = null;
            try
            {
                asset = con.WWW.assetBundle;
                if (asset == null) throw new Exception("Parse Error !! : cardframe assetbundle");
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                // A file that cannot be read as an asset bundle is deleted, so the next BootLoad
                // counts it as missing and downloads it again.
                File.Delete(filePath);
                didEnd(true);
                return;
            }

            // Hands the opened bundle to the per-file coroutine, which pulls out the assets and
            // calls didEnd.
            StartCoroutine(LoadFrame(fileName, asset, didEnd));
        });
    }

    /// <summary>
    /// Bundles from etc13l.dat and etc14l.dat, kept loaded until the etc15l.dat step or a clear
    /// unloads them.
    /// </summary>
    readonly List<AssetBundle> m_dependencyAssetBundles = new List<AssetBundle>();

    /// <summary>
    /// Set false before each file and true by its callback; LoadFromLocalCache polls it to run the
    /// files in sequence.
    /// </summary>
    bool m_bLoadEnd;

    /// <summary>
    /// Each "bError = bError || …" line skips the remaining loads once one has failed, and the
    /// error is reported once at the end. The yield return null lines spread the work over frames.
    /// </summary>
    IEnumerator LoadFrame(string fileName, AssetBundle asset, Action<bool> didEnd)
    {
        bool bError = false;

        switch (fileName)
        {
            case "etc13l.dat":
                yield return Resources.UnloadUnusedAssets();

                bError = bError || !LoadPrefab13(asset, "Card_Large");
                yield return null;
                bError = bError || !LoadPrefab13(asset, "Card_Large_US");
                yield return null;
                bError = bError || !LoadPrefab13(asset, "Card_Large_LE");
                yield return null;

                // Card effects are loaded only for rarities below UltraStar, each under
                // "CardEffect_" plus the rarity's short name.
                foreach (CardRarityRaw rarity in Enum.GetValues(typeof(CardRarityRaw)))
                {
                    if (rarity >= CardRarityRaw.UltraStar) continue;

                    bError = bError || !LoadPrefab13(asset, "CardEffect_" + rarity.GetShortName());
                    yield return null;
                }

                // This font atlas from the 2013 bundle is stored in the 2014 dictionary, which is
                // where the replacement is set.
                bError = bError || !LoadPrefab14(asset, "dorbetor_MLBO_itc_Atlas");
                if (!bError)
                {
                    m_frameAssets14["dorbetor_MLBO_itc_Atlas"].GetComponent<UIFont>().replacement = Dorbetor_MLBO_itc_Atlas.GetComponent<UIFont>();
                }

                bError = bError || !LoadMaterial(asset, "Photo_Large");
                yield return null;
                bError = bError || !LoadMaterial(asset, "Photo_Large_US");
                yield return null;
                bError = bError || !LoadMaterial(asset, "Photo_Large_LE");

                // Kept loaded rather than unloaded here; it is released in the etc15l.dat step.
                m_dependencyAssetBundles.Add(asset);
                break;
            case "etc14l.dat":
                bError = bError || !LoadPrefab14(asset, "Card_Large2014N", "Card_Large");
                yield return null;
                bError = bError || !LoadPrefab14(asset, "Card_Large2014S", "Card_Large_S");
                yield return null;

                bError = bError || !LoadPrefab14(asset, "Card_Large2014US", "Card_Large_US");
                bError = bError || !LoadPrefab14(asset, "Card_Large2014US_Anim", "Card_Large_US_Anim");
                bError = bError || !LoadPrefab14(asset, "Card_Large2014US_Sign", "Card_Large_US_Sign");
                bError = bError || !LoadPrefab14(asset, "Card_Large2014US_NowPrinting", "Card_Large_US_NowPrinting");
                yield return null;

                bError = bError || !LoadPrefab14(asset, "Card_Large2014LE", "Card_Large_LE");
                bError = bError || !LoadPrefab14(asset, "Card_Large2014SLE", "Card_Large_SLE");
                yield return null;

                // Team atlases found in this bundle go into the 2014 dictionary; missing ones do
                // not set bError.
                yield return StartCoroutine(LoadLargeAtlas("14", asset, m_frameAssets14));

                foreach (CardRarityRaw rarity in Enum.GetValues(typeof(CardRarityRaw)))
                {
                    if (rarity >= CardRarityRaw.UltraStar) continue;

                    // The name in the bundle has the year inside it, and the stored key does not,
                    // so GetPrefab can look up "CardEffect_" plus the short name.
                    bError = bError || !LoadPrefab14(asset, "CardEffect2014" + rarity.GetShortName(), "CardEffect_" + rarity.GetShortName());
                    yield return null;
                }

                bError = bError || !LoadPrefab14(asset, "JPfont_0_Atlas");
                if (!bError)
                {
                    m_frameAssets14["JPfont_0_Atlas"].GetComponent<UIFont>().replacement = JPFontAtlas.GetComponent<UIFont>();
                }

                m_dependencyAssetBundles.Add(asset);
                break;
            case "etc15l.dat":
                bError = bError || !LoadPrefab15(asset, "Card_Large2015N", "Card_Large");
                yield return null;
                bError = bError || !LoadPrefab15(asset, "Card_Large2015S", "Card_Large_S");
                yield return null;

                bError = bError || !LoadPrefab15(asset, "Card_Large2015US", "Card_Large_US");
                bError = bError || !LoadPrefab15(asset, "Card_Large2015US_Anim", "Card_Large_US_Anim");
                bError = bError || !LoadPrefab15(asset, "Card_Large2015US_Sign", "Card_Large_US_Sign");
                bError = bError || !LoadPrefab15(asset, "Card_Large2015US_Anim_NowPrinting", "Card_Large_US_Anim_NowPrinting");
                yield return null;

                bError = bError || !LoadPrefab15(asset, "Card_Large2015LE", "Card_Large_LE");
                bError = bError || !LoadPrefab15(asset, "Card_Large2015SLE", "Card_Large_SLE");
                yield return null;

                yield return StartCoroutine(LoadLargeAtlas("15", asset, m_frameAssets15));

                bError = bError || !LoadPrefab15(asset, "JPfont_0_Atlas");
                if (!bError)
                {
                    m_frameAssets15["JPfont_0_Atlas"].GetComponent<UIFont>().replacement = JPFontAtlas.GetComponent<UIFont>();
                }

                // Unload(false) frees the bundles but keeps the objects already loaded from them.
                // After this step both earlier bundles are released and unused assets are purged.
                asset.Unload(false);
                UnloadDependencyAssetBundle();
                yield return Resources.UnloadUnusedAssets();

                break;
            case "etc14s.dat":
                // The 2013 small frame is stored under "Card_Small" in the 2013 dictionary and the
                // 2014 normal one under the same key in the 2014 dictionary; GetPrefab picks one
                // by card year.
                bError = bError || !LoadPrefab13(asset, "Card_Small_2013", "Card_Small");
                yield return null;
                bError = bError || !LoadPrefab14(asset, "Card_Small_N", "Card_Small");
                yield return null;
                bError = bError || !LoadPrefab14(asset, "Card_Small_S");
                yield return null;
                bError = bError || !LoadPrefab14(asset, "Card_Small_US");
                yield return null;
                bError = bError || !LoadPrefab14(asset, "Card_Small_US_NowPrinting");
                yield return null;
                bError = bError || !LoadPrefab14(asset, "Card_Small_LE");
                yield return null;

                // These add "Card_Large_<team>" keys to the same dictionaries as the etc14l.dat
                // and etc15l.dat steps. Add throws on a duplicate key, so each team atlas must be
                // found in only one of the bundles.
                yield return StartCoroutine(LoadLargeAtlas("14", asset, m_frameAssets14));
                yield return StartCoroutine(LoadLargeAtlas("15", asset, m_frameAssets15));

                // Mini cards are keyed by the team's integer value, for example "Card_Mini_3", and
                // the Legends team is not loaded.
                foreach (TeamID teamId in Enum.GetValues(typeof(TeamID)))
                {
                    if (teamId == TeamID.Legends) { continue; }
                    bError = bError || !LoadPrefab13(asset, "Card_Mini_" + (int)teamId);
                }

                bError = bError || !LoadMaterial(asset, "Photo_Small");
                yield return null;
                bError = bError || !LoadMaterial(asset, "Photo_Small_US");
                yield return null;
                bError = bError || !LoadMaterial(asset, "Photo_Small_LE");
                yield return null;
                bError = bError || !LoadMaterial(asset, "Photo_Small_LE14", "Photo_Small_LE_2014");
                yield return null;

                asset.Unload(false);
                break;
            // The NowPrinting bundles are only kept here; their assets are loaded later by
            // GetUSNowPrintingAtlas.
            case "etc14lnp.dat":
                m_US14NowPrintingAsset = asset;
                break;
            case "etc15lnp.dat":
                m_US15NowPrintingAsset = asset;
                break;
        }

        didEnd(bError);
    }

    /// <summary>
    /// For every TeamID, tries "Card_Large" + season + "_" + team value and stores it as
    /// "Card_Large_" + team value. For example, season "15" and team 3 load "Card_Large15_3" into
    /// the "Card_Large_3" key. A frame is yielded only after a successful load.
    /// </summary>
    IEnumerator LoadLargeAtlas(string season, AssetBundle asset, Dictionary<string, GameObject> dest)
    {
        TeamID[] enumArray = (TeamID[])Enum.GetValues(typeof(TeamID));
        foreach (TeamID id in enumArray)
        {
            bool bLoaded = LoadPrefab(asset, "Card_Large" + season + "_" + ((int)id), "Card_Large_" + (int)id, dest);
            if (bLoaded)
            {
                yield return null;
            }
        }
    }

    bool LoadPrefab13(AssetBundle asset, string assetName)
    {
        return LoadPrefab(asset, assetName, assetName, m_frameAssets13);
    }

    bool LoadPrefab13(AssetBundle asset, string assetName, string destName)
    {
        return LoadPrefab(asset, assetName, destName, m_frameAssets13);
    }

    bool LoadPrefab14(AssetBundle asset, string assetName)
    {
        return LoadPrefab(asset, assetName, assetName, m_frameAssets14);
    }

    bool LoadPrefab14(AssetBundle asset, string assetName, string destName)
    {
        return LoadPrefab(asset, assetName, destName, m_frameAssets14);
    }

    bool LoadPrefab15(AssetBundle asset, string assetName)
    {
        return LoadPrefab(asset, assetName, assetName, m_frameAssets15);
    }

    bool LoadPrefab15(AssetBundle asset, string assetName, string destName)
    {
        return LoadPrefab(asset, assetName, destName, m_frameAssets15);
    }

    /// <summary>
    /// Returns false when the bundle has no object by that name or it is not a GameObject.
    /// Dictionary.Add throws on a key that is already present instead of replacing it.
    /// </summary>
    bool LoadPrefab(AssetBundle asset, string assetName, string destName, Dictionary<string, GameObject> dest)
    {
        GameObject obj = asset.Load(assetName, typeof(GameObject)) as GameObject;

        if (obj == null)
        {
            return false;
        }

        dest.Add(destName, obj);
        return true;
    }

    bool LoadMaterial(AssetBundle asset, string assetName)
    {
        return LoadMaterial(asset, assetName, assetName);
    }

    /// <summary>
    /// Same contract as LoadPrefab, but for materials, and always into m_materials.
    /// </summary>
    bool LoadMaterial(AssetBundle asset, string assetName, string destName)
    {
        Material material = asset.Load(assetName, typeof(Material)) as Material;

        if (material == null)
        {
            return false;
        }

        m_materials.Add(destName, material);
        return true;
    }

    void UnloadDependencyAssetBundle()
    {
        foreach (AssetBundle bundle in m_dependencyAssetBundles)
        {
            // Unload(false) keeps the prefabs and materials taken from these bundles usable and
            // releases only the bundle data.
            bundle.Unload(false);
        }
        m_dependencyAssetBundles.Clear();
    }
}
