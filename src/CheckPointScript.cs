/*
 * Trigger that records a checkpoint on the main stage when fired, and draws a checkpoint icon
 * gizmo in the editor.
 */
using UnityEngine;

public class CheckPointScript : TriggerBaseScript
{
	public GameObject frameSprite;
	public float rotateSpeed;

	public AudioClip audioClip;

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, "checkpoint.png", false);
	}

	protected override void onTriggered()
	{
		MainStageScript.instance.setCheckPoint();
	}
}
