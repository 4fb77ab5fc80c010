/*
 * Update contract for an ActionCode. Every field is wrapped in Optional and none is required,
 * covering account mode and number, display name, VAT exemption, revenue and DB inclusion, cost
 * flags and print flags.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeActionCodeModelUpdate : IModelUpdateContract<ActionCode>
{
    public Optional<ActionCodeAccountMode> AccountMode { get; set; }
    /// <summary>
    /// The inner int? lets a null account number be passed inside the Optional, which the bool and
    /// string fields here cannot carry.
    /// </summary>
    public Optional<int?> AccountNumber { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<bool> ExemptVat { get; set; }
    public Optional<bool> IncludedInDb { get; set; }
    public Optional<bool> IncludedInRevenue { get; set; }
    public Optional<bool> IsCostOnly { get; set; }
    public Optional<bool> ShouldBePrintedOnInvoice { get; set; }
    public Optional<bool> ShouldBePrintedOnSalesOrder { get; set; }
    public Optional<bool> UseCostPrice { get; set; }
}
