/*
 * Holds an actor read from an external source, with its extension-field values and related-actor
 * values kept in dictionaries.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.SyncTool.Actions.BaseActorImportAction;

public class ExternalActor
{
	public Dictionary<EavField, string?> FieldValues { get; internal set; } = new ();

    /// <summary>
    /// A public field rather than a property.
    /// </summary>
    public string? Identifier;

	/// <summary>
	/// Keyed by related-actor field, so each field holds at most one value.
	/// </summary>
	public Dictionary<RelatedActorField, string?> RelatedActorFieldValues { get; internal set; } = new ();
}
