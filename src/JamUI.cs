using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gem colour's counter: the count shown, its label, the pooled icons that fly to it and the
/// icon they fly to.
/// </summary>
[System.Serializable]
public class JamUI
{
    public int tmpCount;
    public Text JamUiTexts;
    public RectTransform[] JamPools;
    public RectTransform FramJamIconTrf;
}
