/*
 * Keeps the object's children as a reusable pool registered in the static instance. Start collects
 * the children, marks each one available and deactivates it. freeTsuru activates the first
 * available entry at startPosition and calls its Free, and Recycle deactivates an entry and marks
 * it available again.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeTsuruPoolScript : MonoBehaviour
{
	private void Start()
	{
		// The static reference is overwritten by whichever pool runs Start last.
		FreeTsuruPoolScript.instance = this;
		// The array is filled before Free detaches children, so later reparenting does not change
		// the pool contents.
		this.freeTsuruPool = new GameObject[base.transform.childCount];
		for (int i = 0; i < base.transform.childCount; i++)
		{
			this.freeTsuruPool[i] = base.transform.GetChild(i).gameObject;
		}
		this.isProjectilAvailable = new Dictionary<GameObject, bool>();
		GameObject[] array = this.freeTsuruPool;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			this.isProjectilAvailable.Add(gameObject, true);
			gameObject.SetActive(false);
		}
	}

	public void freeTsuru()
	{
		GameObject[] array = this.freeTsuruPool;
		int i = 0;
		while (i < array.Length)
		{
			GameObject gameObject = array[i];
			// Destroyed entries compare equal to null in Unity and are skipped. If no entry is
			// available, the call does nothing.
			if (!(gameObject == null) && this.isProjectilAvailable[gameObject])
			{
				gameObject.SetActive(true);
				gameObject.transform.position = this.startPosition;
				gameObject.GetComponent<FreeTsuruScript>().Free();
				this.isProjectilAvailable[gameObject] = false;
				return;
			}
			i++;
		}
	}

	public void Recycle(FreeTsuruScript tsuru)
	{
		tsuru.gameObject.SetActive(false);
		tsuru.isFree = false;
		tsuru.canBeDestroyed = false;
		// A tsuru that is not in the pool is added to the dictionary here but not to the array, so
		// freeTsuru never hands it out.
		this.isProjectilAvailable[tsuru.gameObject] = true;
	}

	public static FreeTsuruPoolScript instance;

	public GameObject[] freeTsuruPool;

	public Dictionary<GameObject, bool> isProjectilAvailable;

	public Vector3 startPosition;
}
