using UnityEngine;

[System.Serializable]
public class pagenav : MonoBehaviour {
	private GameObject arm;

	// Use this for initialization
	public virtual void  Start (){
		arm = GameObject.FindGameObjectWithTag("armor");
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		
	}
	
	/// <summary>
	/// Enabling the armor collider here blocks taps on items behind it.
	/// </summary>
	public virtual void  OnMouseDown (){
		
		((BoxCollider)arm.GetComponent(typeof(BoxCollider))).enabled=true;
	
	}
}
