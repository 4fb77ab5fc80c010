/*
 * Change set for a referenced charge. ReferencedChargeId is a plain int, and the amount to pay and
 * the print flag are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ChangeSaleReferencedChargeModel
{
    public Optional<decimal> AmountToPay { get; set; }
    public Optional<bool> IsPrintNeeded { get; set; }
    public int ReferencedChargeId { get; set; }
}
