/*
 * Keeps this object at the target's position plus offset; while the target is missing or inactive,
 * it counts down persistLifespan, which OnEnable resets from the Awake snapshot, and destroys
 * itself at zero.
 */
using UnityEngine;

public class TransformConstraint : MonoBehaviour
{
	public Transform target;
	public Vector3 offset;

	public float persistLifespan;
	private float maxPersistLifespan;

	void OnEnable ()
	{
		persistLifespan = maxPersistLifespan;
	}

	void Awake ()
	{
		maxPersistLifespan = persistLifespan;
	}

	void Start ()
	{
	}

	void Update ()
	{
		if (target && target.gameObject.activeSelf) {
			transform.position = target.position + offset;
		}

		else {
			persistLifespan -= Time.deltaTime;
			if (persistLifespan <= 0) {
				Destroy(gameObject);
			}
		}
	} 
}
