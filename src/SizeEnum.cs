/// <summary>
/// Card and unit sizes; two equal cards of one size merge into the next.
/// </summary>
public enum SizeEnum
{
    small,
    middle,
    big
}
