/*
 * Serializable group of a cool time upgrade button, its card buttons and price settings;
 * SetBuyable refreshes all their displays.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public struct upgradeCards
{
    public float coolTimeOriginNeedPrice;
    public float coolTimeUpgradeRate;

    public float cardOriginNeedPirce;
	public float cardUpgradeRate;

    public CoolTimeUpgradeButton coolTimeUpgradeButton;

    public UpgradeCardButton[] upgradeCardButtons;

    public void SetBuyable()
    {
        coolTimeUpgradeButton.SetLevelText();

        for (int i = 0; i < upgradeCardButtons.Length; i++)
        {
            coolTimeUpgradeButton.CheckButtonUsable();

            upgradeCardButtons[i].SetLevelText();
            // The price text is refreshed first, so the affordability check uses the current
            // price.
            upgradeCardButtons[i].CheckButtonUsable();

            upgradeCardButtons[i].CheckHaveNot();
        }
    }
}
