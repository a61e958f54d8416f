/*
 * Holds the anchor points and control handles of a chain of cubic Bezier segments, draws them in
 * the editor and evaluates any segment for the transporter scripts. points.Length - 1 segments are
 * drawn, with segment i using handles 2i and 2i+1, so handles needs two entries per segment.
 */
using UnityEngine;

public class BezierMultiCurveScript : MonoBehaviour
{
	public GameObject[] points;
	public GameObject[] handles;
	
	public enum EModes{
		evRepeat = 0, evPingPong = 1
	}

	public EModes mode;
	
	public GameObject actor;
	private EnemyScript actorScript;
	
	//parameter t iterated in the range[0,1], for each segment S of the line
	public float h;
	private Vector3 currentPointPosition;
	private Vector3 nextPointPosition;
	
	public int currentMovePoint;
	public int nextMovePoint;
	public float speed;
	
	public bool pingPongBack;
	public bool rightToLeft;

	private int currentPoint;
	private float c;
	private Vector3 q0;
	private Vector3 q1;

	public Color color;
	
	void Awake ()
	{
		// True when the first point lies further right in X than the last; both transporters read
		// it to mirror their object.
		rightToLeft = this.points[0].transform.position.x > this.points[this.points.Length-1].transform.position.x;
	}
	
	void Start ()
	{
	}

	void FixedUpdate(){
	}
 	
	void OnDrawGizmos()
	{
		foreach (GameObject point in points) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere (point.transform.position, 10);
		}

		foreach (GameObject handle in handles) {
			Gizmos.color = Color.blue;
			Gizmos.DrawCube(handle.transform.position, new Vector3(20, 20, 20));
		}

		currentPoint = 0;
		while (currentPoint < this.points.Length - 1) {
			Gizmos.color = Color.blue;

			//draw curve
			c = 0;
			q0 = CalculateBezierPoint (c, this.points [currentPoint].transform.position, 
				this.handles [currentPoint * 2].transform.position, this.handles[currentPoint * 2 + 1].transform.position, 
				this.points [currentPoint + 1].transform.position);
			// Each segment is drawn as a polyline of samples 0.01 apart in t.
			while (c <= 1) {
				c += 0.01f;
				q1 = CalculateBezierPoint (c, this.points [currentPoint].transform.position, 
					this.handles [currentPoint * 2].transform.position, this.handles[currentPoint * 2 + 1].transform.position, 
					this.points [currentPoint + 1].transform.position);
				Gizmos.DrawLine (q0, q1);
				q0 = q1;
			}
			//draw handlers
			Gizmos.color = Color.cyan;
			Gizmos.DrawLine (this.points [currentPoint].transform.position, this.handles [currentPoint * 2].transform.position);
			Gizmos.DrawLine (this.points [currentPoint + 1].transform.position, this.handles [currentPoint * 2 + 1].transform.position);

			currentPoint++;
		}
	}
	
	/// <summary>
	/// Cubic Bezier in Bernstein form: (1-t)^3 p0 + 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3 p3. At t =
	/// 0.5 the weights are 0.125, 0.375, 0.375 and 0.125. Values of t outside [0,1] extrapolate
	/// past the ends.
	/// </summary>
	public Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	 {
	 	float u = 1 - t;
	 	float tt = t * t;
	 	float uu = u * u;
	 	float uuu = uu * u;
	 	float ttt = tt * t;
	 	
	 	Vector3 p = uuu * p0; //first term
	 	p += 3 * uu * t * p1; //second term
	 	p += 3 * u * tt * p2; //third term
	 	p += ttt * p3; //fourth term
	 	
	 	return p;
	 }
}
