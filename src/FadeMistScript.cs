/*
 * Trigger that starts the forest stage's mist fade-out when fired.
 */
using UnityEngine;

public class FadeMistScript : TriggerBaseScript
{
	public ForestStageScript forest;

	protected override void onTriggered()
	{
		forest.setFadeoutMist ();
	}
}
