/// <summary>
/// A genWidth by genHeight rectangle centred at the pivot offset from its owner.
/// </summary>
[System.Serializable]
public class GenRectangleInfo
{
    public float PivotX;
    public float PivotZ;
    public float genWidth;
    public float genHeight;
}
