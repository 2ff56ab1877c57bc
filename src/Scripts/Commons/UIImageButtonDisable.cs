/*
 * Keeps a button's look in step with whether its collider is enabled. It polls every 0.1 seconds.
 * When the collider turns off, the target sprite becomes DisableSprite and every child UILabel
 * takes the ChildLabel color. When the collider turns back on, the normal sprite and each label's
 * color saved in OnEnable come back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Make it easy to create buttons.
/// </summary>
[RequireComponent(typeof (UIImageButton))]
[ExecuteInEditMode]
public class UIImageButtonDisable : MonoBehaviour
{
	public string DisableSprite;
    public Color ChildLabel = Color.gray;
	
	private UIImageButton m_button;
	private bool m_bOldEnable;
	private UILabel[] m_labels;
	private Dictionary<UILabel, Color> m_labelDefaultColors;
	
	void OnEnable()
	{
		m_button = GetComponent<UIImageButton>();
		// Starts as the opposite of the current collider state, so the first Check always applies
		// the visuals rather than seeing no change.
		m_bOldEnable = !collider.enabled;
		m_labelDefaultColors = new Dictionary<UILabel, Color>();
		m_labels = GetComponentsInChildren<UILabel>();
		
		foreach (UILabel label in m_labels) {
			m_labelDefaultColors.Add(label, label.color);
		}
		
		Check();
		
		// Clears any running poll first, so repeated OnEnable calls never stack a second loop.
		StopAllCoroutines();
		StartCoroutine(CheckUpdate());
	}

    private IEnumerator CheckUpdate() {
		while (true) {
			yield return new WaitForSeconds(0.1f);
			Check();
		}
	}
	
	private void Check()
	{
		if (m_button == null) {
			return;
		}
		
		bool bEnable = collider.enabled;
		// Acts only on a change of collider state. m_bOldEnable is left unchanged while target is
		// null, so the change is applied on a later poll.
		if (m_bOldEnable == bEnable || m_button.target == null) {
			return;
		}
		
		m_button.target.spriteName = bEnable ? m_button.normalSprite : DisableSprite;
		foreach (UILabel label in m_labels) {
			label.color = bEnable ? m_labelDefaultColors[label] : ChildLabel;
		}

		m_bOldEnable = bEnable;
    }
}
