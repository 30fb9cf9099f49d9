/*
 * Cancels a pending destroy confirmation. A click on this GUI texture slides the confirm dialog
 * out, clears the side-touch flag and the five window flags in GlobalVariables, and turns off the
 * new button's texture.
 */
using UnityEngine;

public class CancelDestroy : MonoBehaviour {
	
	private GameObject confirm;
	private GlobalVariables global;
	private GameObject rb;
    
    public virtual void Awake()
    {
        confirm = GameObject.FindGameObjectWithTag("ConfirmDestroy");
        global = GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables)) as GlobalVariables;
        rb = GameObject.FindGameObjectWithTag("NewButton");
    }
    
	public virtual void Update()
	{		
		if( Input.GetMouseButtonDown(0) )
		{            
			if (guiTexture.HitTest(Input.mousePosition)) 
			{
                (confirm.GetComponent(typeof(MoveConfirm)) as MoveConfirm).MoveOut();
                (GameObject.Find("GlobalVariables").GetComponent(typeof(GlobalVariables)) as GlobalVariables).sideTouched = false;
                

                // Clearing these flags lets input that checks them respond again; for example,
                // CamReset ignores clicks while noWindow is set.
                global.noWindow = false;
                global.noHelpWindow = false;
                global.noMenuWindow = false;
                global.noSaveWindow = false;
                global.noUnlockWindow = false;
                
                (rb.GetComponent(typeof(LoadGUITexture)) as LoadGUITexture).SetTextureOff();
			}			
		}		
	}
}
