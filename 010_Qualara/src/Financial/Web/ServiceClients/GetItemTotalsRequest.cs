/*
 * Describes a line item for a totals calculation. It takes a required price, quantity and
 * VAT-inclusion flag, plus an optional discount amount and VAT rate.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetItemTotalsRequest : IRequest
{
    public required bool IsPriceIncludedVat { get; set; }
    public required decimal Price { get; set; }
    public required decimal Quantity { get; set; }
    public Optional<decimal> DiscountAmount { get; set; }
    public Optional<decimal> VatRate { get; set; }
}
