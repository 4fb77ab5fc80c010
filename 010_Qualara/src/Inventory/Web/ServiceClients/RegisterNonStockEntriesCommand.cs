/*
 * A command answered with Unit, keyed by a required appendix id and organizational unit id, which
 * must be set in the object initializer. The three entry model lists and the customer and supplier
 * actor ids are wrapped in Optional instead.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;

using Unit = Qualara.Core.Contract.Api.Response.Result.Unit;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class RegisterNonStockEntriesCommand : ICommandWithResult<Unit>
	{
		public Optional<System.Collections.Generic.IList<BundleProductNonStockEntryModel>> BundleProductModels { get; set; }
		public Optional<System.Collections.Generic.IList<ClaimNonStockEntryModel>> ClaimModels { get; set; }
		public Optional<int> CustomerActorId { get; set; }
		public required int NonStockAppendixId { get; init; }
		public Optional<System.Collections.Generic.IList<NonStockProductNonStockEntryModel>> NonStockProductModels { get; set; }
		public required int OrganizationalUnitId { get; init; }
		public Optional<int> SupplierActorId { get; set; }
	}
}
