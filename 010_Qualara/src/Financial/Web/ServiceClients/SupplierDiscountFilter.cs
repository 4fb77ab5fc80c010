using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Discount filter that matches a supplier by ActorId.
/// </summary>
public class SupplierDiscountFilter : IDiscountFilter
{
    public int ActorId { get; set; }
}
