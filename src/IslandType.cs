/// <summary>
/// Island types run 1 to 3, so Type_None is 3 and default(IslandType), 0, is not Type_None.
/// </summary>
public enum IslandType{
	Type_Loop = 1,
	Type_Hide,
	Type_None
}
