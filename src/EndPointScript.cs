/*
 * Spawns the fireworks prefab at each child of blastobj in turn, 0.1 s apart, and destroys each
 * copy after 2 s; GameController runs this as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class EndPointScript : MonoBehaviour {

    public Transform blastobj;
    public GameObject _FireWorksPrefab;

    
	public IEnumerator waitforblast()
    {
        foreach (Transform t in blastobj)
        {
            GameObject blast = Instantiate(_FireWorksPrefab, t.transform.position, t.transform.rotation);
            Destroy(blast, 2f);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
