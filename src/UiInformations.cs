/*
 * Holds inspector references to a RectTransform and an Image.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UiInformations : MonoBehaviour
{

    public RectTransform myTrf;

    public Image myImage;
}
