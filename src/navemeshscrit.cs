using UnityEngine;
public class navemeshscrit : MonoBehaviour {

	public Transform tar;
	NavMeshAgent agent;
	void Start () 
	{
		// Needs a NavMeshAgent on the same object.
		agent=GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The destination is reset every frame so the agent follows a moving target.
		agent.SetDestination(tar.position);
	}
}
