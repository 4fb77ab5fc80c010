using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Both property and direction are required, so no implicit sort exists.
/// </summary>
public class CurrencySortInfo
{
    /// <summary>
    ///     Gets and sets the actual sort property.
    /// </summary>
    public required CurrencySortProperty Property { get; set; }

    /// <summary>
    ///     Gets and sets the actual sort direction.
    /// </summary>
    public required SortDirection SortDirection { get; set; }
}
