using UnityEngine;

/// <summary>
/// Base of the screens' click delegates; the clickable objects report clicks and hovers here and
/// each screen overrides the ones it answers.
/// </summary>
public class ClickDelegateScript : MonoBehaviour {

	public virtual void clicked (ClicklableObjectScript sender)
	{
	}

	public virtual void mouseOver (ClicklableObjectScript sender)
	{
	}

	public virtual void mouseOut (ClicklableObjectScript sender)
	{
	}
}
