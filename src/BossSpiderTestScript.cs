/*
 * Test harness: until started, it draws an IMGUI form with five text fields, and its Start button
 * spawns the spider prefab at the origin and writes the parsed values into that instance's
 * SpiderBossScript.
 */
using UnityEngine;

public class BossSpiderTestScript : MonoBehaviour {

	public GameObject spiderPrefab;

	public bool started;

	public string rings;
	public string polygonSize;
	public string noiseFactor;
	public string offset;
	public string speed;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {

		if (!started) {
			GUI.Label (new Rect (10, 10, 100, 20), "Rings");
			GUI.Label (new Rect (10, 30, 100, 20), "Polygon Size");
			GUI.Label (new Rect (10, 50, 100, 20), "Offset");
			GUI.Label (new Rect (10, 70, 100, 20), "Noise Factor");
			GUI.Label (new Rect (10, 90, 100, 20), "Boss Speed");

			rings = GUI.TextField (new Rect (100, 10, 100, 20), rings);
			polygonSize = GUI.TextField (new Rect (100, 30, 100, 20), polygonSize);
			offset = GUI.TextField (new Rect (100, 50, 100, 20), offset);
			noiseFactor = GUI.TextField (new Rect (100, 70, 100, 20), noiseFactor);
			speed = GUI.TextField (new Rect (100, 90, 100, 20), speed);



			// GUI.Button returns true only for the click event itself, so one press spawns one
			// spider.
			if (GUI.Button (new Rect (10, 110, 200, 20), "Start")) {
				GameObject spider = Instantiate (spiderPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				SpiderBossScript spiderBoss = spider.GetComponent<SpiderBossScript> ();

				// int.Parse and float.Parse throw on empty or non-numeric text; the spider is
				// already spawned by then, and started stays false.
				spiderBoss.RINGS = int.Parse (rings);
				spiderBoss.POLYGON_SIZE = int.Parse (polygonSize);
				// Noise is typed as a percentage, so "25" becomes 0.25.
				spiderBoss.NOISE_FACTOR = float.Parse (noiseFactor) * 0.01f;
				spiderBoss.WEB_OFFSET = int.Parse (offset);
				spiderBoss.speed = float.Parse (speed);

				started = true;
			}
		} else {
			if (GUI.Button (new Rect (10, 10, 100, 20), "ReStart")) {
			}
		}
	}
}
