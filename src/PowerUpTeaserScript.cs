/*
 * Teaser scene in which each shotObject has a PowerUpRouletteScript child and an exSpriteFont
 * label. When any roulette object is destroyed, the other shotObjects slide down and the logo
 * moves up. The chosen label moves to (0, 170, 0) and scales to 1. Pressing R reloads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PowerUpTeaserScript : MonoBehaviour
{
	private void Start()
	{
		this.hasEnded = false;
		this.powerups = new GameObject[this.shotObjects.Length];
		this.labels = new GameObject[this.shotObjects.Length];
		for (int i = 0; i < this.shotObjects.Length; i++)
		{
			// Each shotObject must have both child components, or this line throws.
			this.powerups[i] = this.shotObjects[i].GetComponentInChildren<PowerUpRouletteScript>().gameObject;
			this.labels[i] = this.shotObjects[i].GetComponentInChildren<exSpriteFont>().gameObject;
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.R))
		{
			// The reload works even after the sequence has ended.
			SceneManager.LoadScene("PowerUpTeaser");
		}
		if (this.hasEnded)
		{
			return;
		}
		// The loop keeps going after hasEnded is set, so two entries destroyed in the same frame
		// each start a coroutine.
		for (int i = 0; i < this.powerups.Length; i++)
		{
			if (this.powerups[i] == null)
			{
				base.StartCoroutine(this.dismissPowerUps(i));
				this.hasEnded = true;
			}
		}
	}

	private IEnumerator dismissPowerUps(int index)
	{
		GameObject finallabel = this.labels[index];
		bool finished = false;
		base.StartCoroutine(this.showChosenWeapon(index));
		while (!finished)
		{
			for (int j = 0; j < this.shotObjects.Length; j++)
			{
				if (j != index)
				{
					// Non-chosen objects move down at 200 units per second.
					this.shotObjects[j].transform.Translate(Vector3.down * 200f * Time.deltaTime);
				}
			}
			this.logo.transform.Translate(Vector3.up * 200f * Time.deltaTime);
			if (this.logo.transform.position.y < -100f)
			{
				finished = true;
			}
			yield return null;
		}
		yield return null;
	}

	private IEnumerator showChosenWeapon(int index)
	{
		bool finished = false;
		while (!finished)
		{
			// The label moves at 200 units/s and its scale at 0.75/s. The loop ends when both are
			// within 0.1 of their targets.
			this.labels[index].transform.position = Vector3.MoveTowards(this.labels[index].transform.position, new Vector3(0f, 170f, 0f), Time.deltaTime * 200f);
			this.labels[index].GetComponent<exSpriteFont>().scale = Vector2.MoveTowards(this.labels[index].GetComponent<exSpriteFont>().scale, Vector2.one, Time.deltaTime * 0.75f);
			if (Vector3.Distance(this.labels[index].transform.position, new Vector3(0f, 170f, 0f)) < 0.1f && Vector2.Distance(this.labels[index].GetComponent<exSpriteFont>().scale, Vector2.one) < 0.1f)
			{
				finished = true;
			}
			yield return null;
		}
		yield return null;
	}

	public GameObject[] shotObjects;

	private GameObject[] powerups;

	private GameObject[] labels;

	public GameObject logo;

	private bool hasEnded;
}
