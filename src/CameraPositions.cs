/*
 * Eases the camera toward a target point set by GotoView, starting at mainView. Each frame moves
 * it part of the way there.
 */
using UnityEngine;

public class CameraPositions : MonoBehaviour
{
	private static CameraPositions  instance;
	
	public Vector3 mainView,advancedOptionsView;
	
	private Vector3 targetPosition;
	
	Transform myTransform;
	
	const float smoothing=6;
	
	public static CameraPositions Instance
	{
		get
		{
			return instance;
		}
	}
	
	public void Awake()
	{
		instance=this;
	}
	public void OnApplicationQuit()
	{
		instance=null;
	}
	
	void Start()
	{
		myTransform=transform;
		targetPosition=mainView;
	}
	
	public void GotoView(Vector3 position)
	{
		targetPosition=position;
	}
	
	void Update()
	{
		// Each frame covers smoothing*deltaTime of the remaining gap, so motion slows near the
		// target; at 60 fps that is 6/60 = 0.1 of the gap per frame.
		myTransform.position=Vector3.Lerp(myTransform.position,targetPosition,smoothing*Time.deltaTime);
	}
}
