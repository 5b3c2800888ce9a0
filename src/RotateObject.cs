using UnityEngine;

public class RotateObject : MonoBehaviour {
	/// <summary>
	/// The value is in degrees per second around the local up axis; -25 turns the object slowly in
	/// the negative direction.
	/// </summary>
	public float _fSpeed = -25;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		transform.Rotate(Vector3.up * _fSpeed * Time.deltaTime);
	}
}
