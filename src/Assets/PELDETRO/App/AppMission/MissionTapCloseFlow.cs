/*
 * Blocks a coroutine until `DidTap` sets the flag, then destroys its own GameObject.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// タップで終了するフロー
/// </summary>
public class MissionTapCloseFlow : MCView, IMissionEvent
{
	bool m_bDidTap;
	
	private void Start()
	{
        this.InitInternalLabel();
        this.InitInternalButton();
	}
	
	/// <summary>
	/// デストラクタ
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}

    public IEnumerator eventCoroutine()
    {
		// The flag is polled once per frame and never reset.
		while (!m_bDidTap) {
			yield return null;
        }

		GameObject.Destroy(this.gameObject);
    }
	
	private void DidTap()
	{
		m_bDidTap = true;
	}
}
