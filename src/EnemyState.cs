/// <summary>
/// Enemy states run 1 to 8 with State_Null last, so 0 matches no member.
/// </summary>
public enum EnemyState{
	State_Ready = 1,
	State_Idle,
	State_Wait,
	State_Follow,
	State_Knock,
	State_Getaway,
	State_Over,
	State_Null
}
