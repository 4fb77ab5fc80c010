/*
 * Declares a parameterless command that synchronises the inventory organizational-unit mirrors.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class SynchronizeInventoryOrganizationalUnitMirrorsCommand : ICommand
	{
	}
}
