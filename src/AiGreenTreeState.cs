/// <summary>
/// Two states; Attacking is first, so an unset field reads Attacking.
/// </summary>
public enum AiGreenTreeState
{
    Attacking,
    idle
}
