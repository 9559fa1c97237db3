/// <summary>
/// Ghost states run 1 to 5, with State_Null as 5 and 0 unnamed.
/// </summary>
public enum GhostState{
	State_Ready = 1,
	State_Idle,
	State_Run,
	State_Over,
	State_Null
}
