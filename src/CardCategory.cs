/// <summary>
/// Card kinds in card-slot order: unit cards, buildings, then skills.
/// </summary>
public enum CardCategory
{
    Unit,
    Build,
    Skill
}
