/*
 * Moves its GameObject along a BezierMultiCurveScript curve by jumping between precomputed points
 * instead of evaluating the curve on each update. Start builds discretePoints, either parsed from
 * a text asset or sampled so that consecutive points lie about speed times Time.deltaTime apart in
 * XY. updatePositionOnLine then moves one index per call, wrapping in repeat mode or reversing at
 * the ends in ping-pong mode. useGlobal selects world or local coordinates for both sampling and
 * placement. createDiscretePointsFile writes the same sampling to a file in the format
 * readDiscretePointsFile parses.
 */
using UnityEngine;

public class BezierTransporterScript : MonoBehaviour {

	public enum EModes{
		evRepeat = 0, evPingPong = 1
	}

	public enum EAngleModes{
		evStatic = 0, evAdaptAngle = 1, evPerpendicular = 2
	}

	public EModes mode;

	public EAngleModes angleMode;
	
	public GameObject lineObject;
	protected BezierMultiCurveScript bezierCurve;
	
	//parameter t iterated in the range[0,1], for each segment S of the line
	public float h;
	private Vector3 currentPointPosition;
	private Vector3 nextPointPosition;
	
	public int currentMovePoint;
	public int nextMovePoint;
	public float speed;
	
	public bool pingPongBack;

	public float angleOffset;

	public float angleMaxDelta;

	public float initialStep;

	public float step;

	public float totalDistance;

	public bool useGlobal;

	public TextAsset discretePointsSource;
	[HideInInspector]
	public System.Collections.Generic.List<Vector3> discretePoints;

	// Use this for initialization
	void Start () {

		step = initialStep;

		discretePoints = new System.Collections.Generic.List<Vector3>();

		// An unset angleMaxDelta of 0 defaults to at most 15 degrees of turn per move.
		if (angleMaxDelta == 0f) {
			angleMaxDelta = 15f;
		}

		if (lineObject) {
			bezierCurve = lineObject.GetComponent<BezierMultiCurveScript>();
			currentMovePoint = 0;
			nextMovePoint = currentMovePoint + 1;
			pingPongBack = false;
			
			h = 0;

			if (!useGlobal) {
				currentPointPosition = bezierCurve.CalculateBezierPoint (h, bezierCurve.points [currentMovePoint].transform.localPosition, 
				bezierCurve.handles [currentMovePoint * 2].transform.localPosition, bezierCurve.handles [currentMovePoint * 2 + 1].transform.localPosition, 
				bezierCurve.points [currentMovePoint + 1].transform.localPosition);
			} else {
				currentPointPosition = bezierCurve.CalculateBezierPoint (h, bezierCurve.points [currentMovePoint].transform.position, 
				bezierCurve.handles [currentMovePoint * 2].transform.position, bezierCurve.handles [currentMovePoint * 2 + 1].transform.position, 
				bezierCurve.points [currentMovePoint + 1].transform.position);
			}
			
			//calculate all discrete points
			totalDistance = speed * Time.deltaTime;

			// Point spacing comes from totalDistance, i.e. speed times the frame time at the
			// moment Start runs; a source file skips sampling entirely.
			if (this.discretePointsSource != null) {
				discretePoints = this.readDiscretePointsFile();
			} else {
				discretePoints = discretizeBezierCurve ();
			}


			// Sampling advanced the segment indices, so they are reset; from here on they index
			// discretePoints, not curve segments.
			currentMovePoint = 0;
			nextMovePoint = currentMovePoint + 1;
		}
	}
	
	public void init(){

		if (lineObject) {
			bezierCurve = lineObject.GetComponent<BezierMultiCurveScript>();
		}

		currentMovePoint = 0;
		nextMovePoint = currentMovePoint + 1;
		pingPongBack = false;
		
		// init does not build discretePoints; in adapt-angle mode followLineInclination reads
		// them, so Start must have filled them first.
		if (bezierCurve.rightToLeft) {
			this.transform.rotation = Quaternion.identity;
			this.transform.Rotate(Vector3.up, 180f);
		}

		if (angleMode.Equals(EAngleModes.evAdaptAngle)) {
			followLineInclination();
		}
	}
	
	public void updatePositionOnLine(){
		
		switch(mode){
		
		case EModes.evRepeat:

				forwardMovement();

				// With 5 points, after moving to index 3 the next index is (3+1) % 4 = 0.
				nextMovePoint = (currentMovePoint + 1) % (discretePoints.Count-1);

				break;
				
			case EModes.evPingPong:
				
				if(pingPongBack == false)
				{			
				if (nextMovePoint < discretePoints.Count) {
					forwardMovement();
					nextMovePoint = currentMovePoint + 1;
				}
				else {
					// At the end, steps back one index because currentMovePoint already sits on
					// the last point.
					nextMovePoint = currentMovePoint - 1;
					forwardMovement();
					pingPongBack = true;
				}
				}
				else{
				
				// Travels backward until nextMovePoint drops below 0, then steps forward once and
				// resumes forward travel.
				if (nextMovePoint >= 0) {
					forwardMovement();
					nextMovePoint = currentMovePoint - 1;
				}
				else {
					nextMovePoint = currentMovePoint + 1;
					forwardMovement();
					pingPongBack = false;
				}
				}
				break;
		}
	}

	//moves to the next discrete point of the curve
	private void forwardMovement(){
		// Places the object on discretePoints[nextMovePoint] but keeps its own z, and turns it
		// using the current and next points before currentMovePoint advances.
		if (!useGlobal) {
			float zDepth = this.transform.localPosition.z;
			transform.localPosition = this.discretePoints [nextMovePoint];
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, zDepth);
		} else {
			float zDepth = this.transform.position.z;
			transform.position = this.discretePoints [nextMovePoint];
			transform.position = new Vector3(transform.position.x, transform.position.y, zDepth);
		}

		this.updateAngle ();
		currentMovePoint = nextMovePoint;
	}

	/// <summary>
	/// Samples from the current h, segment indices, step and totalDistance, so the file matches
	/// Start's sampling only when those are in the same state; writes one "x y z" line per point
	/// under Assets/Resources, named after the GameObject.
	/// </summary>
	public void createDiscretePointsFile(){
		System.Collections.Generic.List<Vector3> discretePoints = this.discretizeBezierCurve ();
		System.IO.StreamWriter myFile = System.IO.File.CreateText("Assets\\Resources\\bezier"+base.gameObject.name+".txt");

		foreach (Vector3 point in discretePoints) {
			myFile.WriteLine("{0} {1} {2}", point.x, point.y, point.z);
		}
		myFile.Close();
	}

	/// <summary>
	/// Each line needs three space-separated numbers; reading stops at the first empty line, such
	/// as the one after a trailing newline.
	/// </summary>
	System.Collections.Generic.List<Vector3> readDiscretePointsFile(){

		System.Collections.Generic.List<Vector3> discretePoints = new System.Collections.Generic.List<Vector3>();

		string[] lines = this.discretePointsSource.text.Split('\n');

		foreach (string line in lines) {
			if(line.Equals(string.Empty))
				break;

			string[] points = line.Split(' ');

			float posX = float.Parse(points[0]);
			float posY = float.Parse(points[1]);
			float posZ = float.Parse(points[2]);

			Vector3 newPoint = new Vector3(posX,posY,posZ);
			discretePoints.Add(newPoint);
		}

		return discretePoints;
	}

	/// <summary>
	/// Walks the curve segment by segment, adding step to h until the XY length since the last
	/// stored point is within 0.01 of totalDistance or beyond it, then stores that sample. When h
	/// reaches 1 the next segment starts at h 0. This changes h, step and the segment indices.
	/// </summary>
	System.Collections.Generic.List<Vector3> discretizeBezierCurve(){
		System.Collections.Generic.List<Vector3> discretePoints = new System.Collections.Generic.List<Vector3>();

		//push start point of curve
		discretePoints.Add (currentPointPosition);

		Vector3 previousInterationPointPosition = currentPointPosition;

		while (currentMovePoint < bezierCurve.points.Length - 1 && h < 1) {

				float covered = 0; 
				
				bool firstTime = true;
				// firstTime forces at least one sample per stored point, even when totalDistance
				// is 0.
				while(firstTime || Mathf.Abs(totalDistance - covered) > 0.01f){
					
					if (covered > totalDistance) {
						break;
					}
					
					h += step;
					if (!useGlobal) {
						nextPointPosition = bezierCurve.CalculateBezierPoint (h, bezierCurve.points [currentMovePoint].transform.localPosition, 
	                		bezierCurve.handles [currentMovePoint * 2].transform.localPosition, bezierCurve.handles [currentMovePoint * 2 + 1].transform.localPosition, 
	                		bezierCurve.points [nextMovePoint].transform.localPosition);
					} else {
						nextPointPosition = bezierCurve.CalculateBezierPoint (h, bezierCurve.points [currentMovePoint].transform.position, 
	                		bezierCurve.handles [currentMovePoint * 2].transform.position, bezierCurve.handles [currentMovePoint * 2 + 1].transform.position, 
	                		bezierCurve.points [nextMovePoint].transform.position);
					}
					
					covered += Vector3.Distance(new Vector3(previousInterationPointPosition.x, previousInterationPointPosition.y, 0), 
				    	new Vector3(nextPointPosition.x, nextPointPosition.y, 0));;
					previousInterationPointPosition = nextPointPosition;
					if (firstTime) {
						firstTime = false;
						// An overshoot on the first sample halves step, and the halved value
						// carries over to later points and segments.
						if (covered > totalDistance) {
							step = step/2;
						}
					}
					if (step < 0.0001) {
						step = 0.01f;
					}
				}

				discretePoints.Add(previousInterationPointPosition);
			
			covered = 0;

			// The segment boundary is checked only after a point is stored, so the last point of a
			// segment comes from h at or above 1.
			if (h >= 1) {
				currentMovePoint = currentMovePoint + 1;
				nextMovePoint = nextMovePoint + 1;
				h = 0;
			}
		}

		return discretePoints;
	}

	/// <summary>
	/// The X flips undo and redo the 180 degree flip so the current Z tilt can be read; the tilt
	/// then moves toward the target by at most angleMaxDelta, e.g. from 0 toward 40 with 15 gives
	/// 15.
	/// </summary>
	void followLineInclination(){
		//calculate vector from current position to next position to update this objects angle
		Vector3 pos = discretePoints[nextMovePoint] - discretePoints[currentMovePoint];
		float angle = (float) Mathf.Atan2(pos.y,pos.x)*180/Mathf.PI;

		//workaround to invert after rotation on right-left curve
		transform.Rotate(Vector3.right, 180f);

		float curTilt = transform.eulerAngles.z;
		transform.rotation = Quaternion.identity;

		//manage angle delta to simulate smoothness
		float angleDelta = Mathf.MoveTowardsAngle(curTilt, angle, angleMaxDelta);
		transform.Rotate(Vector3.forward, angleDelta);
		transform.Rotate(Vector3.right, 180f);
	}

	/// <summary>
	/// Uses the vector from the next point back to the current one, so the angle points against the
	/// direction of travel; only the local Z Euler angle changes.
	/// </summary>
	void getLineInclination(){
		//calculate vector from current position to next position to update this objects angle
		Vector3 pos = discretePoints[currentMovePoint] - discretePoints[nextMovePoint];

		Vector3 up = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, Vector3.Angle (Vector3.right, pos) * Mathf.Sign ( Vector3.Cross (Vector3.right, pos).z));
		transform.localEulerAngles = up;
	}

	//UPDATE ORIENTATION ANGLE
	void updateAngle(){
		switch (angleMode) {
			
		case EAngleModes.evAdaptAngle:
			followLineInclination();
			transform.Rotate(Vector3.forward, angleOffset);
			break;
			
		case EAngleModes.evPerpendicular:
		getLineInclination();
			if(transform.rotation.y != 0){
				transform.Rotate(Vector3.forward, 90);
			}
			else{
				transform.Rotate(Vector3.forward, -90);
			}
			break;
			
		case EAngleModes.evStatic:
			break;
		}
	}

}
