/*
 * Orbits the camera from the ETCInput TX and TY axes: yaw also drifts by 3 degrees per second,
 * pitch stays between 2 and 89, and the shown angle eases toward the target. The ResetCamera
 * notification restores the starting angle.
 */
using UnityEngine;

public class CameraTouchCtrl : MonoBehaviour 
{
	public float speed = 0.5f;
	public Vector3 angle = Vector3.zero;
	public Vector3 nowAngle;
	Vector3 oldAngle;
	float scale;

	// Use this for initialization
	void Start()
	{
		oldAngle = angle;
		NotificationCenter.DefaultCenter.AddObserver (this, "ResetCamera");
		// Scales speed to the screen width; at 640 pixels wide the speed doubles.
		speed = 1280.0f / Screen.width * speed;
	}

	void ResetCamera(NotificationCenter.Notification note)
	{
		nowAngle.y -= (int)(nowAngle.y / 360) * 360;
		angle = oldAngle;
	}

	// Update is called once per frame
	void Update()
	{
		angle.y += ETCInput.GetAxis ("TX") * speed * Time.deltaTime - 3.0f * Time.deltaTime;
		angle.x -= ETCInput.GetAxis ("TY") * speed * Time.deltaTime;
		if (angle.x > 89)
		{
			angle.x = 89;
		}
		if (angle.x < 2)
		{
			angle.x = 2;
		}
		nowAngle = Vector3.Lerp (nowAngle, angle, 5 * Time.deltaTime);
		transform.eulerAngles = nowAngle;
	}
}
