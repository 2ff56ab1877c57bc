/*
 * Fills the result banner with both teams' names and owners. It then stages two animations that a
 * caller runs as coroutines: the overall win/loss icon bouncing in, and the owner's class icon
 * changing with a rise/fall badge. Init keeps both icons hidden and shows the owner's class from
 * before the match. PlayOwnerRankAnimation swaps in the class after the match. SkipAnimation jumps
 * the result icon to its final state.
 */
using UnityEngine;
using System.Collections;
using PELDETRO.OwnerVersus;

/// <summary>
/// 対戦結果の両チーム情報(チーム名・オーナー名・クラス)と総合勝敗アイコン、自分のクラスの昇降格の演出.
/// </summary>
public class View_OwnerVersus_BattleTeamInfo : YTSView
{
    /// <summary>
    /// This is the final size of the result icon, used both as the tween target and when skipping.
    /// </summary>
    private readonly Vector3 ICON_SIZE = new Vector3(85f, 51f, 1f);
    public GameObject MyClassAnchor;
    public GameObject OpponentClassAnchor;
    public float WaitAnimTime = 0.2f;

    private PELDETRO.OwnerVersus.Result.OwnerVersusResultData data = null;
    private OwnerVersusClassData myClassBefore;
    private OwnerVersusClassData myClassAfter;
    private GameObject myClassIcon;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(PELDETRO.OwnerVersus.Result.OwnerVersusResultData data, OwnerVersusScreen screenData)
    {
        this.data = data;
        InitInternalLabel();
        InitInternalSprite();

        Labels["PGM_MyTeamName"].text = data.MyTeamName;
        Labels["PGM_MyOwnerName"].text = data.MyName;
        Labels["PGM_OpponentTeamName"].text = data.OpponentTeamName;
        Labels["PGM_OpponentOwnerName"].text = data.OpponentName;

        // 総合勝敗(演出で出す)
        UISprite icon = Sprites["TotalResultIcon"];
        icon.spriteName = data.GetVodIconSpriteName(data.TotalVod);
        icon.enabled = false;

        // 昇降格の表示(演出で出す)
        Sprites["FluctuationIcon"].enabled = false;

        // クラス: 自分は対戦前のクラス、相手は今のクラス
        myClassAfter = new OwnerVersusClassData(data.MyOwnerClass);
        // Without pre-match info, the before and after classes are the same, so the later swap
        // shows no visible change.
        myClassBefore = (screenData.VersusInfo != null) ? screenData.VersusInfo.OwnerClass : myClassAfter;
        SetMyClassIcon(myClassBefore);
        if (screenData.DetailUserInfo != null)
        {
            MCUIManager.AddChild(OpponentClassAnchor, screenData.DetailUserInfo.OwnerClass.CreateClassIcon().gameObject);
        }
    }

    private void SetMyClassIcon(OwnerVersusClassData classData)
    {
        // The previous icon is destroyed first, so swapping classes leaves only one icon under the
        // anchor.
        MCUIManager.SafeDestroy(ref myClassIcon);
        myClassIcon = classData.CreateClassIcon().gameObject;
        MCUIManager.AddChild(MyClassAnchor, myClassIcon);
    }

    public IEnumerator StartResultIconAnimation()
    {
        UISprite icon = Sprites["TotalResultIcon"];
        icon.enabled = true;
        // The tween grows the icon to ICON_SIZE with a bounce, and the coroutine waits the same
        // time so the caller's next step starts after it.
        var tweenScale = TweenScale.Begin(icon.gameObject, WaitAnimTime, ICON_SIZE);
        tweenScale.method = UITweener.Method.BounceOut;

        yield return new WaitForSeconds(WaitAnimTime);
    }

    public IEnumerator PlayOwnerRankAnimation()
    {
        // With no rise or fall, nothing animates and the before-class icon stays.
        if (data.Fluctuation == PELDETRO.OwnerVersus.Result.OrderFluctuation.None)
        {
            yield break;
        }

        yield return new WaitForSeconds(WaitAnimTime);

        SetMyClassIcon(myClassAfter);

        UISprite fluctuation = Sprites["FluctuationIcon"];
        // The sprite name is built from the enum name, so every Fluctuation value other than None
        // needs a matching "Owner_" sprite.
        fluctuation.spriteName = "Owner_" + data.Fluctuation.ToString();
        fluctuation.enabled = true;
        Vector3 scale = fluctuation.transform.localScale;
        // The badge starts at 2.5 times its scale and bounces back. For example, (1,1,1) starts at
        // (2.5,2.5,2.5).
        fluctuation.transform.localScale = scale * 2.5f;
        var tweenScale = TweenScale.Begin(fluctuation.gameObject, WaitAnimTime, scale);
        tweenScale.method = UITweener.Method.BounceOut;

        yield return new WaitForSeconds(WaitAnimTime);
    }

    public void SkipAnimation()
    {
        // StopCoroutine by name stops only coroutines that were started by that same name.
        StopCoroutine("StartResultIconAnimation");

        // Destroying every TweenScale in children freezes the tweens where they are, so the result
        // icon's scale is set by hand below.
        foreach (TweenScale scale in this.gameObject.GetComponentsInChildren<TweenScale>())
        {
            GameObject.Destroy(scale);
        }

        UISprite icon = Sprites["TotalResultIcon"];
        icon.transform.localScale = ICON_SIZE;
        icon.enabled = true;
    }
}
