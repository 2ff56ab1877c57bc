/**
 * @file    View_OwnerVersusClass.cs
 * @date    2016/10/06
 * @brief   ユーザー情報のクラス表示を行うビュー[C#]
 *          An object of this class represents the user's class display.
 */

using UnityEngine;
using PELDETRO.OwnerVersus;

/**
 * @brief   ユーザー情報のクラス表示を行うクラス[C#]
 *          An object of this class represents the user's class display.
 */
public class View_OwnerVersusClass : MCView
{
    /// <summary>
    /// Prefab references shared by every instance. They stay null until first requested and are
    /// reset by ClearCaches.
    /// </summary>
    private static GameObject InnnerPrefabRank;
    private static GameObject InnnerPrefabMajor;

    private static GameObject ClassPrefabRank
    {
        get
        {
            // The prefab is loaded lazily on first access. If the load fails or the result is not
            // a GameObject, the field stays null, so the next access tries Resources again.
            if (InnnerPrefabRank == null)
            {
                InnnerPrefabRank = Resources.Load("_OwnerVersus/View_OwnerVersusClassRank") as GameObject;
            }
            return InnnerPrefabRank;
        }
    }

    private static GameObject ClassPrefabMajor
    {
        get
        {
            if (InnnerPrefabMajor == null)
            {
                InnnerPrefabMajor = Resources.Load("_OwnerVersus/View_OwnerVersusClassMajor") as GameObject;
            }
            return InnnerPrefabMajor;
        }
    }

    /// <summary>
    /// Chooses the major or rank prefab from IsClassMajor, clones it, and initializes the component
    /// found on the clone. The prefab must carry a View_OwnerVersusClass component for GetComponent
    /// to return it.
    /// </summary>
    public static View_OwnerVersusClass Create(OwnerVersusClassData classData)
    {
        GameObject prefab;
        if (classData.IsClassMajor)
        {
            prefab = ClassPrefabMajor;
        }
        else
        {
            prefab = ClassPrefabRank;
        }

        var clone = GameObject.Instantiate(prefab) as GameObject;

        var ret = clone.GetComponent<View_OwnerVersusClass>();
        ret.Init(classData);

        return ret;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    private void Init(OwnerVersusClassData info)
    {
        // Only rank classes set sprites; the major prefab is shown as authored. A sprite name is a
        // prefix plus the value's text, so a Rank of 3 selects "Owner_Num_3".
        if (info.IsClassMajor == false)
        {
            //ランク階級と数値
            InitInternalSprite();
            Sprites["Class"].spriteName = "OwnerRank" + info.Class.ToString();
            Sprites["ClassNum"].spriteName = "Owner_Num_" + info.Rank.ToString();
        }
    }
	
    /// <summary>
    /// Drops both cached prefabs so the next Create reloads them.
    /// OwnerVersusMainSController.Dispose calls this when the feature closes.
    /// </summary>
    public static void ClearCaches()
    {
        InnnerPrefabRank = null;
        InnnerPrefabMajor = null;
    }
}
