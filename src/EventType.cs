/// <summary>
/// Internal event kinds numbered 0 to 23 in declaration order; NO_EVENT is 0, so an unset field
/// reads as no event.
/// </summary>
internal enum EventType : int
{
    NO_EVENT,
    END,
    STAR,
    DUST,
    OBSTACLE,
    SPEED,
    BORDER,
    NO_BORDER,
    CUSTOM,
    ANGLE,
    DAYTIME,
    WEATHER,
    SHAKE,
    TUTO,
    ELEMENT,
    KIT,
    PREKIT,
    BIG_ELEMENT,
    ANIMATION,
    TILT,
    CURVE,
    FADE,
    TURN,
    PRESET
}
