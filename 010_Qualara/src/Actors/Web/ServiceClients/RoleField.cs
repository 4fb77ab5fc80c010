/*
 * Links a data field to a role, with a flag marking it mandatory. Field stays null until it is
 * assigned.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("RoleField Id={Id} FieldId={FieldId} FieldSystemName={Field.SystemName}")]
public class RoleField
{
	public IDataField Field { get; set; }

	public int Id { get; set; }

	public bool IsMandatory { get; set; }
}
