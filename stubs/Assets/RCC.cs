// Stand-in for the car-physics asset's components: plain data with the fields the game sets and
// reads (car physics, AI driving and the camera rig are not rebuilt).
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public float maxspeed, engineTorque, brakeTorque, maxEngineRPM, minEngineRPM;
	public bool canControl = true;
}

public class RCC_AICarController : MonoBehaviour
{
	public float maximumSpeed;
	public bool inBrakeZone;
	public int currentWaypoint;

	public void SetCurrentWayPoint (int index)
	{
		currentWaypoint = index;
	}
}

public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
}

public class RCC_AIWaypointsContainer : MonoBehaviour
{
}
