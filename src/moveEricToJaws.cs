/*
 * Two seconds after start, activates the shark; while it stays active, each frame pulls eric
 * toward jaws with a deltaTime-scaled Lerp.
 */
using UnityEngine;

public class moveEricToJaws : MonoBehaviour {

	public GameObject eric;

	public GameObject Shark, jaws;

	void Start () 
	{
		Invoke("shark",2f);
	}
	
	void Update () 
	{
		if(Shark.activeSelf)
		{
			eric.transform.position=Vector3.Lerp(eric.transform.position,jaws.transform.position,Time.deltaTime*50);
		}
	}
	void shark()
	{
		Shark.SetActive(true);
		Invoke("fun2",2f);
	}
	void fun2()
	{

	}


}
