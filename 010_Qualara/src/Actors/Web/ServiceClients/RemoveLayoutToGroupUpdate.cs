/*
 * A layout model update naming a layout-to-group link by its required id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveLayoutToGroupUpdate : IModelUpdateContract<Layout>
{
	public required int LayoutToGroupId { get; set; }
}
