using UnityEngine;

public class lookscript : MonoBehaviour {

	Transform target;
	void Start () {
		// Needs an active object tagged CheckPoint. Otherwise .transform fails on null.
		target=GameObject.FindGameObjectWithTag("CheckPoint").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// The target is looked up every frame, so the look direction follows whichever object
		// holds the tag now.
		target=GameObject.FindGameObjectWithTag("CheckPoint").transform;
		transform.LookAt(target);
	}
}
