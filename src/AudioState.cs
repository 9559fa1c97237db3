/// <summary>
/// Two audio states: turnOff is 0, which is also the default value, and turnOn is 1.
/// </summary>
public enum AudioState{
	turnOff = 0x0,
	turnOn
}
