/// <summary>
/// Three grades, in order Good, Great and Perfect, valued 0 to 2.
/// </summary>
public enum ScoreGrade
{
    Good, Great, Perfect
}
