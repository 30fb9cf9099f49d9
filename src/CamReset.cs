/*
 * Returns the main camera to the pose it had in Awake and recentres CamNav's pivot at the origin
 * when this GUI texture is clicked. This only happens while the scene is loaded, no tutorial,
 * window or delete state is active, and playback is off.
 */
using UnityEngine;

public class CamReset : MonoBehaviour {
	private Vector3 camRstPos;
	private Quaternion camRstRot;
	
	private GlobalVariables global;
	private PlaybackMode playback;
    	
	public virtual void Awake()
	{
		playback = GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode)) as PlaybackMode;
		global = GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables)) as GlobalVariables;
    	
		camRstPos = Camera.main.transform.position;
		camRstRot = Camera.main.transform.rotation;
	}
	
	public virtual void Update()
	{
		if( !global.tutorialOn && !global.noWindow && !global.noDel && global.isSceneLoaded )
		{
			if( Input.GetMouseButtonDown(0) )
			{
				if( guiTexture.HitTest( Input.mousePosition ) && !playback.playbackOn  )
				{					
					resetCamera();
				}
			}			
		}
	}
	
    public virtual void resetCamera()
    {
		Camera.main.transform.position = camRstPos;
		Camera.main.transform.rotation = camRstRot;
		
		(global.gameObject.GetComponent(typeof(CamNav)) as CamNav).pivotPt = new Vector3(0,0,0);
    }
}
