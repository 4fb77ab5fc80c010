/*
 * Partial update of a purchase delivery's header: delivery date, organizational unit, subject and
 * supplier reference. OrganizationalUnitId wraps a plain int, so it can never be set to null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseDeliveryModelUpdate : IModelUpdateContract<PurchaseDelivery>
{
    public Optional<DateTimeOffset?> DeliveryDate { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public Optional<string> Subject { get; set; }
    public Optional<string> SupplierReference { get; set; }
}
