/// <summary>
/// Four unit states; Idle is first, so an unset field holds Idle.
/// </summary>
public enum AIUnitState
{
    Idle,
    Move,
    Attack,
    Death
}
