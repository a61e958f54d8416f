/*
 * Keeps waypoints and a queue of indices into them, and moves the object toward nextStep each time
 * move is called. Callers fill path with indices and set nextStep; getClosestPoint and
 * drawDebugPath work from the same points.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class BaseSpiderScript : EnemyScript
{

	public Vector2[] points;
	public ArrayList path; 

	public float speed;
	public Vector2 nextStep;

	protected override void onEnemyInit()
	{
		this.path = new ArrayList();
	}

	public void goToPoint(Vector3 point){
		transform.position = new Vector3(point.x,point.y,transform.position.z); 
	}

	public bool move ()
	{
		// An empty path counts as arrived, so move returns true.
		if (this.path.Count <= 0) {
			return true;
		}
		transform.position = Vector3.MoveTowards(transform.position, this.nextStep, this.speed * Time.deltaTime);

		// Within 0.1 of nextStep the head index is dropped; true means a further step was loaded,
		// while reaching the last point returns false.
		if (Vector3.Distance (transform.position, this.nextStep) < 0.1) {
			this.path.RemoveAt (0);
			if(this.path.Count > 0)
			{
				nextStep = points [(int)this.path [0]];
				return true;
			}
		}
		return false;

	}

	protected Vector2 getClosestPoint(Vector3 point)
	{
		Vector2 closest = Vector2.zero;
		float minDistance = float.MaxValue;

		for(int i = 0; i < points.Length; i ++)
		{
			float distance = Vector3.Distance(point, points[i]);
			if(distance < minDistance)
			{
				minDistance = distance;
				closest = points[i];
			}
		}
		return closest;
	}

	protected void drawDebugPath()
	{
		Debug.DrawLine(this.nextStep, this.transform.position, Color.magenta);
		for(int i = 1; i < path.Count; i ++)
		{
			if((int)path[i] != -1 && (int)path[i-1] != -1)
				Debug.DrawLine(points[(int)path[i]],points[(int)path[i-1]],Color.blue);
		}
	}

}
