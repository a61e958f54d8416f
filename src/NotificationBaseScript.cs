/*
 * Empty MonoBehaviour base with no-op Start and Update; subclasses such as
 * MedalhaNotificationScript add the behaviour.
 */
using UnityEngine;

public class NotificationBaseScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
