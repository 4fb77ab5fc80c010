/*
 * Commands the undoing of a product instance's discarding, naming the instance by a required id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UndoProductInstanceDiscardingCommand : ICommand
	{
		public required int ProductInstanceId { get; set; }
	}
}
