/*
 * Adds a cube beside this one: Spawn turns the chosen face into a target point one unit out,
 * instantiates the prefab here and lets MoveToPosition carry it there, removes every Glow object
 * and plays a click. It then averages all Cube positions to place the Build object, parents every
 * cube to Build and starts MoveToOrigin on it. MoveCamOut widens the orthographic camera by one
 * unit through ZoomOut when any cube is outside the view.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SpawnCube : MonoBehaviour {
	private Camera cam;
	private GameObject build;
	private GlobalVariables global;
	private GameObject topLight;
	private SaveAndLoadBuild save;
	
	public GameObject cube; //The prefab to be instantiated.
	public AudioClip click;
	
	/// <summary>
	/// MoveCamOut overwrites both bounds before each zoom, setting the maximum one unit above the
	/// rounded current size.
	/// </summary>
	private float camSizeMin = 4f;
	private float camSizeMax = 4f;
	private float accelerateTime = 0.5f;
	private float currentSpeed;
	/// <summary>
	/// timePassed is shared between zoom passes and reset only when a ZoomOut loop ends; with
	/// accelerateTime 0.5 the Lerp reaches camSizeMax after about half a second.
	/// </summary>
	private float timePassed;
	
	//Preparation states
	public virtual void Start (){
		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		build = GameObject.FindGameObjectWithTag("Build");
		global = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();
		save = GameObject.Find("GlobalVariables").GetComponent<SaveAndLoadBuild>();
		topLight = GameObject.FindGameObjectWithTag("Light");
	}
	public virtual IEnumerator ZoomOut (){
		while(cam.orthographicSize < camSizeMax){
			timePassed += Time.deltaTime;
			float startVal = camSizeMin;
			float endVal = camSizeMax;
			cam.orthographicSize = Mathf.Lerp(startVal, endVal, timePassed/accelerateTime);
			yield return null;
		}
		timePassed = 0;
	}
	public virtual void MoveCamOut (){
		bool isOut = false;
		GameObject[] g = GameObject.FindGameObjectsWithTag("Cube");
		for(int i = 0; i < g.Length; i++){
			if(g[i].GetComponent<CheckIfVisible>().isInsideCamera() == false)
				isOut = true;
		}
		
		if(isOut == true){
			// The current size is rounded to one decimal: a size of 5.27 gives a minimum of 5.3
			// and a maximum of 6.3.
			camSizeMin =   Mathf.Round(cam.orthographicSize * 10) / 10;
			camSizeMax = camSizeMin + 1;
			StartCoroutine_Auto(ZoomOut());
		}
	}
	
	public virtual void CalculateBuildCenter (){
		float xCenter = 0;
		float zCenter = 0;
		GameObject[] children =      GameObject.FindGameObjectsWithTag("Cube");
		for(int i = 0; i < children.Length; i++){
			xCenter += children[i].transform.position.x;
			zCenter += children[i].transform.position.z;
		}
		// Only x and z are averaged; the build is always placed at y -0.5.
		xCenter /= children.Length;
		zCenter /= children.Length;
		build.transform.position = new Vector3(xCenter, (-0.5f), zCenter);
	}
	public virtual void ConnectAllCubes (){
		GameObject[] g = GameObject.FindGameObjectsWithTag("Cube");
		for(int i = 0; i < g.Length; i++){
			g[i].transform.parent = build.transform;
		}
	}
	public virtual void CenterAndConnect (){
		CalculateBuildCenter();
		ConnectAllCubes();
		StartCoroutine_Auto(build.GetComponent<MoveToOrigin>().StartTicking());
	}
	public virtual void CheckLightHeight (float height){
		// Only a Top spawn calls this, passing the target point's world y; each call above 20
		// lifts the light one unit and saves the new height.
		if(height > 20){
			Vector3 lightPosition = topLight.transform.position;
			lightPosition.y = lightPosition.y + 1;
			topLight.transform.position = lightPosition;
			save.SaveLightHeight();
		}
	}
	public virtual void Spawn (string side){
		Vector3 playerDownVector = default(Vector3);
		// Each face maps to a one-unit local offset that TransformPoint turns into a world point;
		// Left uses local +x and Right -x, and an unmatched side leaves the target at the world
		// origin.
		if(side == "Front")
			playerDownVector = transform.TransformPoint(new Vector3(0,0,-1));
		else if(side == "Top"){
			playerDownVector = transform.TransformPoint(new Vector3(0,1,0));
			CheckLightHeight(playerDownVector.y);
		}
		else if(side == "Bottom")
			playerDownVector = transform.TransformPoint(new Vector3(0,-1,0));
		else if(side == "Back")
			playerDownVector = transform.TransformPoint(new Vector3(0,0,1));
		else if(side == "Left")
			playerDownVector = transform.TransformPoint(new Vector3(1,0,0));
		else if(side == "Right")
			playerDownVector = transform.TransformPoint(new Vector3(-1,0,0));
		
		
		// The copy starts at this cube's position and rotation, then MoveToPosition moves it
		// toward the target.
		GameObject spawn = (GameObject)Instantiate(cube, transform.position, transform.rotation);
		// Each axis becomes 0.02 smaller than the prefab's scale, so 1 becomes 0.98.
		spawn.transform.localScale = spawn.transform.localScale - new Vector3(0.02f, 0.02f, 0.02f);
		spawn.name = "Cube";
		spawn.GetComponent<MoveToPosition>().SetTargetPosition(playerDownVector);
		
		//Remove Glow
		GameObject[] glow = GameObject.FindGameObjectsWithTag("Glow");
		for(int i = 0; i < glow.Length; i++){
			Destroy(glow[i]);
		}
		AudioSource.PlayClipAtPoint(click, transform.position);
		CenterAndConnect();
	}
}
