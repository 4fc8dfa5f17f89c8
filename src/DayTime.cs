/// <summary>
/// Internal times of day, numbered 0 to 7, with NO_DAY_TIME as the zero default.
/// </summary>
internal enum DayTime : int
{
    NO_DAY_TIME,
    MORNING,
    NOON,
    AFTERNOON,
    TWILIGHT,
    NIGHT,
    SUNRISE,
    SUNSET
}
