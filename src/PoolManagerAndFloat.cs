/// <summary>
/// One spawn entry: the card to spawn by category, colour and size, and the wait that goes with it.
/// </summary>
[System.Serializable]
public class PoolManagerAndFloat
{
    public CardCategory category;
    public ColorEnum GenColor;
    public SizeEnum GenSize;
    public float genTime;
}
