/// <summary>
/// Page identifiers: None is value 0, followed by five named pages.
/// </summary>
public enum GiftPushPageId
{
    None,
    Main,
    RoleSelect,
    ChapterSelect,
    Revive,
    Discount,
}
