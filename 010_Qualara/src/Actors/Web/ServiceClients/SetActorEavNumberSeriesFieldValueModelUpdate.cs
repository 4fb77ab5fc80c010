/*
 * An update for any IEavEntity that sets the number-series field, named by its system name, to a
 * string value. Both values are required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields;

namespace Qualara.Actors.Web.ServiceClients;

public class SetActorEavNumberSeriesFieldValueModelUpdate : IModelUpdateContract<IEavEntity>
{
	public required string FieldSystemName { get; set; }

	public required string Value { get; set; }
}
