/// <summary>
/// Normal takes upgrades and starts an equip swap; Changing waits for the slot to swap into.
/// </summary>
public enum UpgradePanelState
{
    Normal,
    Changing
}
