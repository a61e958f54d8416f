/*
 * Moves its GameObject along the segments of a multi-segment cubic Bezier curve held by a
 * BezierMultiCurveScript, one step per call of updatePositionOnLine. The parameter h runs from 0
 * to 1 over the current segment. When h passes 1, the segment index advances (repeat) or the
 * direction flips at the ends (ping-pong), and the excess of h carries into the new segment.
 * forwardMovement and backwardMovement advance h either by a fixed amount or by searching for the
 * increments that cover speed times frame time, then place the object in the XY plane and let
 * updateAngle turn it. Start or init must run first so the curve and the first position are set.
 */
using UnityEngine;

public class BezierLineTransporter : MonoBehaviour {


	public enum EModes{
		evRepeat = 0, evPingPong = 1
	}
	
	public enum ETranslationMode{
		evPercent = 0, evDistance = 1
	}

	public enum EAngleModes{
		evStatic = 0, evAdaptAngle = 1, evPerpendicular = 2
	}

	public EModes mode;

	public EAngleModes angleMode;

	public ETranslationMode translationMode;
	
	public GameObject lineObject;
	/// <summary>
	/// Segment i of this curve has points[i] and points[i+1] as ends and handles[2i] and
	/// handles[2i+1] as control points.
	/// </summary>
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

	public float initialStep;

	public float step;

	public float totalDistance;

	
	// Use this for initialization
	void Start () {

		// Percent mode adds speed itself to h, so step matters only in distance mode.
		if (this.translationMode.Equals(ETranslationMode.evPercent)) {
			step = 0.01f;
		} else {
			step = initialStep;
		}

		bezierCurve = lineObject.GetComponent<BezierMultiCurveScript>();
		currentMovePoint = 0;
		nextMovePoint = currentMovePoint + 1;
		pingPongBack = false;

		h = 0;
		currentPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 
			bezierCurve.handles[currentMovePoint*2].transform.position, bezierCurve.handles[currentMovePoint*2+1].transform.position, 
			bezierCurve.points[currentMovePoint+1].transform.position);
	}
	
	/// <summary>
	/// Resets to the start of segment 0 as Start does, then mirrors the object on a right-to-left
	/// curve and gives it an initial tilt in adapt-angle mode.
	/// </summary>
	public void init(){
		bezierCurve = lineObject.GetComponent<BezierMultiCurveScript>();
		currentMovePoint = 0;
		nextMovePoint = currentMovePoint + 1;
		pingPongBack = false;
		
		h = 0;
		currentPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 

		bezierCurve.handles[currentMovePoint*2].transform.position, bezierCurve.handles[currentMovePoint*2+1].transform.position, 
			bezierCurve.points[currentMovePoint+1].transform.position);
		// A 180 degree turn about Y mirrors the object to face along a curve whose first point
		// lies right of its last.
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
				
				if(h <= 1){ 
					forwardMovement(speed);
				}
				else{
				
				// Wraps to segment 0 after the last one: with 4 points (3 segments), index 2
				// becomes (2+1) % 3 = 0. h-- keeps the overshoot, so h = 1.03 resumes at 0.03.
				currentMovePoint = (currentMovePoint + 1) % (bezierCurve.points.Length-1);
					nextMovePoint = currentMovePoint + 1;
					h--;
					currentPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 
						bezierCurve.handles[currentMovePoint*2].transform.position, bezierCurve.handles[currentMovePoint*2+1].transform.position, 
						bezierCurve.points[currentMovePoint+1].transform.position);
					
					forwardMovement(speed);
				}
				break;
				
			case EModes.evPingPong:
				
				if(pingPongBack == false)
				{
					
					if(h <= 1){
						forwardMovement(speed);
					}
					else{
						currentMovePoint = currentMovePoint + 1;
						// Past the last segment the object turns around: currentMovePoint becomes
						// the last point and nextMovePoint the one before it.
						if(currentMovePoint >= bezierCurve.points.Length - 1)
						{
							pingPongBack = true;
							h--;
							currentMovePoint = bezierCurve.points.Length - 1;
							nextMovePoint = currentMovePoint - 1;
							// Backward travel uses the same segment with its control points in
							// reverse order, so h from 0 to 1 runs from points[currentMovePoint]
							// back to points[nextMovePoint].
							currentPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 
							bezierCurve.handles[nextMovePoint*2+1].transform.position, bezierCurve.handles[nextMovePoint*2].transform.position, 
							bezierCurve.points[nextMovePoint].transform.position);
						
						backwardMovement(speed);
					}
					else
					{
					h--;
							nextMovePoint = currentMovePoint + 1;
					
					currentPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 
						bezierCurve.handles[currentMovePoint*2].transform.position, bezierCurve.handles[currentMovePoint*2+1].transform.position, 
						bezierCurve.points[currentMovePoint+1].transform.position);
						forwardMovement(speed);
					}
				}
				}
				else{
					
					if(h <= 1){
						backwardMovement(speed);
					}
					else{
						currentMovePoint = currentMovePoint - 1;
						if(currentMovePoint <= 0)
						{
							pingPongBack = false;
							h--;
							currentMovePoint = 0;
							nextMovePoint = currentMovePoint + 1;
							currentPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 
							bezierCurve.handles[currentMovePoint*2].transform.position, bezierCurve.handles[currentMovePoint*2+1].transform.position,
							bezierCurve.points[currentMovePoint+1].transform.position);
				
						forwardMovement(speed);
					}
					else
					{
						h--;
						nextMovePoint = currentMovePoint - 1;
						
						currentPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 
							bezierCurve.handles[nextMovePoint*2+1].transform.position, bezierCurve.handles[nextMovePoint*2].transform.position, 
							bezierCurve.points[nextMovePoint].transform.position);
						backwardMovement(speed);
						}
					}
				}
				break;
		}
	}

	//amount is a percentage factor [0,1] to move in the current segment of Bezier interpolation
	private void forwardMovement(float speed){
		// Percent mode adds speed to h once; distance mode adds step repeatedly until the XY path
		// walked this frame is within 0.01 of speed times Time.deltaTime, or beyond it.
		switch (translationMode) {
		case ETranslationMode.evPercent:
			h += speed;
			nextPointPosition = bezierCurve.CalculateBezierPoint (h, bezierCurve.points [currentMovePoint].transform.position, 
			bezierCurve.handles [currentMovePoint * 2].transform.position, bezierCurve.handles [currentMovePoint * 2 + 1].transform.position, 
			bezierCurve.points [nextMovePoint].transform.position);
			// The object is pulled only part of the way toward the new curve point, by a factor of
			// speed times frame time, while currentPointPosition then jumps to that point in full.
			Vector3 interpolatedPoint = Vector3.Lerp (currentPointPosition, nextPointPosition, speed * Time.deltaTime);
			// Z is forced to 0 so the object stays in the XY plane.
			transform.position = new Vector3 (interpolatedPoint.x, interpolatedPoint.y, 0);
				
			updateAngle();
			currentPointPosition = nextPointPosition;
            break;
		case ETranslationMode.evDistance:
			// Path length to cover this frame, e.g. speed 200 at 0.02 s gives 4 units.
			totalDistance = speed * Time.deltaTime;
			Debug.Log(speed);
	
			float covered = 0; 
			
			Vector3 previousInterationPointPosition = transform.position;
	
			bool firstTime = true;
			
			while(Mathf.Abs(totalDistance - covered) > 0.01f){
				
				if (covered > totalDistance) {
					break;
				}
				
				h += step;
				nextPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 

				    bezierCurve.handles[currentMovePoint*2].transform.position, bezierCurve.handles[currentMovePoint*2+1].transform.position, 
				    bezierCurve.points[nextMovePoint].transform.position);

				// Distance between consecutive samples is measured with z dropped, so depth
				// differences do not count.
				covered += Vector3.Distance(new Vector3(previousInterationPointPosition.x, previousInterationPointPosition.y, 0), 
				    new Vector3(nextPointPosition.x, nextPointPosition.y, 0));;
				previousInterationPointPosition = nextPointPosition;
				if (firstTime) {
					firstTime = false;
					// If the very first sample already overshoots, step is halved; step is a
					// field, so the smaller value stays for later frames.
					if (covered > totalDistance) {
						step = step/2;
					}
				}
				// Once step falls below 0.0001 it is reset to 0.01; speed is the value parameter,
				// so scaling it affects only this call.
				if (step < 0.0001) {
					speed *= 10;
					step = 0.01f;
				}
			}
			
			// The object lands on the last sample, which can lie past the target distance.
			transform.position = new Vector3(previousInterationPointPosition.x, previousInterationPointPosition.y, 0);
			updateAngle();
			currentPointPosition = nextPointPosition;
			break;
		}
	}

	/// <summary>
	/// Mirrors forwardMovement with the segment's control points reversed, running from
	/// points[currentMovePoint] toward points[nextMovePoint].
	/// </summary>
	private void backwardMovement(float speed){

		switch (translationMode) {
	case ETranslationMode.evPercent:
		// Uses speed as the h increment in percent mode, like forwardMovement.
		h += speed;
		nextPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 
		bezierCurve.handles[nextMovePoint*2+1].transform.position, bezierCurve.handles[nextMovePoint*2].transform.position, 
		bezierCurve.points[nextMovePoint].transform.position);
		Vector3 interpolatedPoint = Vector3.Lerp(currentPointPosition, nextPointPosition, speed * Time.deltaTime);
		transform.position = new Vector3(interpolatedPoint.x, interpolatedPoint.y, 0);
		
		updateAngle();
		currentPointPosition = nextPointPosition;

		break;
		case ETranslationMode.evDistance:
		// This local hides the totalDistance field, which keeps its value from forward movement;
		// the loop tolerance here is 0.1 instead of 0.01.
		float totalDistance = speed * Time.deltaTime;
			
			
		float covered = 0; 
		
		Vector3 previousInterationPointPosition = transform.position;
			
		bool firstTime = true;
			
		while(Mathf.Abs(totalDistance - covered) > 0.1f){
				
			if (covered > totalDistance) {
				break;
			}
				
			h += step;
			nextPointPosition = bezierCurve.CalculateBezierPoint(h, bezierCurve.points[currentMovePoint].transform.position, 

			    bezierCurve.handles[nextMovePoint*2+1].transform.position, bezierCurve.handles[nextMovePoint*2].transform.position, 
			    bezierCurve.points[nextMovePoint].transform.position);
				
			covered += Vector3.Distance(new Vector3(previousInterationPointPosition.x, previousInterationPointPosition.y, 0), 
			    new Vector3(nextPointPosition.x, nextPointPosition.y, 0));;
			previousInterationPointPosition = nextPointPosition;
			if (firstTime) {
				firstTime = false;
				if (covered > totalDistance) {
					step = step/2;
				}
			}
			if (step < 0.0001) {
				speed *= 10;
				step = 0.01f;
			}
		}

		Debug.Log("volta : " + covered + " " + totalDistance+ " " + step);
		transform.position = new Vector3(previousInterationPointPosition.x, previousInterationPointPosition.y, 0);
		updateAngle();
		currentPointPosition = nextPointPosition;
		break;
		}

	}

	/// <summary>
	/// Turns the object about Z to the direction from the previous cached curve point to the new
	/// one, e.g. a step of (1,1) gives atan2 = 45 degrees, then flips it 180 degrees about X.
	/// </summary>
	void followLineInclination(){
		//calculate vector from current position to next position to update this objects angle
		Vector3 pos = nextPointPosition - currentPointPosition;
		float angle = (float) Mathf.Atan2(pos.y,pos.x)*180/Mathf.PI;

		transform.rotation = Quaternion.identity;
		transform.Rotate(Vector3.forward, angle);
		transform.Rotate(Vector3.right, 180f);
	}

	/// <summary>
	/// Sets the Z Euler angle to the angle between the world X axis and the vector from the
	/// segment's first handle to its start point. The cross product's z equals that vector's y, so
	/// the angle is negative when the vector points below the X axis. X and Y angles are kept.
	/// </summary>
	void getLineInclination(){
		//calculate vector from current position to next position to update this objects angle
		Vector3 pos = bezierCurve.points[currentMovePoint].transform.position - bezierCurve.handles[currentMovePoint*2].transform.position;

		Vector3 up = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y, Vector3.Angle (Vector3.right, pos) * Mathf.Sign ( Vector3.Cross (Vector3.right, pos).z));
		transform.eulerAngles = up;
	}
	
	public Vector3 getDistanceToPoint01(){
		Vector3 dist = this.transform.position - this.bezierCurve.points [0].transform.position;
		
		return dist;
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
			// rotation.y is the quaternion component, not an Euler angle; it is nonzero after a
			// turn about Y such as init's 180 degree flip, and then the quarter turn goes the
			// other way.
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
