using UnityEngine;
using System;

[Serializable]
public class MenuSlotModel1 : MonoBehaviour
{
    // Private
    private TextureDB texs;
    private bool delayActive;
    private float startTime;

    // Public
    public bool isDeActive;

    public virtual void Start()
    {
        isDeActive = false;
        delayActive = true;
        texs = (TextureDB)GameObject.FindGameObjectWithTag("allTextures").GetComponent("TextureDB");

        startTime = Time.time;
    }

    public virtual void Update()
    {
        // For the first two seconds after Start, clicks are ignored so a tap carried over from the
        // previous scene cannot open the editor.
        if (Time.time - startTime <= 2)
        {
            return;
        }

        delayActive = false;
    }

    /// <summary>
    /// Named MouseUp, not OnMouseUp, so Unity never calls it on its own; a caller must invoke it.
    /// </summary>
    public virtual void MouseUp()
    {
        if (!isDeActive && !delayActive)
        {
            Vector3 scale = this.transform.localScale;
            scale.x += 0.1f;
            scale.y += 0.1f;
            this.transform.localScale = scale;

            // Slot -1 marks a new, unsaved design rather than a numbered save.
            PlayerPrefs.SetInt("Current Slot", -1);

            texs.isNoExit = true;

            Application.LoadLevel("test");
        }
    }
}
