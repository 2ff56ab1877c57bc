/*
 * Plays the level-up sequence: a sound effect, then a tap-to-close effect, then the level-up
 * screen, each waited on in turn. `Init` or `InitForTutorial` must store the level before the
 * matching coroutine runs. The prefabs loaded in `Awake` are instantiated as children of this
 * GameObject. When the screen's coroutine ends, a garbage collection is forced and this component
 * removes itself.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// レベルアップフロー
/// </summary>
public class MissionLevelUpFlow : MonoBehaviour, IMissionEvent
{
    /// <summary>
    /// 招集レベルアップフロー発動
    /// </summary>
    public enum FromType
    {
        ActiveMission,              // モバ野球中に表示する
        PastMission                 // 起動時に表示する
    };

    GameObject m_lvUpEffectPrefab;
    GameObject m_lvUpScreenPrefab;

    int m_level;
    FromType m_type;

    void Awake()
    {
        // `Resources.Load` with `as GameObject` gives null if the asset is missing, and
        // `CreateChild` then receives null.
        m_lvUpEffectPrefab = Resources.Load("_Mission/Screen_MissionLevelUpEffect") as GameObject;
        m_lvUpScreenPrefab = Resources.Load("_Mission/Screen_MissionLevelUp") as GameObject;
    }

    /// <summary>
    /// `m_level` and `m_type` keep their defaults (0 and `ActiveMission`) unless `Init` ran first.
    /// </summary>
    public IEnumerator eventCoroutine()
    {
        YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelUp, false);
                
        MissionTapCloseFlow effect = MCUIManager.CreateChild(gameObject, m_lvUpEffectPrefab).GetComponent<MissionTapCloseFlow>();
        // The screen is created only after the effect's coroutine ends, which happens once it has
        // been tapped and has destroyed its own GameObject.
        yield return StartCoroutine(effect.eventCoroutine());

        Screen_MissionLevelUp screen = MCUIManager.CreateChild(gameObject, m_lvUpScreenPrefab).GetComponent<Screen_MissionLevelUp>();
        screen.InitDisp(m_level, m_type);
        yield return StartCoroutine(screen.eventCoroutine());
        
        // GC強制実行
        System.GC.Collect();
        
        // `Destroy(this)` removes only this component. The GameObject and any children still under
        // it stay.
        Destroy(this);
    }

    public void Init(int level, FromType type) 
    {
        m_level = level;
        m_type = type;
    }


    // チュートリアル戦(クラブ)専用
    public IEnumerator eventCoroutineForTutorial()
    {
        YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelUp, false);

        MissionTapCloseFlow effect =
            MCUIManager.CreateChild(gameObject, m_lvUpEffectPrefab).GetComponent<MissionTapCloseFlow>();
        yield return StartCoroutine(effect.eventCoroutine());

        Screen_MissionLevelUp screen =
            MCUIManager.CreateChild(gameObject, m_lvUpScreenPrefab).GetComponent<Screen_MissionLevelUp>();
        screen.InitDispForTutorial(m_level);
        yield return StartCoroutine(screen.eventCoroutineForTutorial());

        // GC強制実行
        System.GC.Collect();

        Destroy(this);
    }

    /// <summary>
    /// `m_type` is left as it was, because the tutorial path never reads it.
    /// </summary>
    public void InitForTutorial(int level)
    {
        m_level = level;
    }
}
