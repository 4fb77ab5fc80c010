/*
 * A layout model update naming, by required id, a field to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveLayoutFieldUpdate : IModelUpdateContract<Layout>
{
	public required int FieldId { get; set; }
}
