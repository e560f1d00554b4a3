/*
 * Spawns a blood effect at the jaws' horizontal position at water level, plays the death clip
 * through the gameplay singleton, and destroys that copy after three seconds.
 */
using UnityEngine;

public class bloodparticle : MonoBehaviour
{
	
	public GameObject jumpParticleEffects;
	GameObject waterparticle;
	
	public Transform jaws;
	
	void Start () 
	{	
	}
	void Update () 
	{	
	}
	
	
	public void bloodinstansiate()
	{
		jumpParticleEffects.transform.position=jaws.transform.position;
		waterparticle = Instantiate(jumpParticleEffects, new Vector3(jaws.transform.position.x, 0, jaws.transform.position.z), Quaternion.identity) as GameObject;
		gameplay.instance.audio.PlayOneShot(gameplay.instance.PeopleDeadClip,1);
		Destroy(waterparticle,3f);
	}
	
}
