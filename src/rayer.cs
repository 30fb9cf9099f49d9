/*
 * Start and Update are empty, so the component does nothing.
 */
using UnityEngine;

[System.Serializable]
public class rayer : MonoBehaviour {
	
	public virtual void  Start (){
		
	}
	
	public virtual void  Update (){
	}
}
