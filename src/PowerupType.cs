/// <summary>
/// A power-up kind, with Star as its one value.
/// </summary>
public enum PowerupType
{
    Star
}
