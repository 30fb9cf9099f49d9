using UnityEngine;

[System.Serializable]
public class PlayButton : MonoBehaviour {
	private float speed = 0.04f;
	private float r = 0.0020f;
	private float a;
	private Vector3 targetPos;
	private Vector3 startPos;
	private Vector3 origin;
	private bool shake;
	private PlaybackMode playback;
	private float last_click_time;

	void  Start (){
		startPos = transform.localPosition;
		last_click_time = Time.time;
		playback = (PlaybackMode) GameObject.FindGameObjectWithTag("PlaybackMode").GetComponent(typeof(PlaybackMode));
		origin = transform.localPosition;
		targetPos = transform.localPosition;
		PickPointOnCircle();
	}

	/// <summary>
	/// Angle is in degrees but Cos and Sin take radians; the point still lies on a radius-r circle
	/// around origin.
	/// </summary>
	public virtual void  PickPointOnCircle (){
		a = Random.Range(0.0f, 360.0f);
		float x = origin.x + (r * Mathf.Cos(a));
		float y = origin.y + (r * Mathf.Sin(a));
		targetPos = new Vector3(x, y, origin.z);
	}

	void  Update (){
		//if the screen is touched then the timer resets and the shake animation stops if its playing
		if(Input.GetMouseButtonDown(0)){
			last_click_time = Time.time;
			if(shake){  
				shake = false;
				transform.localPosition = startPos;
			}
		}
		//play the animation if 15 seconds passes and the app is not in playback mode or if 15 seconds passes and the app IS 
		//in in playback mode but the touch occures not on the playback button to stop playback. 
		if(Time.time - last_click_time > 15){
			if(!playback.playbackOn){
				shake = true;
			} else {
				//resets the timer if playback had just finished. This is done so the user won't have to wait another 15 seconds to see 
				//that the app can be played back. 
				last_click_time = Time.time;
			}
		}
		if(shake){
			// Distance uses world position while the step moves local position; a new target is
			// picked once within one step.
			Vector3 distance = targetPos - transform.position;
			float cDistance = distance.magnitude;
			transform.localPosition = transform.localPosition + (distance.normalized * speed * Time.deltaTime);
			float dist = speed * Time.deltaTime;
			if(cDistance <= dist){
				PickPointOnCircle();
			}
		}
	}
}
