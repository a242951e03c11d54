/*
 * Destroys its own object 0.583 seconds after it starts.
 */
using UnityEngine;

public class Melt : MonoBehaviour {
	void Start () {
        Destroy(this.gameObject, 0.583f);
	}
	void Update () {
		
	}
}
