/*
 * Layout update contract that gives a layout group id and the field ids, listed in order.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class OrderLayoutFieldsInGroupUpdate : IModelUpdateContract<Layout>
{
    public required int LayoutGroupId { get; set; }
    public required IReadOnlyList<int> OrderedIds { get; set; }
}
