using UnityEngine;

/// Keeps the object facing the camera, with upVector (in camera space) as its up.
public class Billboard : MonoBehaviour
{
	public Camera m_Camera;
	public Vector3 upVector = Vector3.up;

	void LateUpdate()
	{
		UpdateFacing();
	}

	/// Turns the object to face the camera; does nothing while no camera is set.
	public void UpdateFacing()
	{
		if (m_Camera == null)
			return;
		transform.rotation = Quaternion.LookRotation(m_Camera.transform.forward, m_Camera.transform.TransformDirection(upVector));
	}
}
