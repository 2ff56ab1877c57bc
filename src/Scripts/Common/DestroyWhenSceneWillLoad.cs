/*
 * Destroys its GameObject when the screen navigator announces a scene change, keeping the event
 * subscription tied to the component's lifetime.
 */
using UnityEngine;

/// <summary>
/// シーンが切り替わる時に、付いている GameObject を破棄する.
/// シーンに属さない(DontDestroyOnLoad 下などに作る)画面に付ける.
/// </summary>
public class DestroyWhenSceneWillLoad : MonoBehaviour
{
	YTSScreenNavigator m_navigator;

	void Awake()
	{
		m_navigator = YTSScreenNavigator.SharedInstance;
		// With no navigator at Awake, the object is never destroyed by a scene change.
		if (m_navigator != null)
		{
			m_navigator.WillChangeSceneEvent += WillChangeScene;
		}
	}

	void OnDestroy()
	{
		if (m_navigator != null)
		{
			m_navigator.WillChangeSceneEvent -= WillChangeScene;
			m_navigator = null;
		}
	}

	void WillChangeScene(object sender)
	{
		if (m_navigator != null)
		{
			m_navigator.WillChangeSceneEvent -= WillChangeScene;
			// Cleared here so the later OnDestroy does not unsubscribe a second time.
			m_navigator = null;
		}
		Destroy(gameObject);
	}
}
