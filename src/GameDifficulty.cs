/// <summary>
/// The three difficulties; as enum values Normal is 0, Hard 1 and Relax 2.
/// </summary>
public enum GameDifficulty
{
    Normal, Hard, Relax
}
