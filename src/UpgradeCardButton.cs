/*
 * Controls one upgradeable card button in the upgrade panel, keyed by myCardCategory and
 * myColorEnum, which index the card's level data in GameControllUIPanel. SetLevelText reads the
 * level and caches the upgrade price. DoUpgrade and CheckButtonUsable compare that cached price
 * with the player's money. DoUpgrade spends it, raises the level, refreshes the text and asks the
 * panel to recheck its buttons. Other methods toggle the equip, change mode, lock and bump
 * visuals.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UpgradeCardButton : MonoBehaviour
{
    bool isEquipped = false;
    public UpgradePanel myUpgradePanel;
    public CardCategory myCardCategory;
    public ColorEnum myColorEnum;
    public Image ChangeButtonImage;
    public Image CheckImage;
    public Text ViewLevelText;
    public Text ViewPriceText;
    /// <summary>
    /// Cached by SetLevelText from the panel's price formula; it stays 0 until SetLevelText first
    /// runs.
    /// </summary>
    int NeedPrice;
    RectTransform myTrf;

    public Color DisableColor;
    public Color ActiveColor;

    public Text LevelUpText;
    public Image CoinIconImage;

    public GameObject LockObject;

    private string levelExplainText = "Level.";

    void Awake()
    {
        myTrf = GetComponent<RectTransform>();
    }

    public void SetLevelText()
    {
        SetLevelText(Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].DB_DropCardDatas.colorContentsInfos[(int)myColorEnum].Level);
    }

    public void SetLevelText(int levelValue)
    {
        // Stored levels start at 0 but are shown from 1: a stored level of 2 shows as Level.3,
        // while the price is computed from the stored level.
        ViewLevelText.text = (levelExplainText + (levelValue+1));
        NeedPrice = myUpgradePanel.CalculateUpgradePrice(myCardCategory, levelValue);
        ViewPriceText.text = NeedPrice.ToString();
    }

    public void SetEquipOn()
    {
        CheckImage.gameObject.SetActive(true);
        isEquipped = true;
    }

    public void SetEquipOff()
    {
        CheckImage.gameObject.SetActive(false);
        isEquipped = false;
    }

    public void DoChangeModeOn()
    {
        // Change mode starts only from the Normal panel state and only for a card that is not
        // already equipped.
        if(myUpgradePanel.myUpgradePanelState == UpgradePanelState.Normal && myUpgradePanel.isNotEquipAlready(myCardCategory, myColorEnum))
        {
            myUpgradePanel.ChangeModeOn(myCardCategory, myColorEnum);
        }
    }

    public void DoChangeSwap()
    {
        myUpgradePanel.SwapChange(myCardCategory, myColorEnum);
    }

    public void DoUpgrade()
    {
        // Needs the Normal panel state and enough money. With NeedPrice 100 and 150 money, the
        // upgrade runs and leaves 50; with 90 money nothing happens.
        if(myUpgradePanel.myUpgradePanelState == UpgradePanelState.Normal && NeedPrice <= Singleton<ValueManager>.GetInstance.GetMoneyValue())
        {
            Singleton<ValueManager>.GetInstance.MoneyPlus(-1 * NeedPrice, true);
            Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].DB_DropCardDatas.CardLevelUp((int)myColorEnum);

            // Refreshing the text also recomputes NeedPrice for the new level before CheckBuyable
            // recolors the buttons against the reduced money.
            SetLevelText(Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[(int)myCardCategory].DB_DropCardDatas.colorContentsInfos[(int)myColorEnum].Level);

            CardBumping();

            myUpgradePanel.CheckBuyable();

        }
    }

    void CardBumping()
    {

        // Killing running tweens and resetting the scale keeps rapid taps from stacking growth;
        // the bump grows to 1.2 in 0.15 s and shrinks back in 0.15 s.
        myTrf.DOKill();
        myTrf.localScale = Vector3.one;

        myTrf.DOScale(Vector3.one * 1.2f, 0.15f).OnComplete(() =>
        {
            myTrf.DOScale(Vector3.one, 0.15f);

        });
    }
    void CardBumping(float DelayTime)
    {

        myTrf.DOKill();
        myTrf.localScale = Vector3.one;

        myTrf.DOScale(Vector3.one * 1.2f, 0.15f).SetDelay(DelayTime).OnComplete(() =>
        {
            myTrf.DOScale(Vector3.one, 0.15f);

        });
    }

    public void ChangeButtonImageOn()
    {
        ChangeButtonImage.gameObject.SetActive(true);
    }

    public void ChangeButtonImageOff()
    {
        ChangeButtonImage.gameObject.SetActive(false);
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

    public void CheckHaveNot()
    {
        // This only locks the button; UnlockButton lifts the lock and bumps the card after a 0.5 s
        // delay.
        if(!Singleton<GameControllUIPanel>.GetInstance.GetIsUsableCard(myCardCategory, myColorEnum))
        {
            SetButtonHaveNot();
        }
    }

    void SetButtonHave()
    {
        LockObject.SetActive(false);
    }
    void SetButtonHaveNot()
    {
        LockObject.SetActive(true);
    }

    public void UnlockButton()
    {
        LockObject.SetActive(false);
        CardBumping(0.5f);
    }
}
