/*
 * Positions and fills a unit's health bar on a canvas. SetHpBarPosition scales a viewport position
 * from 0 to 1 by the canvas size. It moves the bar down 64 for player units or up 96 for others,
 * then shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBar : MonoBehaviour
{
    public RectTransform myCanvas;
    public Image HPbarImg;
    public RectTransform myTrf;
    
    public void SetHpBarPosition(Vector2 viewPos, bool isPlayers)
    {
        if (isPlayers)
        {
            myTrf.anchoredPosition = new Vector2(myCanvas.sizeDelta.x * viewPos.x, myCanvas.sizeDelta.y * viewPos.y) +
                                     Vector2.down * 64;
        }
        else
        {
            myTrf.anchoredPosition = new Vector2(myCanvas.sizeDelta.x * viewPos.x, myCanvas.sizeDelta.y * viewPos.y) +
                                     Vector2.up * 96;
        }
        this.gameObject.SetActive(true);
    }

    public void SetHpBarDisable()
    {
        this.gameObject.SetActive(false);
    }

    public void SetHpBarValue(float percentage)
    {
        HPbarImg.fillAmount = percentage;
    }
}
