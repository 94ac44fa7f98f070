public enum BossAngelStates
{
	Birth,
	Idle,
	Chase,
	Attack,
	AttackStance,
	GetHit,
	Die
}
