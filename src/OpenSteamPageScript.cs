/*
 * Only in demo mode: the object moves to startPosition and, after 1 second, slides to where it was
 * placed. Clicking it opens url. Outside demo mode it destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenSteamPageScript : MonoBehaviour
{
	private void Start()
	{
		if (DemoManagerScript.isDemo)
		{
			this.finalPosition = base.transform.position;
			base.transform.position = this.startPosition;
			base.StartCoroutine(this.DropdownAnimation());
			return;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator DropdownAnimation()
	{
		yield return new WaitForSeconds(1f);
		// Exact equality ends the loop because MoveTowards lands exactly on the target.
		while (base.transform.position != this.finalPosition)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, this.finalPosition, Time.deltaTime * this.speed);
			yield return null;
		}
		yield break;
	}

	private void OnMouseDown()
	{
		Application.OpenURL(this.url);
	}

	public string url;

	public Vector3 startPosition;

	public float speed;

	private Vector3 finalPosition;
}
