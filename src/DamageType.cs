/// <summary>
/// Two damage kinds; Splash is first, so it is the default.
/// </summary>
public enum DamageType
{
    Splash,
    Single
}
