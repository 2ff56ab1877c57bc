/*
 * A click disables the icon's collider and opens a supervisor detail dialog; closing the dialog
 * re-enables it, so a second dialog can't be opened meanwhile.
 */
using PELDETRO;

public class View_SupervisorSmall : MCView
{
	private Item m_item;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(Item item)
	{
		m_item = item;
	}

	private void OnClick()
	{
		collider.enabled = false;
		View_SupervisorDetail.Create().Init(m_item, () =>
			{
				if (IsDestroyed)
				{
					return;
				}
				collider.enabled = true;
				return;
			});
	}
};
