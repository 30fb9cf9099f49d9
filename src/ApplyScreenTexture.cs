/*
 * Captures the centre of the rendered screen as a PNG, stores it Base64-encoded in PlayerPrefs
 * under the slot's key, and tells that slot's grid button to reload it. SaveGridTexture only sets
 * a flag; the capture runs in the next OnPostRender, after the frame is drawn, so ReadPixels reads
 * finished pixels.
 */
using UnityEngine;
using System;

public class ApplyScreenTexture : MonoBehaviour
{
	private bool grab = false;
	
	private GameObject grid; 
	private GameObject button;
	
	private int currentSlot;
	
	private Texture2D texture;
	
	public virtual void Start()
	{
		grid = GameObject.FindGameObjectWithTag("Grid");
	}
	
	public virtual void SaveGridTexture( int pSlot  )
	{
		currentSlot = pSlot;
		button = grid.transform.Find( (currentSlot + "_Build") ).gameObject;
		grab = true;
	}
	
	public virtual void OnPostRender()
	{
		if( grab )
		{
			int width = (Screen.width/2);
			int height = (Screen.height/2);
									
			texture = new Texture2D(width, height, TextureFormat.RGB24, true);
			
			// The source rectangle starts at a quarter of each screen dimension. For example, on a
			// 1920x1080 screen it copies the 960x540 block at (480,270), which is the screen's
			// centre.
			texture.ReadPixels(new Rect((width/2), (height/2), width, height), 0,0);
			
			texture.Apply();
			
			SaveTextureToString( texture );
			
			Destroy( texture );
			
			grab = false;
		}
	}
	
	public virtual void SaveTextureToString( Texture2D texture )
	{
		byte[] imageBytes = null;
		
		imageBytes = texture.EncodeToPNG();
		
		string textureString = Convert.ToBase64String( imageBytes );
	
		PlayerPrefs.SetString( currentSlot + " Grid Image", textureString );		
		
		(button.GetComponent(typeof(GridBuildSelect)) as GridBuildSelect).LoadTexture();
				
	}
	
	public virtual void SaveTextureToFile( Texture2D texture, string fileName )
	{
	}
}
