/*
 * Request naming a supplier actor and a reference, both required, with an Optional list of ids to
 * exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseOrdersBySupplierReferenceRequest : IRequest
{
	public required int SupplierActorId { get; set; }
	public required string SupplierReference { get; set; }
	public Optional<IList<int>> IdsToExclude { get; set; }
}
