using UnityEngine;

public class Knockback : MonoBehaviour {

    public Vector3 velocity;
    public Vector3 rotVelocity;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// With both zero, Update leaves the transform untouched.
	/// </summary>
	public void Reset()
    {
        velocity = Vector3.zero;
        rotVelocity = Vector3.zero;
    }

	// Update is called once per frame
	void Update () {

        if(velocity != Vector3.zero)
            transform.position += velocity * Time.deltaTime;
        // The factor of 200 means a rotVelocity of 1 turns 200 degrees per second.
        if(rotVelocity != Vector3.zero)
            transform.Rotate(rotVelocity * Time.deltaTime * 200);
	}
}
