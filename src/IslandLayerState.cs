/// <summary>
/// Island layer states run 1 to 3, so the default value 0 is not a named state.
/// </summary>
public enum IslandLayerState{
	State_Ready = 1,
	State_Idle,
	State_Run
}
