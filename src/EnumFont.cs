/// <summary>
/// Selects between two fonts; MenuFont is 0, so an unset value selects it.
/// </summary>
public enum EnumFont : int
{
    MenuFont,
    KaitoFont
}
