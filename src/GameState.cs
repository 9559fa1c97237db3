/// <summary>
/// Game states run 1 to 6, with State_Null as 6 and 0 matching no member.
/// </summary>
public enum GameState{
	State_Ready = 1,
	State_Idle,
	State_Play,
	State_Pause,
	State_Over,
	State_Null
}
