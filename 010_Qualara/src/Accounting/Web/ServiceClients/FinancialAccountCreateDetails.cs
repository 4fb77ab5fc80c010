/*
 * Options for creating a financial account; the Optional flags may be left unset, while IsBalance
 * is a plain bool and always carries a value.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountCreateDetails
{
    public Optional<bool> IsActorRequired { get; set; }
    public bool IsBalance { get; set; }
    public Optional<bool> IsEnabled { get; set; }
    public Optional<bool> IsEnabledForManualEntries { get; set; }
}
