/// <summary>
/// Three cannon states; Search is first, so it is the default value.
/// </summary>
public enum AICannonState
{
    Search,
    Attack,
    Death
}
