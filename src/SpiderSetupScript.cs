/*
 * Holds references to boss, spider troop, web, mist and wide-screen objects, while its empty Start
 * and Update do nothing with them.
 */
using UnityEngine;

public class SpiderSetupScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public GameObject boss;

	public GameObject spiderTroop;

	public GameObject webLine;

	public GameObject web;

	public GameObject mist;

	public GameObject wideScreenPrefab;
}
