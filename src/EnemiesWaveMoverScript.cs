/*
 * Makes the enemies under this transform ride a wave drawn from the tile sprites held by
 * spriteMove. Start collects the qualifying EntityScript objects once. After that, every frame
 * Update replaces only each enemy's y with a height taken from the tiles nearest it in x. That
 * height is a cosine bump of size amplitude, stretched by length and lowered by amplitude, so a
 * point directly over a tile sits at the tile's y plus heightOffset. Objects added under this
 * transform after Start are not moved.
 */
using UnityEngine;

public class EnemiesWaveMoverScript : MonoBehaviour {

	/// <summary>
	/// Supplies tilesSprites, whose x and y positions shape the wave; it must be assigned before
	/// the first Update runs.
	/// </summary>
	public WaveSpritesMover spriteMove;
	public GameObject[] children;
	public float amplitude = 5.5f;
	public float length = 7.0f;
	public float heightOffset;

	// Use this for initialization
	void Start () {
		this.children = new GameObject[this.transform.childCount];

		// Passing true also returns inactive children, so disabled enemies are kept in the list
		// and follow the wave once they are enabled.
		EntityScript[] enemies = this.GetComponentsInChildren<EntityScript>(true);

		// Counting first lets the final array be sized exactly; for example, five entities of
		// which one is a CannonScript give an array of four.
		int validCount = 0;
        for (int i = 0; i < enemies.Length; ++i) {
            if (isValid(enemies[i]))
                ++validCount;
        }

		this.children = new GameObject[validCount];
		int k=0;
		for (int i = 0; i < enemies.Length; ++i) {
			if (isValid(enemies[i])) {
				this.children [k] = enemies [i].gameObject;
				++k;
			}
		}
	}

	/// <summary>
	/// The is checks also reject subclasses of CannonScript and ChildCollider, not only those exact
	/// types.
	/// </summary>
	bool isValid(EntityScript e) {
		
		//ignora objetos filhos, com NoWaveMove, ou Cannons
		if (e != null && e.tag != "NoWaveMove" && !(e is CannonScript) 
			&& !(e is ChildCollider))
		{
			return true;
		} else {
			return false;
		}
	}

	// Update is called once per frame
	void Update () {
		for (int i = 0; i < this.children.Length; ++i) {
			GameObject child = this.children [i];

			// An entry destroyed after Start compares equal to null under Unity's object rules, so
			// it is skipped.
			if(child != null) {
				float height =  getHeightInWaveInterpolated(child.transform.position, child.activeInHierarchy);
				// Only y is replaced and x and z are kept, so anything moving an enemy sideways
				// keeps working.
				child.transform.position = new Vector3(child.transform.position.x, height, child.transform.position.z);
			}

		}
	}

	/// <summary>
	/// Uses only the single nearest tile. Worked example with amplitude 5.5, length 7 and a tile at
	/// x=10, y=0: an enemy at x=10 gets cos(0)*5.5-5.5 = 0, so y = heightOffset. An enemy about 11
	/// units away (7*π/2) gets cos = 0, so y = -5.5 + heightOffset.
	/// </summary>
	public float getHeightInWave(Vector3 pos) {

		//*naive implementation*

		//become childs at same x
		SpriteRenderer child;
		float minimumXValue = float.MaxValue; float minimumXValue2 = float.MaxValue;
		int nearestNeighborIndex = -1;
		for (int i = 0; i < this.spriteMove.tilesSprites.Length; ++i) {
			child = this.spriteMove.tilesSprites [i];
			float rel = Mathf.Abs(child.transform.position.x - pos.x);

			if (minimumXValue > rel) {
				minimumXValue2 = minimumXValue;
				minimumXValue = rel;
				nearestNeighborIndex = i;

			} else if (minimumXValue2 > rel) {
				minimumXValue2 = rel;
			}
		}

		// With an empty tilesSprites no index is found, so the error path is taken and 0 is
		// returned.
		if (nearestNeighborIndex >= 0) {
			child = this.spriteMove.tilesSprites [nearestNeighborIndex];

			//calculate height
			float childHeight = Mathf.Cos((child.transform.position.x - pos.x) / length) * amplitude;
			float parentHeight = child.transform.position.y;
			return parentHeight + childHeight - amplitude + heightOffset;

		} else {
			Debug.LogError ("Should not return 0.0f here (getHeightInWave(Vector3 pos))");
			return 0.0f;
		}
	}

	/**
	 * Only works for the two nearest tiles right now
	 */
	public float getHeightInWaveInterpolated(Vector3 pos, bool print) {

		//become childs at same x
		SpriteRenderer child;
		float minimumXValue = float.MaxValue; float minimumXValue2 = float.MaxValue;
		int nearestNeighborIndex = -1;
		int nearestNeighborIndex2 = -1;
		for (int i = 0; i < this.spriteMove.tilesSprites.Length; ++i) {
			child = this.spriteMove.tilesSprites [i];
			Vector3 childPos = child.transform.position;
			float rel = Mathf.Abs(childPos.x - pos.x);

			// A new closest tile pushes the previous closest into second place, so both indices
			// stay paired with their distances.
			if (minimumXValue > rel) {
				minimumXValue2 = minimumXValue;
				nearestNeighborIndex2 = nearestNeighborIndex;
				minimumXValue = rel;
				nearestNeighborIndex = i;

			} else if (minimumXValue2 > rel) {

				minimumXValue2 = rel;
				nearestNeighborIndex2 = i;
			}
		}

		if (nearestNeighborIndex >= 0) {
			SpriteRenderer childAhead = this.spriteMove.tilesSprites [nearestNeighborIndex];
			SpriteRenderer childBehind = this.spriteMove.tilesSprites [nearestNeighborIndex2];
			Vector3 childAheadPos = childAhead.transform.position;
			Vector3 childBehindPos = childBehind.transform.position;

			float beforeChildHeight = Mathf.Cos((childAheadPos.x - pos.x) / length) * amplitude;
			float afterChildHeight = Mathf.Cos((childBehindPos.x - pos.x) / length) * amplitude;

			// scale is the enemy's distance from the second-nearest tile divided by the gap
			// between the two tiles. Example: nearest tile at x=0, second at x=4, enemy at x=1
			// gives scale = 3/4 = 0.75, so Lerp weights the nearest tile by 0.75.
			float scale = Mathf.Abs(childBehindPos.x - pos.x) / Mathf.Abs(childAheadPos.x - childBehindPos.x);
			float childHeight = Mathf.Lerp(afterChildHeight, beforeChildHeight, scale);
			// Tile y values are blended with the same weight, so the result also follows any
			// difference between the two tiles' own heights.
			float yInterp = Mathf.Lerp(childBehindPos.y, childAheadPos.y, scale);

			return yInterp + childHeight - amplitude + heightOffset;

		} else {
			Debug.LogError ("Should not return 0.0f here (getHeightInWave(Vector3 pos))");
			return 0.0f;
		}
	}
}
