/*
 * Runs the tutorial. StartTutorial sets sideTouched and tutorialOn on this object's
 * GlobalVariables and spawns the finger prefab, starting its animation. Stop asks the finger to
 * run its stop sequence. StopTutorial waits 0.2 seconds, clears those flags, marks the tutorial
 * finished, re-enables FaceTouch on every cube, destroys the finger and skips to the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class Tutorial : MonoBehaviour {
	public GameObject finger;
	private GameObject fingerObject;
	private GameObject[] cubes;
	private GlobalVariables global;
	public virtual void StartTutorial () {		
		global = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();
		
		GetComponent<GlobalVariables>().sideTouched = true;
		GetComponent<GlobalVariables>().tutorialOn = true;
		
		fingerObject = (GameObject)Instantiate(finger, finger.transform.position, finger.transform.rotation);
		fingerObject.GetComponent<MoveFinger>().StartTut();
	}
	
	/// <summary>
	/// This needs a prior StartTutorial, which creates fingerObject.
	/// </summary>
	public virtual void Stop (){
		StartCoroutine(fingerObject.GetComponent<MoveFinger>().StopSequence());
	}
	
	public virtual IEnumerator StopTutorial (){
		//Wait until stopped, then activate touches
		yield return new WaitForSeconds(0.2f);
		GetComponent<GlobalVariables>().sideTouched = false;
		GetComponent<GlobalVariables>().tutorialOn = false;
		GetComponent<GlobalVariables>().finishedTutorial = true;
		
		cubes = GameObject.FindGameObjectsWithTag("Cube");
		for(var i = 0; i < cubes.Length; i++){
			cubes[i].GetComponent<FaceTouch>().enabled = true;
		}
		
		Destroy(fingerObject);
		
		GetComponent<ManagePlatform>().skipToMenu();
	}
}
