/// <summary>
/// Names sound effects; values count from zero in declaration order, so reordering changes them.
/// </summary>
public enum Sound {
	// Sound effects
	Eback1, Ebtn, BuySuccessful, BuyFailure, EExp, EHp, EUpLv, EBullet1, EBullet2, ESendMissle, ESendMissle1, 
	ESendRay, EAccidentalDeath, EExplosionDeath, EMissleExplosion, E3K, E4K, E5K, E6K, E7K, Eback2, EVictory, 
	EAlarm
}
