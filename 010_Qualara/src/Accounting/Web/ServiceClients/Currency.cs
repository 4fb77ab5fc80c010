/*
 * Currency model with ISO code, system and display names, major and minor unit labels, a positive
 * pattern, a default flag and cash types; the constructor starts CashTypes as an empty list so it
 * can be added to directly.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
///     Represents currency model.
/// </summary>
[DebuggerDisplay("Currency Id={Id} SystemName={SystemName}")]
public class Currency
{
    public IList<CashType> CashTypes { get; set; }

    public string DisplayName { get; set; }

    public int Id { get; set; }

    public bool IsDefault { get; set; }

    public string IsoCode { get; set; }

    public string MajorUnitsDisplayValue { get; set; }

    public string MinorUnitsDisplayValue { get; set; }

    public CurrencyPositivePattern PositivePattern { get; set; }

    public string SystemName { get; set; }

    public Currency()
    {
        CashTypes = new List<CashType>();
    }
}
