/// <summary>
/// Enumerates projectile kinds, including bullets, blades, thrown food items and spiked balls.
/// </summary>
public enum Ammo
{
	BULLET
	,BULLET2
	,KNIFE
	,KUNAI
	,PIZZA
	,BANANA
	,BURGUER
	,ROCK
	,SHURIKEN
	,SPIKEDBALL
	,MachinegunBullet
}
