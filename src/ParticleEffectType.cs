/// <summary>
/// Lists the particle effect kinds; values run 0 to 6 in declared order.
/// </summary>
public enum ParticleEffectType
{
	celebration,
	Goal,
	PoleHittingLeft,
	PoleHittingRight,
	waveParticle,
	powerUpParticle,
	barHittingEffect
}
