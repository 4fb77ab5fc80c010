/*
 * Carries a required flag for banning from outgoing payments, two optional lists, one of string
 * identifiers and one of numeric ids, and a required QueryInvoicesBy value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdatePurchaseInvoicesBanStateCommand
    : ICommand,
      IRequest,
      IPolymorphicModel
{
    public required bool IsBannedFromOutgoingPayments { get; set; }
    public Optional<List<string>> PurchaseInvoiceIdentifiers { get; set; }
    public Optional<List<int>> PurchaseInvoiceIds { get; set; }
    /// <summary>
    /// This is required even though both lists are optional.
    /// </summary>
    public required QueryInvoicesBy QueryInvoicesBy { get; set; }
}
