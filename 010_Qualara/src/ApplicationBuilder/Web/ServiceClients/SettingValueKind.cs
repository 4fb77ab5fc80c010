namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Data kinds a setting value can hold, numbered 1 to 9, with no zero member.
/// </summary>
public enum SettingValueKind
{
    Int = 1,
    String = 2,
    Bool = 3,
    DateTime = 4,
    Brush = 5,
    Memo = 6,
    Image = 7,
    EmailAddress = 8,
    Decimal = 9,
}
