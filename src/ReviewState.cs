/// <summary>
/// Review toggle: Off is 0, which is the default, and On is 1.
/// </summary>
public enum ReviewState{
	Off = 0x0,
	On
}
