using UnityEngine;

public class UVMapping : MonoBehaviour
{
	public Material _Material ;
	public float	mf_XSpeed;
	public float	mf_YSpeed;
	public bool		mb_IsXMovement;
	public bool		mb_IsYMovement;
	Vector2 Val ;
	// Use this for initialization
	void Start () {
		if( _Material == null ) {
			_Material = gameObject.GetComponent<Renderer>().material;
		}
		// Val holds the starting texture offset; Update leaves it unchanged.
		Val = _Material.GetTextureOffset("_MainTex");
	}
	
	// Update is called once per frame
	void Update () {

	}
}
