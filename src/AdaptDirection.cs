/// <summary>
/// Direction values start at 1, so Adapt_Down is 2 and default(AdaptDirection), 0, matches no
/// member.
/// </summary>
public enum AdaptDirection{
	Adapt_UP = 1,
	Adapt_Down
}
