/*
 * Zooms the orthographic main camera with a two-finger pinch while no pan or rotation is in
 * progress. In each frame with two touches, a finger that begins or rests re-bases touchDist, the
 * distance between the touches in screen-normalized units. When both fingers move, the new
 * distance is compared with touchDist, and the camera size changes by ten times the difference,
 * clamped between 2 and maxSize. SetVariance and SetMaxSize adjust tuning fields from outside.
 */
using UnityEngine;

[System.Serializable]
public class PinchZoom : MonoBehaviour {
	private RaycastHit hit0;
	private RaycastHit hit1;
	private int speed = 15;
	private Camera cam;
	private float minPinchSpeed = 5.0f;
	private float varianceInDistances = 5.0f;
	private float touchDelta = 0.0f;
	private Vector2 prevDist = new Vector2(0,0);
	private Vector2 curDist = new Vector2(0,0);
	private float speedTouch0 = 0.0f;
	private float speedTouch1 = 0.0f;
	private GlobalVariables global;
	private double size;
	private float minSize;
	private float maxSize = 20f;
	private double dir = 0.05f;
    private float touchDist;
    private ZoomBG bg;
    private Vector3 mouseOrigin;

	public virtual void Start (){
		cam = (Camera) GameObject.FindWithTag("MainCamera").GetComponent(typeof(Camera));
		global = (GlobalVariables) GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	/// <summary>
	/// Android gets variance 1.25 and speed 20, and WinPhone or Metro get variance 1.25 and speed
	/// 10; any other string keeps the defaults of 5 and 15.
	/// </summary>
	public virtual void  SetVariance ( string platform  ){
		if(platform == "Android" || platform == "WinPhone" || platform == "Metro"){
			varianceInDistances = 1.25f;
			if(platform == "Android"){
				speed = 20;
			} else if (platform == "WinPhone" || platform == "Metro"){
				speed = 10;
			}
		}
	}

	/// <summary>
	/// pSize becomes the upper clamp for orthographicSize in Update, while the lower clamp stays
	/// fixed at 2.
	/// </summary>
	public virtual void  SetMaxSize ( int pSize  ){
		maxSize = pSize;
	}

	void  Update (){
		// The two bounds together mean exactly two touches.
		if (Input.touchCount > 1 && Input.touchCount < 3 && (!global.isPanning && !global.isRotating)) {
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began 
                || Input.GetTouch(0).phase == TouchPhase.Stationary || Input.GetTouch(1).phase == TouchPhase.Stationary){

                // Whenever either finger begins or rests, touchDist is re-based from normalized
                // positions; while both move, a pinch compares against the previous frame.
                mouseOrigin = Input.mousePosition;
                
                Vector2 vStart0 = Input.GetTouch(0).position;
                // Dividing by the screen width and height puts positions in the 0 to 1 range, so
                // the zoom step does not depend on resolution.
                vStart0.x = vStart0.x / Screen.width;
                vStart0.y = vStart0.y / Screen.height;
                Vector2 vStart1 = Input.GetTouch(1).position;
                vStart1.x = vStart1.x / Screen.width;
                vStart1.y = vStart1.y / Screen.height;
                
                touchDist = Vector2.Distance(vStart0, vStart1);
            }
            if(Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved){
                Vector3 mousePos = Input.mousePosition;
                Vector3 mouseDelta = mousePos - mouseOrigin;
                mouseOrigin = mousePos;
                    
                Vector2 v0 = Input.GetTouch(0).position;
                v0.x = v0.x / Screen.width;
                v0.y = v0.y / Screen.height;
                Vector2 v1 = Input.GetTouch(1).position;
                v1.x = v1.x / Screen.width;
                v1.y = v1.y / Screen.height;

                float dist = Vector2.Distance(v0, v1);

                //Claculate unit pinch vector
                curDist = Input.GetTouch(0).position - Input.GetTouch(1).position; //current distance between finger touches
                prevDist = ((Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition)); //previous distance between finger touches
                
                touchDelta = curDist.magnitude - prevDist.magnitude;

                // Speeds are in pixels per second, and both fingers must exceed minPinchSpeed (5)
                // before any zoom happens, which ignores slow drift.
                speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
                speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;
                
                // Fingers moving together raise orthographicSize, showing more of the scene. For
                // example, touchDist 0.50 and dist 0.45 add 0.5, so size 4 becomes 4.5, and
                // spreading the fingers by the same amount lowers it to 3.5.
                if ((dist < touchDist) && (speedTouch0 > minPinchSpeed) && (speedTouch1 > minPinchSpeed)) {
                    cam.orthographicSize = Mathf.Clamp(cam.orthographicSize + (Mathf.Abs(dist - touchDist) * 10), 2f, maxSize);
                }
                
                if ((dist > touchDist) && (speedTouch0 > minPinchSpeed) && (speedTouch1 > minPinchSpeed)) {
                    cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - (Mathf.Abs(dist - touchDist) * 10), 2f, maxSize);
                }
                
                // set the temp drag var
                touchDist = dist;
            }
		}
	}
}
