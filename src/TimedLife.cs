/*
 * Gives an object a randomized lifetime, then returns it to its spawn pool or destroys it.
 */
using UnityEngine;
using PathologicalGames;

//destroys its gameObject after a number of seconds
public class TimedLife : MonoBehaviour
{
	public float lifespanvariation; // randomnize lifespan by +- this amount
	public float lifespan;
	[HideInInspector]
	public float lifespanmax;
	SpawnPool sourcepool = null;

	void Awake ()
	{
		lifespanmax = lifespan;
	}

	void OnEnable ()
	{
		// Awake saved the inspector value, so each enable, including reuse from the pool, restarts
		// from it: lifespan 2 with variation 0.5 gives 1.5 to 2.5 seconds.
		lifespan = lifespanmax + Random.Range (-lifespanvariation, lifespanvariation);
	}
	
	void OnSpawned (SpawnPool pool)
		// NOTE: OnSpawned/OnDespawned are called for poolable gameobjects
	{
		sourcepool = pool;	
	}

	void Update ()
	{
		lifespan -= Time.deltaTime;
		if (lifespan <= 0) {
			if(sourcepool) {
				gameObject.transform.parent = sourcepool.transform;
				sourcepool.Despawn(gameObject.transform);
			} else {
				Destroy(gameObject);
			}
		}
	}
}
