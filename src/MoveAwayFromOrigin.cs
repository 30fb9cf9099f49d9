using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveAwayFromOrigin : MonoBehaviour
{
	private Vector3 origin = new Vector3(0, -0.5f, 0);
	private float moveSpeed = 0.55f;
	private float rotationSpeed = 6;
	private Vector3 direction;

	private Camera cam;

	public virtual void Start ()
	{
		cam = (Camera)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera));
	}

	public virtual void StartMoving(Vector3 pDirection)
	{
		direction = pDirection;

		StartCoroutine(Move());
	}

	/// <summary>
	/// True while any part of the renderer's bounds lies inside the camera frustum.
	/// </summary>
	public static bool IsRenderedFrom(Renderer renderer, Camera camera)
	{
		var planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}

	public virtual IEnumerator Move()
	{
		var radius = cam.pixelWidth / 2;
		var extent = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		var randomPos = this.transform.position + Random.onUnitSphere * radius;

		// Speed depends on how far the camera's screen corner lies from z = -361, so the flight
		// speed follows the camera setup.
		var speed = (-361 - extent.z) * 20f;
		var pos = new Vector3();
		rotationSpeed = Random.Range(3.0f, 8.0f);

		// Moves until the object leaves the camera view, then destroys it; one that never leaves
		// view is never destroyed.
		while (IsRenderedFrom(this.renderer, cam))
		{
			this.transform.Translate(direction * speed * Time.deltaTime, Space.World);
			yield return null;
		}

		Destroy(this.gameObject);
	}
}
