/*
 * Runs the upgrade screen: one row of color buttons per card category, indexed by the CardCategory
 * value, plus a nexus upgrade block and gem percentage texts. Init marks equipped colors, copies
 * price balance into the rows, fills the nexus display and refreshes buyable states. Swapping an
 * equipped color takes two calls. ChangeModeOn stores the incoming color and highlights the
 * equipped ones; SwapChange then replaces the chosen equipped color, saves the equip list and
 * calls ChangeModeOff to restore the normal look. Prices grow linearly with level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : MonoBehaviour
{
    public TitleUIPannel myTitleUiPanel;
    public RectTransform myTrf;
    public UpgradePanelState myUpgradePanelState;
    public upgradeCards[] upgradeCardButtonPanels;
    public UpgradeLevelInformation myPriceBalanceInfo;

    public RectTransform ViewTrf;

    /// <summary>
    /// Color waiting to be equipped between ChangeModeOn and SwapChange.
    /// </summary>
    int changingCardColorIndex;

    public Image spriteRen;
    public Text levelText;
    public Text hpText;
    public Text priceText;
    string levelString = "Level.";
    string hpString = "hp:";
    public GameObject NexusUpgradeBtn;

    public RectTransform castleUpgradeFrame;
    #region GemEvolution

    public Text[] GemValueTexts;
    string GemFixingText = "%▲";
    #endregion
    public void Init()
    {
        for (int i = 0; i < upgradeCardButtonPanels.Length; i++)
        {
            // Row i reads unitCardSlots[i], so GameControllUIPanel needs a slot for every row.
            SetEquipCards(i);


        }
        SetPrices();
        SetBtnState();
        CheckBuyable();
        GemTextSetting();
    }

    /// <summary>
    /// Slides ViewTrf left by as much as the green cards, the last of each row, stick out past the
    /// panel's right edge, so they come into view.
    /// </summary>
    public void FocusToGreen()
    {
        // Green is the fourth button of row 0.
        RectTransform green = (RectTransform)upgradeCardButtonPanels[0].upgradeCardButtons[(int)ColorEnum.Green].transform;
        // Difference of right edges, e.g. green centered at 1100 and 200 wide ends at 1200, and a
        // panel centered at 540 and 1080 wide ends at 1080, so the view moves 120 left; a card
        // already inside gives zero or less and nothing moves.
        float overflow = (green.position.x + green.sizeDelta.x / 2) - (myTrf.position.x + myTrf.sizeDelta.x / 2);
        if (overflow > 0)
        {
            ViewTrf.anchoredPosition += Vector2.left * overflow;
        }
    }

    public void SetPrices()
    {
        for (int i = 0; i < upgradeCardButtonPanels.Length; i++)
        {
            //공통

            upgradeCardButtonPanels[i].coolTimeOriginNeedPrice = myPriceBalanceInfo.CoolTimeUpgradePriceBalance.Level1Price;
            // Cooldown pricing is the same for every row; card pricing depends on which category
            // the row index equals.
            upgradeCardButtonPanels[i].coolTimeUpgradeRate = myPriceBalanceInfo.CoolTimeUpgradePriceBalance.PriceGrowthRate;
            // Row order must follow CardCategory, since the row index is compared to its values.
            if (i == (int)CardCategory.Unit)
            {
                //유닛카드의
                upgradeCardButtonPanels[i].cardOriginNeedPirce = myPriceBalanceInfo.UnitUpgradePriceBalance.Level1Price;
                upgradeCardButtonPanels[i].cardUpgradeRate = myPriceBalanceInfo.UnitUpgradePriceBalance.PriceGrowthRate;
            }
            else if (i == (int)CardCategory.Build)
            {
                //건설카드의 
                upgradeCardButtonPanels[i].cardOriginNeedPirce = myPriceBalanceInfo.BuildUpgradePriceBalacance.Level1Price;
                upgradeCardButtonPanels[i].cardUpgradeRate = myPriceBalanceInfo.BuildUpgradePriceBalacance.PriceGrowthRate;
            }
            else if(i == (int)CardCategory.Skill)
            {
                //마법카드의 
                upgradeCardButtonPanels[i].cardOriginNeedPirce = myPriceBalanceInfo.MagicUpgradePriceBalance.Level1Price;
                upgradeCardButtonPanels[i].cardUpgradeRate = myPriceBalanceInfo.MagicUpgradePriceBalance.PriceGrowthRate;
            }
        }
    }

    public void CheckBuyable()
    {
        for (int i = 0; i < upgradeCardButtonPanels.Length; i++)
        {
            upgradeCardButtonPanels[i].SetBuyable();
        }
    }

    public void ChangeModeOn(CardCategory cardCategory ,ColorEnum cardColor)
    {
        // The Changing state lasts until ChangeModeOff.
        myUpgradePanelState = UpgradePanelState.Changing;
        int cardCategoryIndex = (int)cardCategory;
        changingCardColorIndex = (int)cardColor;

        //색깔은 인덱스로 처리한다.
        int[] equippedColors = Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[cardCategoryIndex].DB_DropCardDatas.equipCardNumbers;
        for (int i = 0; i < equippedColors.Length; i++)
        {
            // The highlighted buttons are the equipped colors, the ones that can be swapped out.
            upgradeCardButtonPanels[cardCategoryIndex].upgradeCardButtons[equippedColors[i]].ChangeButtonImageOn();
        }
    }

    public void SetEquipCards(int cardCategoryIndex)
    {
        int[] equippedColors = Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[cardCategoryIndex].DB_DropCardDatas.equipCardNumbers;
        for (int i = 0; i < equippedColors.Length; i++)
        {
            // Only marks equipped colors and never clears a mark; SwapChange clears the outgoing
            // color's button with SetEquipOff.
            upgradeCardButtonPanels[cardCategoryIndex].upgradeCardButtons[equippedColors[i]].SetEquipOn();
        }
    }

    public void SetEquipCards(CardCategory cardCategory)
    {
        int cardCategoryIndex = (int)cardCategory;
        SetEquipCards(cardCategoryIndex);
    }

    public bool isNotEquipAlready
        (CardCategory cardCategory
        , ColorEnum cardColor)
    {
        int cardCategoryIndex = (int)cardCategory;
        int cardColorIndex = (int)cardColor;

        // Returns true only when no equip slot holds the color.
        for (int i = 0; i < Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[cardCategoryIndex].DB_DropCardDatas.equipCardNumbers.Length; i++)
        {
            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[cardCategoryIndex].DB_DropCardDatas.equipCardNumbers[i] == cardColorIndex)
            {
                return false;
            }
        }
        return true;
    }

    public void SwapChange(CardCategory cardCategory , ColorEnum cardColor)
    {
        int cardCategoryIndex = (int)cardCategory;
        int cardColorIndex = (int)cardColor;
        for (int i = 0; i < Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[cardCategoryIndex].DB_DropCardDatas.equipCardNumbers.Length; i++)
        {
            // Every slot holding the outgoing color gets the pending one; if none holds it,
            // nothing is replaced, but the button is still cleared and the list saved.
            if (Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[cardCategoryIndex].DB_DropCardDatas.equipCardNumbers[i] == cardColorIndex)
            {
         
                Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[cardCategoryIndex].DB_DropCardDatas.equipCardNumbers[i]= changingCardColorIndex;
    
            }
        }

        // The incoming color's button is marked later by ChangeModeOff through SetEquipCards.
        upgradeCardButtonPanels[cardCategoryIndex].upgradeCardButtons[cardColorIndex].SetEquipOff();
        
        // Saved at once, so the new equip list is in ObscuredPrefs for the next LoadEquipValues.
        Singleton<GameControllUIPanel>.GetInstance.unitCardSlots[cardCategoryIndex].DB_DropCardDatas.SaveEquipValues();

        ChangeModeOff(cardCategoryIndex);


    }

    public void ChangeModeOff(int cardCategory)
    {
        myUpgradePanelState = UpgradePanelState.Normal;
        for (int i = 0; i < upgradeCardButtonPanels[cardCategory].upgradeCardButtons.Length; i++)
        {
            upgradeCardButtonPanels[cardCategory].upgradeCardButtons[i].ChangeButtonImageOff();
        }
        SetEquipCards(cardCategory);
    }

    public int CalculateUpgradePrice(CardCategory category , int LevelValue)
    {
        float NeedPrice = upgradeCardButtonPanels[(int)category].cardOriginNeedPirce;
        float UpgradeRate = upgradeCardButtonPanels[(int)category].cardUpgradeRate;
        // Level 0 costs the base, and each level adds rate times base: base 100, rate 0.5, level 3
        // gives 100 + 150 = 250; the int cast drops any fraction.
        float calcPrice = NeedPrice + (LevelValue * UpgradeRate * NeedPrice);
        return (int)calcPrice;
    }

    public int CalculateCoolTimeUpgradePrice(CardCategory category, int LevelValue)
    {
        // Reads ValueManager's balance rather than the row fields that SetPrices fills.
        float NeedPrice = Singleton<ValueManager>.GetInstance.PriceBalanceValues.CoolTimeUpgradePriceBalance.Level1Price;
        float UpgradeRate = Singleton<ValueManager>.GetInstance.PriceBalanceValues.CoolTimeUpgradePriceBalance.PriceGrowthRate;
        float calcPrice = NeedPrice + (LevelValue * UpgradeRate * NeedPrice);
        return (int)calcPrice;
    }

    void SetBtnState()
    {
        int targetLevel = Singleton<FiledObjectManager>.GetInstance.NexusLevel.GetValue();
        // No next nexus means the top level, so the last nexus in levelNexuses is shown.
        if (Singleton<FiledObjectManager>.GetInstance.GetNextNexus() == null)
        {
            spriteRen.sprite = Singleton<FiledObjectManager>.GetInstance.levelNexuses[Singleton<FiledObjectManager>.GetInstance.levelNexuses.Length - 1].NexusSprite;
            // Levels are shown one higher than stored, so a stored 0 reads Level.1.
            levelText.text = levelString + (Singleton<FiledObjectManager>.GetInstance.NexusLevel.GetValue() + 1);
            hpText.text = hpString + Singleton<FiledObjectManager>.GetInstance.levelToHP(Singleton<FiledObjectManager>.GetInstance.NexusLevel.GetValue());
            priceText.text = Singleton<FiledObjectManager>.GetInstance.levelToPrice(Singleton<FiledObjectManager>.GetInstance.NexusLevel.GetValue() + 1).ToString();
           
            

        }
        else
        {

            spriteRen.sprite = Singleton<FiledObjectManager>.GetInstance.GetTargetNexus().NexusSprite;
            levelText.text = levelString + (Singleton<FiledObjectManager>.GetInstance.GetTargetNexus().myLevel + 1);
            hpText.text = hpString + Singleton<FiledObjectManager>.GetInstance.levelToHP(Singleton<FiledObjectManager>.GetInstance.GetTargetNexus().myLevel);
            // Otherwise the price shown is the next nexus's own price.
            priceText.text = Singleton<FiledObjectManager>.GetInstance.GetNextNexus().myPrice.ToString();
        }


        






        }

    public void btnReactUpgradeCastle()
    {
        // Affordable when the next level's price is at most the current money.
        if (Singleton<FiledObjectManager>.GetInstance.levelToPrice(Singleton<FiledObjectManager>.GetInstance.NexusLevel.GetValue() + 1) <= Singleton<ValueManager>.GetInstance.GetMoneyValue())
        {
                      Singleton<SoundManager>.GetInstance.upgradeSound.Play();
            // Money is spent by adding the negated price.
            Singleton<ValueManager>.GetInstance.MoneyPlus(-Singleton<FiledObjectManager>.GetInstance.levelToPrice(Singleton<FiledObjectManager>.GetInstance.NexusLevel.GetValue() + 1), true);
            Singleton<FiledObjectManager>.GetInstance.UpgradeNexus();

            SetBtnState();



            // Kills any running scale tween and resets the scale, so repeated clicks don't
            // compound the 1.1 pump.
            castleUpgradeFrame.DOKill();
            castleUpgradeFrame.localScale = Vector3.one;
            castleUpgradeFrame.DOScale(Vector3.one * 1.1f, 0.15f).OnComplete(()=>
            { castleUpgradeFrame.DOScale(Vector3.one, 0.15f); });
        }
    }

    public void GemTextSetting()
    {
        for (int i = 0; i < GemValueTexts.Length; i++)
        {
            // One text per gem index, showing its value followed by the percent suffix.
            GemValueTexts[i].text = Singleton<ValueManager>.GetInstance.GetGemValue(i) + GemFixingText;
        }
    }
}
