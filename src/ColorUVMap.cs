/*
 * Maps the two UV channels of a 24-vertex cube mesh onto cells of a 4-by-4 texture grid, and turns
 * taps on the cube's faces into add, delete or sticker actions. A first tap on a face shows an add
 * glow and starts a 0.3-second SideHitOnce coroutine. A second tap on the same cube before that
 * coroutine clears the touch runs DeleteCube instead. When SideHitOnce finishes, it either asks
 * SpawnCube for a neighbour on that side or, when the current colour starts with "s", repaints
 * that face's uv2 as a sticker. Per-cube flags work together with GlobalVariables.sideTouched,
 * which lets only one add be pending across all cubes, and a completed delete recentres the build
 * around the remaining cubes' bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ColorUVMap : MonoBehaviour
{
	/// <summary>
	/// Prefab placed just outside a tapped face as the pending-add marker; copies are named
	/// "Add_Glow" and parented to this cube.
	/// </summary>
	public GameObject addGlow;
	/// <summary>
	/// Prefab spawned on five faces by SetDeletedColor to mark a cube being deleted.
	/// </summary>
	public GameObject deleteGlow;
	
	/// <summary>
	/// Colour name last applied by SetColor or Awake. It stays null if Awake returned early.
	/// </summary>
	private string color;
	/// <summary>
	/// Cached copies of mesh.uv and mesh.uv2. They are edited in place and written back, and they
	/// stay null when the mesh check in Awake fails.
	/// </summary>
	private Vector2[] uvs;
	private Vector2[] uvs2;
	private Mesh mesh;
	private SpawnCube spawn;
	/// <summary>
	/// True while this cube has a pending add glow. While it is set, the next HitFace call deletes
	/// the cube instead of adding.
	/// </summary>
	private bool sideTouched = false;
	/// <summary>
	/// Set by the first DeleteCube call, and it blocks further adds and deletes on this cube. It is
	/// cleared again only in SideHitOnce, when the cube turns out to be the last one.
	/// </summary>
	private bool cubeDeleted = false;
	private GlobalVariables global;
	private GameObject explosion;
	private GameObject build;
	private float t;
	/// <summary>
	/// Point CenterizeBuild and Go move the build to. Its y matches the fixed -0.5 used for the
	/// centre.
	/// </summary>
	private Vector3 targetPos = new Vector3(0, -.5f, 0);
	private float speed = 5f;
	
	// Use this for initialization
	public virtual  void  Awake (){
		
		// Looks up its collaborators by name and tag, so a scene without a GlobalVariables object
		// or a "Build"-tagged object fails here.
		global = (GlobalVariables)GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
		build = GameObject.FindGameObjectWithTag("Build");
		
		//Mesh / Cube Colors
		MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
		spawn = (SpawnCube)GetComponent(typeof(SpawnCube));
		
		if (filter != null)
			mesh = filter.mesh;
		
		// Only a 24-vertex layout (four vertices per face) fits the fixed index groups in ResetUVs
		// and ResetStickerUV. Any other mesh leaves the UV arrays and colour unset.
		if (mesh == null || mesh.uv.Length != 24)
			return;
		
		//uvs1 & uvs2
		uvs = mesh.uv;
		uvs2 = mesh.uv2;

		RemoveAllTouches();
		color = global.GetCurrentColor();

		explosion = GameObject.FindGameObjectWithTag("Explosion");
		
		// A current colour starting with "s" is a sticker selection, not a cube colour, so the
		// body falls back to the background colour.
		if (color.Substring(0,1) == "s")
			color = global.GetBckColor();

		ResetUVs(color);		
	}
	
	/// <summary>
	/// Plays the shared explosion particle system at this cube, but only when the cube's centre
	/// lies inside the main camera's 0..1 viewport on both axes.
	/// </summary>
	public virtual  void  PlayDestroyEffect ()
	{
		var viewPos = Camera.main.WorldToViewportPoint(transform.position);
		if(!(viewPos.x < 0 || viewPos.x > 1 || viewPos.y < 0 || viewPos.y > 1)) {
			explosion.transform.position = transform.position;
			explosion.GetComponent<ParticleSystem>().Play();
		}
	}
	
	public virtual  void  RemoveAllTouches ()
	{
		sideTouched = false;
	}
	/// <summary>
	/// Stores the colour and rewrites both UV channels. This replaces any stickers previously
	/// written to uv2.
	/// </summary>
	public virtual  void  SetColor ( string pColor  )  {
		 color = pColor;
		ResetUVs(color);
	}
	
	public virtual  string  GetColor (){
		return color;
	}
	
	// Reset UVs
	public virtual  void  ResetUVs ( string color  )  {
		// uv_face picks the colour cell for uv, and uv_inner is the cell written to every vertex
		// of uv2.
		Vector2[] uv_face = new Vector2[4];
		Vector2[] uv_inner = new Vector2[4];
		
		// Traced: 16 % 4 = 0 and 16 / 4 = 4 (integer division). The index becomes 0 and mod
		// becomes 1 - 1 = 0, so the inner corners run from -0.24 to -0.01 on both axes.
		float full_uv_index = 16 % 4;
		float full_mod = 16 / 4;
		full_uv_index *= 0.25f;
		full_mod = 1 - full_mod * 0.25f;

		uv_inner[0] = new Vector2(full_uv_index - 0.25f + 0.01f, full_mod - 0.25f + 0.01f);
		uv_inner[1] = new Vector2(full_uv_index - 0.01f, full_mod - 0.25f + 0.01f);
		uv_inner[2] = new Vector2(full_uv_index - 0.25f + 0.01f, full_mod - 0.01f);
		uv_inner[3] = new Vector2(full_uv_index - 0.01f, full_mod - 0.01f);

		// Each name picks one 0.25-wide cell, inset by 0.01 on every side. Columns go left to
		// right and rows go upward, e.g. "Red" is column 3, row 1: x 0.51–0.74, y 0.01–0.24. An
		// unmatched name leaves all four corners at (0,0).
		if (color == "DBrown"){
			uv_face[0] = new Vector2(.01f,.01f);
			uv_face[1] = new Vector2(.24f,.01f);
			uv_face[2] = new Vector2(.01f,.24f);
			uv_face[3] = new Vector2(.24f,.24f);
		}else if (color == "Brown"){
			uv_face[0] = new Vector2(.26f,.01f);
			uv_face[1] = new Vector2(.49f,.01f);
			uv_face[2] = new Vector2(.26f,.24f);
			uv_face[3] = new Vector2(.49f,.24f);		
		}else if (color == "Red"){
			uv_face[0] = new Vector2(.51f,.01f);
			uv_face[1] = new Vector2(.74f,.01f);
			uv_face[2] = new Vector2(.51f,.24f);
			uv_face[3] = new Vector2(.74f,.24f);		
		}else if (color == "Orange"){
			uv_face[0] = new Vector2(.76f,.01f);
			uv_face[1] = new Vector2(.99f,.01f);
			uv_face[2] = new Vector2(.76f,.24f);
			uv_face[3] = new Vector2(.99f,.24f);
		}else if (color == "Aqua"){
			uv_face[0] = new Vector2(.01f,.26f);
			uv_face[1] = new Vector2(.24f,.26f);
			uv_face[2] = new Vector2(.01f,.49f);
			uv_face[3] = new Vector2(.24f,.49f);		
		}else if (color == "Blue"){
			uv_face[0] = new Vector2(.26f,.26f);
			uv_face[1] = new Vector2(.49f,.26f);
			uv_face[2] = new Vector2(.26f,.49f);
			uv_face[3] = new Vector2(.49f,.49f);		
		}else if (color == "Magenta"){
			uv_face[0] = new Vector2(.51f,.26f);
			uv_face[1] = new Vector2(.74f,.26f);
			uv_face[2] = new Vector2(.51f,.49f);
			uv_face[3] = new Vector2(.74f,.49f);		
		}else if (color == "Pink"){
			uv_face[0] = new Vector2(.76f,.26f);
			uv_face[1] = new Vector2(.99f,.26f);
			uv_face[2] = new Vector2(.76f,.49f);
			uv_face[3] = new Vector2(.99f,.49f);		
		}else if (color == "Yellow"){
			uv_face[0] = new Vector2(.01f,.51f);
			uv_face[1] = new Vector2(.24f,.51f);
			uv_face[2] = new Vector2(.01f,.74f);
			uv_face[3] = new Vector2(.24f,.74f);		
		}else if (color == "Lime"){
			uv_face[0] = new Vector2(.26f,.51f);
			uv_face[1] = new Vector2(.49f,.51f);
			uv_face[2] = new Vector2(.26f,.74f);
			uv_face[3] = new Vector2(.49f,.74f);		
		}else if (color == "DGreen"){
			uv_face[0] = new Vector2(.51f,.51f);
			uv_face[1] = new Vector2(.74f,.51f);
			uv_face[2] = new Vector2(.51f,.74f);
			uv_face[3] = new Vector2(.74f,.74f);		
		}else if (color == "Green"){
			uv_face[0] = new Vector2(.76f,.51f);
			uv_face[1] = new Vector2(.99f,.51f);
			uv_face[2] = new Vector2(.76f,.74f);
			uv_face[3] = new Vector2(.99f,.74f);		
		}else if (color == "White"){
			uv_face[0] = new Vector2(.01f,.76f);
			uv_face[1] = new Vector2(.24f,.76f);
			uv_face[2] = new Vector2(.01f,.99f);
			uv_face[3] = new Vector2(.24f,.99f);		
		}else if (color == "Black"){
			uv_face[0] = new Vector2(.26f,.76f);
			uv_face[1] = new Vector2(.49f,.76f);
			uv_face[2] = new Vector2(.26f,.99f);
			uv_face[3] = new Vector2(.49f,.99f);		
		}else if (color == "Grey"){
			uv_face[0] = new Vector2(.51f,.76f);
			uv_face[1] = new Vector2(.74f,.76f);
			uv_face[2] = new Vector2(.51f,.99f);
			uv_face[3] = new Vector2(.74f,.99f);		
		}else if (color == "DOrange"){
			uv_face[0] = new Vector2(.76f,.76f);
			uv_face[1] = new Vector2(.99f,.76f);
			uv_face[2] = new Vector2(.76f,.99f);
			uv_face[3] = new Vector2(.99f,.99f);			
		}
		// Each of the 24 vertex indices falls in exactly one of the four corner groups. This gives
		// every face the same four corners of the chosen cell in both channels.
		for (var i = 0; i<=23; i++){

			if (i == 0 || i == 8 || i == 10 || i == 12 || i == 16 || i == 20){
				uvs[i] = uv_face[0];
				uvs2[i] = uv_inner[0];
			}else if (i == 1 || i == 9 || i == 11 || i == 14 || i == 18 || i == 22){
				uvs[i] = uv_face[1];
				uvs2[i] = uv_inner[1];
			}else if (i == 2 || i == 4 || i == 6 || i == 15 || i == 19 || i == 23){
				uvs[i] = uv_face[2];
				uvs2[i] = uv_inner[2];
			}else if (i == 3 || i == 5 || i == 7 || i == 13 || i == 17 || i == 21){
				uvs[i] = uv_face[3];
				uvs2[i] = uv_inner[3];
			}
		}
		mesh.uv = uvs;
		mesh.uv2 = uvs2;
	}
	
	/// <summary>
	/// Pushes the cached arrays back to the mesh without recomputing them.
	/// </summary>
	public virtual  void  SetUVs ()
	{
		mesh.uv = uvs;
		mesh.uv2 = uvs2;
	}
	
	// Reset UVs
	public virtual void ResetStickerUV ( string colour  ,   int side  )  {
		// uv2 is reread from the mesh first, so stickers already applied to other faces are kept.
		Vector2[] uvs_sticky = new Vector2[4];
		uvs2 = mesh.uv2;
		
		// The colour is expected as one leading character followed by an integer; int.Parse throws
		// otherwise. Cells are numbered 1–16, row by row from the top-left.
		var stickyCol = int.Parse(colour.Substring(1)) ;                              
		float uv_index = stickyCol % 4;
		float mod = stickyCol / 4;

		// A multiple of 4 is the last column of the previous row. Traced for 4: index 0 becomes 4
		// and mod 1 becomes 0, giving x 0.76–0.99, y 0.76–0.99. For 5: x 0.01–0.24, y 0.51–0.74.
		if (uv_index < 0.001f){			
			uv_index = 4;
			mod--;
		}
		uv_index *=.25f;
		mod = 1 - mod*.25f;

		// Inner Arrowers
		uvs_sticky[0] = new Vector2(uv_index-.25f+.01f, mod-.25f+.01f);
		uvs_sticky[1] = new Vector2(uv_index-.01f, mod-.25f+.01f);
		uvs_sticky[2] = new Vector2(uv_index-.25f+.01f, mod-.01f);
		uvs_sticky[3] = new Vector2(uv_index-.01f, mod-.01f);


		// Only the four vertices of the chosen face change. A side outside 0–5 writes uv2 back
		// unchanged.
		if (side == 0){
			// Front (10, 7, 6, 11)
			uvs2[10] = uvs_sticky[2];
			uvs2[11] = uvs_sticky[3];
			uvs2[6] = uvs_sticky[0];
			uvs2[7] = uvs_sticky[1];
		}else if (side == 1){
			// Back (0, 1, 2, 3)
			uvs2[0] = uvs_sticky[0];
			uvs2[1] = uvs_sticky[1];
			uvs2[2] = uvs_sticky[2];
			uvs2[3] = uvs_sticky[3];
		}else if (side == 2){
			// Right (16, 18, 19, 17)
			uvs2[16] = uvs_sticky[0];
			uvs2[18] = uvs_sticky[1];
			uvs2[19] = uvs_sticky[2];
			uvs2[17] = uvs_sticky[3];
		}else if (side == 3){
			//left (20, 22, 23, 21)
			uvs2[20] = uvs_sticky[0];
			uvs2[22] = uvs_sticky[1];
			uvs2[23] = uvs_sticky[2];
			uvs2[21] = uvs_sticky[3];
		}else if (side == 4){
			//top (8, 9, 4, 5)
			uvs2[8] = uvs_sticky[2];
			uvs2[9] = uvs_sticky[3];
			uvs2[4] = uvs_sticky[0];
			uvs2[5] = uvs_sticky[1];
		}else if (side == 5){
			//bot (12, 14, 15, 13)
			uvs2[12] = uvs_sticky[0];
			uvs2[14] = uvs_sticky[1];
			uvs2[15] = uvs_sticky[2];
			uvs2[13] = uvs_sticky[3];
		}
	
		mesh.uv2 = uvs2;
	}
	
	/// <summary>
	/// Unparents every "Cube"-tagged object, so later moves of the build no longer carry them.
	/// </summary>
	public virtual  void  DisconnectAllCubes ()
	{		
		var  cubes =  GameObject.FindGameObjectsWithTag("Cube");  

		foreach(GameObject cube in cubes)
			cube.transform.parent = null;
		
	}
	
	/// <summary>
	/// Clears the pending-touch flag on every cube. Any "Cube" lacking this component makes the
	/// cast call fail.
	/// </summary>
	public virtual  void  ResetAllCubes ()
	{		
		var  cubes =  GameObject.FindGameObjectsWithTag("Cube");  
		
		foreach(GameObject cube in cubes)
			((ColorUVMap)cube.GetComponent(typeof(ColorUVMap))).RemoveAllTouches();		
	}
	
	/// <summary>
	/// Runs after an add tap; the side index follows the numbering in the block comment below.
	/// </summary>
	public virtual IEnumerator SideHitOnce (int side)
	{
		// The 0.3-second window is what lets a second tap on the same cube turn into a delete
		// before any add happens.
		yield return new WaitForSeconds(.3f);
		
		// A delete started during the wait cancels the add.
		if (cubeDeleted){
			var  cubes =  GameObject.FindGameObjectsWithTag("Cube");  
			
			// With only one cube left, DeleteCube did not destroy it. Here its flags are cleared
			// and, after 0.2 s, the glows found before the wait are destroyed.
			if (cubes.Length == 1){
				cubeDeleted = false;
				sideTouched = false;
				var  glowObjs =  GameObject.FindGameObjectsWithTag("Glow");  
				yield return new WaitForSeconds(.2f);
				
				
				foreach(GameObject glowObj in glowObjs)
					Destroy(glowObj);
			}
			
			yield break;
		}
		
		// Clears this cube's touch and every other cube's, and detaches all cubes from the build
		// before spawning or re-parenting.
		sideTouched = false;
		ResetAllCubes();
		DisconnectAllCubes();
		
			if (global.GetCurrentColor().Substring(0,1) != "s"){
				
				/*						 
					1-(+z) Front = 0, 
					2-(-z) Back = 1, 
					3-(+x) Right = 2, 
					4-(-x) Left = 3, 
					5-(+y) Top = 4,
					6-(-y) Bottom = 5
				*/
				
				if (side == 0)
					spawn.Spawn("Front");
				else if (side == 1)
					spawn.Spawn("Back");
				else if (side == 2)
					spawn.Spawn("Right");
				else if (side == 3)
					spawn.Spawn("Left");
				else if (side == 4)
					spawn.Spawn("Top");
				else if (side == 5)
					spawn.Spawn("Bottom");			
				
				
			}else{
				// Sticker mode removes the glows and puts all cubes back under the build. It then
				// frees the global touch so another face can be tapped, and paints the face.
				var glows =  GameObject.FindGameObjectsWithTag("Glow");  
				foreach(GameObject glow in glows)
					Destroy(glow);
				
				var cubes =  GameObject.FindGameObjectsWithTag("Cube");  
				foreach(GameObject cube in cubes)
					cube.transform.parent = build.transform;
				global.sideTouched = false;
				ResetStickerUV(global.GetCurrentColor(), side);
			}
	}		
	
	/// <summary>
	/// Places five delete glows just outside the -z, +z, -x, +x and +y faces (none below). It reads
	/// the parent's yaw, so the cube must have a parent.
	/// </summary>
	public virtual  void  SetDeletedColor ()
	{
		var g1 = Instantiate(deleteGlow, transform.TransformPoint(new Vector3(0,0,-.51f)), Quaternion.Euler(270,transform.parent.eulerAngles.y,0)) as GameObject;
		g1.transform.parent = transform;
		var g2 = Instantiate(deleteGlow, transform.TransformPoint(new Vector3(0,0,.51f)), Quaternion.Euler(90,transform.parent.eulerAngles.y,0)) as GameObject;
		g2.transform.parent = transform;
		var g3 = Instantiate(deleteGlow, transform.TransformPoint(new Vector3(-.51f,0,0)), Quaternion.Euler(0,transform.parent.eulerAngles.y,90)) as GameObject;
		g3.transform.parent = transform;
		var g4 = Instantiate(deleteGlow, transform.TransformPoint(new Vector3(.51f,0,0)), Quaternion.Euler(90,transform.parent.eulerAngles.y,270)) as GameObject;
		g4.transform.parent = transform;
		var g5 = Instantiate(deleteGlow, transform.TransformPoint(new Vector3(0,.51f,0)), Quaternion.Euler(0,transform.parent.eulerAngles.y,0)) as GameObject;
		g5.transform.parent = transform;
	}
	
	/// <summary>
	/// Only the first call acts, because cubeDeleted stays set afterwards.
	/// </summary>
	public virtual IEnumerator DeleteCube ()
	{
		if (!cubeDeleted){
			cubeDeleted = true;
			var  cubes =  GameObject.FindGameObjectsWithTag("Cube");  
				// The last remaining cube is never destroyed; it only shows the delete glows.
				if (cubes.Length > 1){
					SetDeletedColor();
					yield return new WaitForSeconds(.2f);
					// Retagging before Destroy matters because Destroy finishes later in the
					// frame. Without it, CenterizeBuild's "Cube" search would still include this
					// cube. Layer 2 is Unity's Ignore Raycast layer.
					gameObject.tag = "Delete";
					gameObject.layer = 2;
					PlayDestroyEffect();
					Destroy(gameObject);
					CenterizeBuild();
				}else
					SetDeletedColor();
		}
	}
	
	/// <summary>
	/// Stops any running Go, so the two don't fight over the build's position.
	/// </summary>
	public virtual  void  CenterizeBuild ()
	{
		Stop();
		Vector3 center = new Vector3(0,-.5f,0);
		// Both bounds start at the origin, so the box always contains it. If every cube has max x
		// of -1, upper.x stays 0.
		Vector3 upper = Vector3.zero;
		Vector3 lower = Vector3.zero;
		var  cubes =  GameObject.FindGameObjectsWithTag("Cube");  
		
		foreach(GameObject cube in cubes){
			if (cube.renderer.bounds.max.x > upper.x)			
				upper.x  = cube.renderer.bounds.max.x;
			
			if (cube.renderer.bounds.max.y > upper.y)			
				upper.y  = cube.renderer.bounds.max.y;
			
			if (cube.renderer.bounds.max.z > upper.z)			
				upper.z  = cube.renderer.bounds.max.z;
			
		
			if (cube.renderer.bounds.min.x < lower.x)			
				lower.x  = cube.renderer.bounds.min.x;
			
			if (cube.renderer.bounds.min.y < lower.y)			
				lower.y  = cube.renderer.bounds.min.y;
			
			if (cube.renderer.bounds.min.z < lower.z)			
				lower.z  = cube.renderer.bounds.min.z;
		}
		
		// Example: cubes spanning x 0..3 and z 0..1 give a centre of (1.5, -0.5, 0.5).
		center = (upper + lower) / 2;
		center.y = -.5f;
		// Detaching, moving the build to the centre and re-parenting moves its pivot without
		// moving any cube. The final move then shifts all cubes so that centre lands at targetPos
		// at once.
		DisconnectAllCubes();
		build.transform.position = center;
		
		foreach(GameObject cube in cubes)
			cube.transform.parent = build.transform;
	
		build.transform.position = targetPos;
	}
	
	/// <summary>
	/// Starts Go by its string name, which is what allows Stop to end it with StopCoroutine("Go").
	/// </summary>
	public virtual  void  Move ()
	{
		StartCoroutine("Go");
	}
	
	public virtual  void  Stop ()	{
		StopCoroutine("Go");
	}
	
	public virtual IEnumerator Go ()
	{
		// t starts at zero on each call, and the Lerp factor speed * t grows with each frame. The
		// last step snaps to targetPos once within 0.05.
		t = 0;
		while(Vector3.Distance(build.transform.position, targetPos) > .05f)
		{
			print("running");
			// Lerp clamps its factor to 1, so at speed 5 the build reaches the target once t
			// passes 0.2 s.
			build.transform.position = Vector3.Lerp(build.transform.position, targetPos, speed * t);
			t += Time.deltaTime;
			yield return null;
		}
		build.transform.position = targetPos;
	}
	
	/// <summary>
	/// The add branch is refused while any cube has a pending add, this cube is being deleted, or
	/// the tutorial is on. The else branch deletes on a second tap.
	/// </summary>
	public virtual  void  HitFaceFront ()
	{
		if (!sideTouched){	//add
			if (global.sideTouched || cubeDeleted || global.tutorialOn) return;
			RemoveAllTouches();
			// The glow sits at 0.505 along the face's local axis, just past the face, and is
			// parented so it moves with the cube.
			var newObj = Instantiate(addGlow, transform.TransformPoint(new Vector3(0,0,-.505f)), Quaternion.Euler(270,transform.parent.eulerAngles.y,0)) as GameObject;
			newObj.name = "Add_Glow";
			newObj.transform.parent = transform;			
			sideTouched = true;
			global.sideTouched = true;
			StartCoroutine(SideHitOnce(0));
		}else{	// delete
			// Freeing the global touch lets other cubes accept adds while this one is deleted.
			global.sideTouched = false;
			StartCoroutine(DeleteCube());
		}
	}
	
	public virtual  void  HitFaceBack ()
	{
		if (!sideTouched){	//add
			if (global.sideTouched || cubeDeleted || global.tutorialOn) return;
			RemoveAllTouches();
			var newObj = Instantiate(addGlow, transform.TransformPoint(new Vector3(0,0,.505f)), Quaternion.Euler(90,transform.parent.eulerAngles.y,0)) as GameObject;
			newObj.name = "Add_Glow";
			newObj.transform.parent = transform;
			sideTouched = true;
			global.sideTouched = true;
			StartCoroutine(SideHitOnce(1));
		}else{	// delete
			global.sideTouched = false;
			StartCoroutine(DeleteCube());
		}
	}
	
	public virtual  void  HitFaceRight ()
	{
		if (!sideTouched){	//add
			if (global.sideTouched || cubeDeleted || global.tutorialOn) return;
			RemoveAllTouches();
			var newObj = Instantiate(addGlow, transform.TransformPoint(new Vector3(-.505f,0,0)), Quaternion.Euler(0,transform.parent.eulerAngles.y,90)) as GameObject;
			newObj.name = "Add_Glow";
			newObj.transform.parent = transform;			
			sideTouched = true;
			global.sideTouched = true;
			StartCoroutine(SideHitOnce(2));
		}else{	// delete
			global.sideTouched = false;
			StartCoroutine(DeleteCube());
		}
	}
	
	public virtual  void  HitFaceLeft ()
	{		
		if (!sideTouched){	//add
			if (global.sideTouched || cubeDeleted || global.tutorialOn) return;
			RemoveAllTouches();
			var newObj = Instantiate(addGlow, transform.TransformPoint(new Vector3(.505f,0,0)), Quaternion.Euler(90, transform.parent.eulerAngles.y,270)) as GameObject;
			newObj.name = "Add_Glow";
			newObj.transform.parent = transform;
			sideTouched = true;
			global.sideTouched = true;
			StartCoroutine(SideHitOnce(3));
		}else{	// delete
			global.sideTouched = false;
			StartCoroutine(DeleteCube());
		}		
	}
	
	public virtual  void  HitFaceTop ()
	{		
		if (!sideTouched){	// add
			// Unlike the other faces, the tutorial lets top taps through even when a touch is
			// pending or the cube is deleted. A pending touch with the tutorial off still returns.
			if (global.sideTouched || cubeDeleted)
				if (!global.tutorialOn) return;
			RemoveAllTouches();
			var newObj = Instantiate(addGlow, transform.TransformPoint(new Vector3(0,.505f,0)), Quaternion.Euler(0,transform.parent.eulerAngles.y,0)) as GameObject;
			newObj.name = "Add_Glow";
			newObj.transform.parent = transform;
			sideTouched = true;
			global.sideTouched = true;		
			StartCoroutine(SideHitOnce(4));
		}else{ //delete
			global.sideTouched = false;
			StartCoroutine(DeleteCube());
		}		
	}
	
	public virtual  void  HitFaceBottom ()
	{		
		if (!sideTouched){	//add
			if (global.sideTouched || cubeDeleted)
				if (!global.tutorialOn) return;
			RemoveAllTouches();
			var newObj = Instantiate(addGlow, transform.TransformPoint(new Vector3(0,-.505f,0)), Quaternion.Euler(0,transform.parent.eulerAngles.y,0)) as GameObject;
			newObj.name = "Add_Glow";
			newObj.transform.parent = transform;
			sideTouched = true;
			global.sideTouched = true;
			StartCoroutine(SideHitOnce(5));
		}else{	// delete
			global.sideTouched = false;
			StartCoroutine(DeleteCube());
		}
	}

	/// <summary>
	/// Same add on the top face as HitFaceTop, with no guard checks at all.
	/// </summary>
	public virtual void TutorialAddTap (){
		RemoveAllTouches();
		var newObj = Instantiate(addGlow, transform.TransformPoint(new Vector3(0,.505f,0)), Quaternion.Euler(0,transform.parent.eulerAngles.y,0)) as GameObject;
		newObj.name = "Add_Glow";
		newObj.transform.parent = transform;
		sideTouched = true;
		global.sideTouched = true;		
		StartCoroutine(SideHitOnce(4));
	}

	/// <summary>
	/// Deletes without checking sideTouched; DeleteCube's own flag still limits it to one run.
	/// </summary>
	public virtual void TutorialDestroyTap (){
		global.sideTouched = false;
		StartCoroutine(DeleteCube());
	}
}
