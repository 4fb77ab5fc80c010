/*
 * Request naming a supplier actor and its reference text, which are both required. IdsToExclude is
 * an Optional list that callers may leave out entirely.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoicesBySupplierReferenceRequest : IRequest
{
	public Optional<IList<int>> IdsToExclude { get; set; }
	public required int SupplierActorId { get; set; }
	public required string SupplierReference { get; set; }
}
