using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Input shape for linking a message to an entity; unlike the read model, EntityId and EntityKind
/// are not nullable here.
/// </summary>
public class IncomingEmailExternalEntityReferenceModel
{
    /// <summary>
    /// Required to present and such.
    /// </summary>
    public int EntityId { get; set; }

    public Optional<string> EntityIdentifier { get; set; }

    /// <summary>
    /// Required.
    /// </summary>
    public IncomingEmailMessageEntityReferenceKind EntityKind { get; set; }
}
