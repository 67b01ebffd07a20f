/*
 * Switches smoke by the player car's speed: below 20 only pslow emits, and at 20 or more only
 * pfast does.
 */
using UnityEngine;

public class SmokeSpeedChooser : MonoBehaviour {
	private void SetParticleEmission(ParticleSystem ps, bool active) {
		// The emission module is a struct, but setting enabled on it still changes the particle
		// system.
		var emission = ps.emission;
		emission.enabled = active;
	}
	public	ParticleSystem	pfast;
	public	ParticleSystem	pslow;

	// Use this for initialization
	void Start () {
		SetParticleEmission(pfast, false);
		SetParticleEmission(pslow, false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Assets.Source.Game.Race.RaceMaster.instance.playerCarReference.RawDrivingSpeed < 20) {
			SetParticleEmission (pfast, false);
			SetParticleEmission (pslow, true);
		} else {
			SetParticleEmission (pfast, true);
			SetParticleEmission (pslow, false);
		}
	}
}
