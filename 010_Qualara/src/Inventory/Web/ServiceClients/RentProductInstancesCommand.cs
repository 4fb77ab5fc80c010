/*
 * A command whose only member is a required list of ProductInstanceRentalDescriptor items.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RentProductInstancesCommand : ICommand
	{
		public required System.Collections.Generic.IList<ProductInstanceRentalDescriptor> Rentals { get; init; }
	}
}
