/*
 * Orbits the camera around the origin at a fixed radius, looking at lookAt. Each frame it eases
 * azimuth and latitude toward desired angles. The desired azimuth drifts over time, and
 * MoveSpherical can also nudge both angles.
 */
using UnityEngine;

public class OrbitalCamera : MonoBehaviour
{
    public float radius = 7f;
	public float azimuth = 90f;
	public float latitude = 20f;
	public float azimuthDrift = 5f;
	public float clampLatMax = 70f;
	public float clampLatMin = 10f;
    public float desiredAzi = 90f;
    public float desiredLat = 20f;
    public Vector3 lookAt = new Vector3(0,0.6f,0);
	
	void Start()
	{
		azimuth = desiredAzi;
		latitude = desiredLat;
	}

	private Vector3 GetCartesian()
	{
		Vector3 baseVector = new Vector3(0f, 0f, 1f);
		// The latitude is negated so that positive values pitch the forward vector upward and
		// place the camera above the origin.
		Quaternion rotation = Quaternion.Euler(-latitude, azimuth, 0f);

		Vector3 retVector = rotation * baseVector;
		retVector = retVector * radius;

		return retVector;
    }

	public void MoveSpherical(float deltLat, float deltaAzi)
	{
		desiredAzi += deltaAzi;
		desiredLat += deltLat;
	}

    // Update is called once per frame
    void Update()
    {
		desiredAzi += azimuthDrift * Time.deltaTime;

		// Only the target latitude is clamped, and the azimuth is not wrapped.
		desiredLat = Mathf.Clamp(desiredLat, clampLatMin, clampLatMax);

		// Each frame closes deltaTime*8 of the remaining gap, capped at the whole gap; at 60 fps
		// that is about 13%.
		azimuth = azimuth + (desiredAzi - azimuth) * Mathf.Clamp(Time.deltaTime * 8, -1.0f, 1.0f);
		latitude = latitude + (desiredLat - latitude) * Mathf.Clamp(Time.deltaTime * 8, -1.0f, 1.0f);

		transform.position = GetCartesian();
		GetComponent<Camera>().transform.LookAt(lookAt);
    }
}
