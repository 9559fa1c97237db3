/// <summary>
/// Hero states run 1 to 5 and, unlike the other state enums here, have no State_Null member.
/// </summary>
public enum HeroState{
	State_Ready = 1,
	State_Idle,
	State_Dribble,
	State_Invincible,
	State_Over
}
