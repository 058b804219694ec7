/*
 * Drives one cool-time upgrade button for the card slot chosen by myCardCategory. It reads the
 * level and cool time from the GameControllUIPanel slot and gets the price from UpgradePanel.
 * SetLevelText fills the labels and caches NeedPrice. BtnReact and CheckButtonUsable both compare
 * that cached price with the ValueManager balance, so SetLevelText must run first or they test
 * against a price of 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoolTimeUpgradeButton : MonoBehaviour
{
    public UpgradePanel myUpgradePanel;

    public CardCategory myCardCategory;

    public Text ViewLevelText;
    public Text ViewSpawnText;
    public Text ViewPriceText;

    private string levelExplainText = "Level.";
    private string spawnExplainText = "SPAWN:";

    /// <summary>
    /// Price of the next upgrade, refreshed only by SetLevelText.
    /// </summary>
    int NeedPrice;

    private RectTransform myTrf;

    public Text LevelUpText;
    public Image CoinIconImage;

    public Color ActiveColor;
    public Color DisableColor;

    private void Awake()
    {
        myTrf = GetComponent<RectTransform>();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void SetLevelText()
    {
        // The stored level is zero-based, so a saved value of 0 shows as Level.1.
        ViewLevelText.text =levelExplainText + (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].CoolTimeLevelValueSaver.GetValue()+1);
        ViewSpawnText.text = spawnExplainText + Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].nowCoolTimeValue + "s";

        NeedPrice = myUpgradePanel.CalculateCoolTimeUpgradePrice(myCardCategory, Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].CoolTimeLevelValueSaver.GetValue());
        ViewPriceText.text = NeedPrice.ToString();

       

        // At the top level no price applies, so the coin icon and price label are hidden.
        if (Singleton<GameControllUIPanel>.GetInstance.myPowerInformations.CoolTimeBalance[(int)myCardCategory].MaxLevel == Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].CoolTimeLevelValueSaver.GetValue())
        {
            LevelUpText.text = "Level Max";
            CoinIconImage.gameObject.SetActive(false);
            ViewPriceText.gameObject.SetActive(false);
        }

    }

    public void BtnReact()
    {
        if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].CheckIsNotMaxLevel())
        {
            if (NeedPrice <= Singleton<ValueManager>.GetInstance.GetMoneyValue())
            {
                // Coins are taken before the level rises, and SetLevelText then reprices NeedPrice
                // for the level after this one.
                Singleton<ValueManager>.GetInstance.MoneyPlus(-NeedPrice, true);
                Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].AddCoolTimeLevel();

                SetLevelText();

                // Killing running tweens and resetting the scale makes quick repeated taps restart
                // the pop from 1 instead of stacking it. The button grows to 1.2 over 0.15 s and
                // shrinks back over 0.15 s.
                myTrf.DOKill();
                myTrf.localScale = new Vector3(1, 1, 1);
                myTrf.DOScale(new Vector3(1, 1, 1) * 1.2f, 0.15f).OnComplete(() =>
                {
                    myTrf.DOScale(new Vector3(1, 1, 1), 0.15f);
                });
            }

            // Runs whether or not the purchase went through, as long as the slot is below max
            // level.
            myUpgradePanel.CheckBuyable();
        }
        else
        {
            print("It is max level");
        }

       
    }


    public void CheckButtonUsable()
    {
        if (NeedPrice <= Singleton<ValueManager>.GetInstance.GetMoneyValue())
        {
            ButtonActive();
        }
        else
        {
            ButtonDisable();
        }
    }

    void ButtonDisable()
    {
        LevelUpText.color = DisableColor;
        CoinIconImage.color = DisableColor;
        ViewPriceText.color = DisableColor;
    }

    void ButtonActive()
    {
        LevelUpText.color = ActiveColor;
        CoinIconImage.color = ActiveColor;
        ViewPriceText.color = ActiveColor;
    }
}
