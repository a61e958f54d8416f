using UnityEngine;
// This script takes a viewportPoint and sets the transform to this point in world coordinates.
[ExecuteInEditMode]
public class ViewportPositioner: MonoBehaviour {

    // X and Y viewport posistions
    public float viewportPositionX;
    public float viewportPositionY;

    void Start(){
    }


    /// <summary>
    /// Maps viewport 0..1 to world space from the top-right corner, which assumes the camera is
    /// centred at the origin. For example, 0.75 with a corner x of 400 gives (1.5-1)*400 = 200.
    /// Runs in edit mode too.
    /// </summary>
    void updatePosition(){
        var bottomRightPosition = Camera.main.ViewportToWorldPoint(Vector3.one);
        var viewportVector = new Vector3(
                (2.0f*viewportPositionX-1.0f)*bottomRightPosition.x,
                (2.0f*viewportPositionY-1.0f)*bottomRightPosition.y,
                transform.position.z);
        transform.position = viewportVector;
    }

    void Awake(){
      updatePosition();
    }
    
    // Update is called once per frame
    void Update () {
      updatePosition();
    }
}
