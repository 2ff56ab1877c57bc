using PELDETRO;
using System;
using UnityEngine;

/**
 * @brief   オーナーバース挑戦のワークアウトビュー[C#]
 *          An object of this class represents the workout view in owner versus.
 */
public class View_OwnerVersusWorkout_HUD : MCView
{
    private Action m_didTapReturn;
    
    /**
     * @brief   廃棄処理を行います。
     */
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
    /**
     * @brief   初期化処理を行います。
     * @param   didTapReturn:トップへ戻るボタンタップ時に行われる処理
     */
    public void Init(Action didTapReturn)
    {
        m_didTapReturn = didTapReturn;

        InitInternalLabel();

        UpdateHelpMessage();
    }
	
    public void UpdateHelpMessage()
	{
        // Uses the same key format as the top HUD, with the fixed suffix Workout.
        Labels["PGM_HelpMessage"].text = Localization.instance["OWNERVS_HELP_MESSAGE_Workout"];
        Labels["PGM_HelpMessage"].cachedGameObject.GetComponent<YTSHelpMessageAnim>().ReStart();
	}
    
    private void DidTapReturnTop()
    {
        // A null callback from Init is allowed and is ignored.
        if (m_didTapReturn != null)
        {
            m_didTapReturn();
        }
    }
	
    /**
     * @brief   ワークアウト数 更新時の表示
     * @param   count:ワークアウト数
     */
    public void UpdateWorkoutCount(int count)
    {
		// Only the text changes here. The count object's visibility is not touched.
		Labels["PGM_WorkoutNum"].text = count.ToString();
    }
}
