/*
 * Eases this object toward the position given to SetTargetPosition and snaps it there once it is
 * within 0.05 units. It then restores unit scale, calls MoveCamOut on the sibling SpawnCube and
 * clears the shared global.sideTouched flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveToPosition : MonoBehaviour {
	private Vector3 targetPos;
	private float speed = 17.0f;
	private GlobalVariables global;

	void  Awake (){
		global = (GlobalVariables) GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables));
	}

	public virtual void  SetTargetPosition ( Vector3 pos  ){
		targetPos = pos;
		StartCoroutine(Move());
	}

	public virtual IEnumerator Move (){
		while(Vector3.Distance(transform.position, targetPos) > 0.05f){
			// With speed 17 at 60 fps the lerp factor is about 0.28, so roughly 28% of the
			// remaining gap closes each frame.
			transform.position = Vector3.Lerp(transform.position, targetPos, speed * Time.deltaTime);
			yield return null;
		}
		transform.position = targetPos;
		transform.localScale = new Vector3(1, 1, 1);
		((SpawnCube)GetComponent(typeof(SpawnCube))).MoveCamOut();
		global.sideTouched = false;
	}

	public virtual void  CheckIfGroundLevel (){
	}
}
