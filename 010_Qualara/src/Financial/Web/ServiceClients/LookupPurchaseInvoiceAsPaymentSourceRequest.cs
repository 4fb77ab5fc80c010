/*
 * Lookup of purchase invoices usable as payment source, matching Pattern, with MaxOptions and
 * optional excluded ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class LookupPurchaseInvoiceAsPaymentSourceRequest : ILookupRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }
    public required int MaxOptions { get; set; }
    public required string Pattern { get; set; }
}
