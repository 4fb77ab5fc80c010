/*
 * A command renting one product instance to a customer for a From to To period at a sales amount.
 * Every member is required and init-only except Source, which is wrapped in Optional and settable.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RentProductInstanceCommand : ICommand
	{
		public required int CustomerActorId { get; init; }
		public required string CustomerDisplayName { get; init; }
		public required System.DateTimeOffset From { get; init; }
		public required int InstanceId { get; init; }
		public required int OrganizationalUnitId { get; init; }
		public required decimal SalesAmount { get; init; }
		public Optional<RentalSource> Source { get; set; }
		public required System.DateTimeOffset To { get; init; }
	}
}
