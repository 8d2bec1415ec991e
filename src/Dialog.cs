/*
 * Base for dialogs. Activate copies Title and Message into child labels named TitleLabel and
 * MessageLabel, found at any depth and skipped when absent, then shows the object. Close plays
 * MenuBack and asks the menu manager to close.
 */
using UnityEngine;

public abstract class Dialog : MonoBehaviour
{
	[HideInInspector]
	public string Title;
	[HideInInspector]
	public string Message;
	
	public virtual void Activate()
	{
		SetLabel(Title, "TitleLabel");
		SetLabel(Message, "MessageLabel");
		
		gameObject.SetActive(true);
	}
	
	protected void SetLabel(string p_text, string p_labelName)
	{
		Transform label = this.transform.FindChildRecursive(p_labelName);
		if (label != null)
			label.GetComponent<UILabel>().text = p_text;
	}
	
	public virtual void Close()
	{
		Framework.SoundManager.Play("MenuBack");
		Framework.MenuManager.CloseDialog();
	}
}
