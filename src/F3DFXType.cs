/// <summary>
/// Enumerates weapon effect kinds, numbered in declaration order from zero, so Vulcan is 0.
/// </summary>
public enum F3DFXType
{
	Vulcan,
	SoloGun,
	Sniper,
	ShotGun,
	Seeker,
	RailGun,
	PlasmaGun,
	PlasmaBeam,
	PlasmaBeamHeavy,
	LightningGun,
	FlameRed,
	LaserImpulse,

}
