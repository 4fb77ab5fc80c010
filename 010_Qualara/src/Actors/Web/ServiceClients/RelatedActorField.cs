/*
 * Holds a data field tied to an actor relation, with its relation role and type beside the
 * IDataField metadata. The debugger shows it by Id and SystemName.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("DataField Id={Id} SystemName={SystemName}")]
public class RelatedActorField : IDataField
{
	/// <summary>
	/// null! only silences nullable warnings, so these strings stay null until they are set.
	/// </summary>
	public string DisplayName { get; set; } = null!;

	public int Id { get; set; }

	public bool IsSystem { get; set; }

	public int? Length { get; set; }

	public PredefinedFieldId PredefinedFieldId { get; set; }

	public ActorRelationRole RelationRole { get; set; }

	public ActorRelationType RelationType { get; set; }

	public string? RoleSystemName { get; set; }

	public string SystemName { get; set; } = null!;

	public string Tooltip { get; set; } = null!;

	public FieldType Type { get; set; }
}
