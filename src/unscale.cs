using UnityEngine;

public class unscale : MonoBehaviour
{
	ParticleSystem ThisParticleSystem;

	// Use this for initialization
	void Start ()
	{
		ThisParticleSystem=GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Advances by real time, children included, without restarting, so particles keep playing
		// when timeScale is 0.
		ThisParticleSystem.Simulate(Time.unscaledDeltaTime,true,false);
	}
}
