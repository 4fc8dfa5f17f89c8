/// <summary>
/// Two destroy modes; DestroyModeTime is 0 and so is the default value.
/// </summary>
public enum ElementDestroyMode : int
{
    DestroyModeTime,
    DestroyModeDistance
}
