/*
 * Shows a saved count out of five on two panels and dims this button once the green card of its
 * category is usable. StackUp adds one to the saved value and redraws both labels; Start draws
 * them once on load.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonADStack : MonoBehaviour
{
    public CardCategory myCardCategory;
  
    public IntSaver myIntSaver;

    public Text UpgradePanelStackText;
    public Text StorePanelStackText;

    public Image fadeImage;

    string StackText = "/5";
    // Use this for initialization
    void Start()
    {
        SetStackText();
    }

    public void StackUp()
    {
        myIntSaver.PlusValue(1);
        SetStackText();
    }

    /// <summary>
    /// Both labels are refreshed whether or not the button was just disabled.
    /// </summary>
    public void SetStackText()
    {
        if(Singleton<GameControllUIPanel>.GetInstance.GetIsUsableCard(myCardCategory, ColorEnum.Green))
        {
            DisableButton();
        }

        UpgradePanelStackText.text = myIntSaver.GetValue() + StackText;
        StorePanelStackText.text = myIntSaver.GetValue() + StackText;
    }

    /// <summary>
    /// Raising the overlay alpha to 0.8 dims the button, and clearing raycastTarget on this
    /// object's Image stops it taking clicks.
    /// </summary>
    public void DisableButton()
    {
        Color tmpColor = fadeImage.color;
        tmpColor.a = 0.8f;
        fadeImage.color = tmpColor;
        GetComponent<Image>().raycastTarget = false;
    }
}
