/*
 * Orbits the camera around target at a fixed distance. Yaw and pitch each swing back and forth
 * between their limits at xSpeed and ySpeed degrees per second. With sway off, the camera instead
 * sits straight behind the target.
 */
using UnityEngine;

public class CameraSubtleMove : MonoBehaviour
{
	public float distance = 10.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 20f;
	public float xMinLimit = -45f;
	public float xMaxLimit = 45f;

	public Transform target;

	int yDir=1;
	int xDir=1;

	private float x = 0.0f;
	private float y = 0.0f;
	bool sway;

	// Use this for initialization
	void Start ()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
	}
	
	public void SwayOn(bool value)
	{
		sway=value;
	}
	// Update is called once per frame
	void LateUpdate ()
	{
		if(target)
		{
			x += xSpeed*xDir * Time.deltaTime;
			y += ySpeed*yDir * Time.deltaTime;

			// A direction flips only once its angle has passed a limit while still moving toward
			// it, so a frame of overshoot cannot make it flip back and forth.
			if(y>yMaxLimit&&yDir==1||y<yMinLimit&&yDir==-1)
			{
				yDir*=-1;
			}
			
			if(x>xMaxLimit&&xDir==1||x<xMinLimit&&xDir==-1)
			{
				xDir*=-1;
			}
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			// Only the applied rotation is reset, so x and y keep advancing and sway resumes
			// mid-swing when switched back on.
			if(!sway)
			{
				rotation=Quaternion.identity;
			}
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
		
			transform.rotation = rotation;
			transform.position = position;
		}
	}
}
