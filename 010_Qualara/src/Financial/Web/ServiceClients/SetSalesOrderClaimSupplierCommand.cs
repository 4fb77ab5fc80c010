/*
 * Command that gives a claim a supplier. SupplierActorId is required but typed int?, so callers
 * must assign it explicitly even when they pass null.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetSalesOrderClaimSupplierCommand : ICommand
{
    public required int ClaimId { get; set; }
    public required int? SupplierActorId { get; set; }
}
