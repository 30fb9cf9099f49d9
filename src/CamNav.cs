/*
 * Orbits and pans the main camera around pivotPt using touch input. One touch rotates the camera
 * on a sphere of fixed radius around the pivot. Three moving touches shift the pivot and carry the
 * camera along with it. Each gesture is skipped while GlobalVariables flags another gesture as
 * active. mouseOrigin, reset when a touch begins or rests, is the reference that both gestures
 * measure movement from.
 */
using UnityEngine;

public class CamNav : MonoBehaviour {
    public bool isRotating = false;    
    public bool isPanning = false;
    public bool isZooming = false;    
    
    private GlobalVariables global;

    public Vector3 pivotPt;     
    private RaycastHit hit;

    private Vector3 mouseOrigin;

    private float touchDist;
     
    // Use this for initialization
    public virtual void Start () {     
    	pivotPt = new Vector3( 0, 0, 0 );  
    	
    	global = GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables)) as GlobalVariables;       
    }
     
    // Update is called once per frame
    public virtual void Update () {   
			//ROTATION    		
    		if ( Input.touchCount > 0 && Input.touchCount < 2 && !global.isPanning && !global.isZooming)
    		{  
    			if ( Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary ) mouseOrigin = Input.mousePosition;     			
				if ( Input.GetTouch(0).phase == TouchPhase.Moved ) {
				
					Vector3 dif = Input.mousePosition - mouseOrigin; //difference between start and end placement
					mouseOrigin = Input.mousePosition;
					
					
					Vector3 u = (Camera.main.transform.position - pivotPt).normalized;  
			    	Vector3 uold = u;
			    	float r = Vector3.Distance(pivotPt, Camera.main.transform.position);  //camera radius
			    	
			        // A full-width drag turns the camera 180 degrees about its up axis, and a
			        // full-height drag tilts it 90 degrees. For example, a 96-pixel horizontal
			        // drag on a 1920-wide screen turns 9 degrees.
			        u = Quaternion.AngleAxis( dif.x/Screen.width*180, Camera.main.transform.up ) * u;
			        u = Quaternion.AngleAxis( dif.y/Screen.height*90, -Camera.main.transform.right ) * u;			        
			        			
					// Rejects the step if the direction comes within 5 degrees of straight up or
					// down, which keeps the camera off the poles for that frame.
					if(Vector3.Angle(u, Vector3.up) < 5 || Vector3.Angle(u, Vector3.up) > 175) u = uold;
	    
			        // Reapplies the original radius r, so rotating never changes the distance to
			        // the pivot.
			        Camera.main.transform.position = pivotPt + (u * r);  
			        Camera.main.transform.LookAt(pivotPt);					
				}
	    	}
	    			
			//PAN    	
	    	if ( Input.touchCount > 2 && Input.touchCount < 4 && !global.isRotating && !global.isZooming)		//TRIPLE TOUCH TO PAN AROUND THE BUILD    	
	    	{      		
	    				
				// If any of the three touches starts or rests, the pan reference and the first two
				// touches' distance in screen fractions are reset, so a resumed drag starts from
				// the current position.
				if ( Input.GetTouch(0).phase == TouchPhase.Began || 
					 Input.GetTouch(1).phase == TouchPhase.Began ||
					 Input.GetTouch(2).phase == TouchPhase.Began || 
					 Input.GetTouch(0).phase == TouchPhase.Stationary ||
					 Input.GetTouch(1).phase == TouchPhase.Stationary ||
					 Input.GetTouch(2).phase == TouchPhase.Stationary) 
				{  
					mouseOrigin = Input.mousePosition; 
					Vector2 t0 = Input.GetTouch(0).position;
					t0.x = t0.x / Screen.width;
					t0.y = t0.y / Screen.height;
					
					Vector2 t1 = Input.GetTouch(1).position;
					t1.x = t1.x / Screen.width;
					t1.y = t1.y / Screen.height;	
					
					touchDist = Vector2.Distance(t0,t1);
				
				} 
    			
    			if ( Input.GetTouch(0).phase == TouchPhase.Moved ) 
    			{  
					if ( Input.GetTouch(1).phase == TouchPhase.Moved ) 
					{ 
						if ( Input.GetTouch(2).phase == TouchPhase.Moved ) 
						{  
							Vector3 dif = Input.mousePosition - mouseOrigin; //difference between start and end placement
							mouseOrigin = Input.mousePosition;
							
							
							Vector2 t0 = Input.GetTouch(0).position;
							t0.x = t0.x / Screen.width;
							t0.y = t0.y / Screen.height;
							
							Vector2 t1 = Input.GetTouch(1).position;
							t1.x = t1.x / Screen.width;
							t1.y = t1.y / Screen.height;	
							
							float touchDistChk = Vector2.Distance(t0,t1);		
							
							Vector3 u = (Camera.main.transform.position - pivotPt).normalized;  
				    		float r = Vector3.Distance(pivotPt, Camera.main.transform.position);  //camera radius
				    	
							// Moves the pivot's screen position opposite to the drag by 0.3 of its
							// pixel length, then converts it back at the pivot's own depth, so the
							// pivot slides in the camera's view plane.
							Vector3 screenPosition = Camera.main.WorldToScreenPoint(pivotPt);	//pan uses pivot point to move around by X and Y movement
							screenPosition += -new Vector3(dif.x/Screen.width, 0, 0)*0.3f * Screen.width;
							screenPosition += -new Vector3(0, dif.y/Screen.height, 0)*0.3f * Screen.height;
							
							pivotPt = Camera.main.ScreenToWorldPoint(screenPosition);							
							
							// The camera keeps its old direction and radius, so it translates with
							// the pivot without turning.
							Camera.main.transform.position = pivotPt + u * r;  
		        			Camera.main.transform.LookAt(pivotPt);           
							
							touchDist = touchDistChk;
						}
					}
				}    			
			}    					
	}    	
}
