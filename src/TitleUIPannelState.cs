/// <summary>
/// Which title-screen panel is shown: StageSelect or Upgrade.
/// </summary>
public enum TitleUIPannelState
{
    StageSelect,
    Upgrade
}
