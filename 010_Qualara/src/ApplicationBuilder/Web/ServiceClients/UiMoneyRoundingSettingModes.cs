namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Specifies the available rounding modes for money values.
/// </summary>
public enum UiMoneyRoundingSettingModes
{
    /// <summary>
    /// Rounds using standard away-from-zero rounding,
    /// for example 10.5 → 11 and -10.5 → -11.
    /// </summary>
    StandardAwayFromZero = 1,

    /// <summary>
    /// Rounds using banker’s rounding (ToEven rounding),
    /// which reduces cumulative bias by rounding halfway values to the nearest
    /// even integer (for example 10.5 → 10 and 11.5 → 12).
    /// </summary>
    BankersHalfToEven
}
