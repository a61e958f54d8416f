/*
 * Treats the pool object's children as reusable tsurus. Start registers and hides each child.
 * freeTsuru activates the first available child at the pool's position and calls EndingFree on it.
 * Recycle hides a tsuru, marks it available again and re-parents it under the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndingTsuruPoolScript : MonoBehaviour {

	public GameObject[] freeTsuruPool;
	public Dictionary<GameObject, bool> isProjectilAvailable;

	public Vector3 startPosition;
	public Vector3 minOffset;
	public Vector3 maxOffset;
	
	// Use this for initialization
	void Start ()  {
		freeTsuruPool=new GameObject[transform.childCount];
		
		for(int i=0;i<transform.childCount;i++){
			freeTsuruPool[i]=transform.GetChild(i).gameObject;
			freeTsuruPool[i].GetComponent<FreeTsuruScript>().pool=this.gameObject;
		}
		
		isProjectilAvailable=new Dictionary<GameObject, bool>();
		
		foreach(GameObject projectil in freeTsuruPool){
			isProjectilAvailable.Add(projectil,true);
			projectil.SetActive(false);
		}
	}
	
	public void freeTsuru(){
		foreach(GameObject projectil in freeTsuruPool){
			// When every tsuru is in use, the loop finishes without releasing anything.
			if(projectil!=null && isProjectilAvailable[projectil]){
				projectil.SetActive(true);
				projectil.transform.position=transform.position;

				projectil.GetComponent<FreeTsuruScript>().EndingFree();
				isProjectilAvailable[projectil]=false;
				
				return;
			}
		}
		
		return;
	}
	
	/// <summary>
	/// A tsuru that was not a child at Start gets a dictionary entry here, but freeTsuru never
	/// picks it, because it walks only the array.
	/// </summary>
	public void Recycle(FreeTsuruScript tsuru){
		tsuru.gameObject.SetActive(false);
		tsuru.isFree = false;
		isProjectilAvailable[tsuru.gameObject] = true;
		tsuru.canBeDestroyed = false;
		tsuru.transform.parent = this.transform;
	}
}
