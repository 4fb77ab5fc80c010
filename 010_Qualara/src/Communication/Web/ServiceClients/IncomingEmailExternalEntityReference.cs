namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// IsEmpty tells apart a message with no linked entity, whose other fields are then not meaningful.
/// </summary>
public class IncomingEmailExternalEntityReference
{
    public bool IsEmpty { get; set; }

    /// <summary>
    /// Gets or sets the optional entity ID.
    /// </summary>
    public int? EntityId { get; set; }

    /// <summary>
    /// Gets or sets the optional entity string identifier.
    /// </summary>
    public string EntityIdentifier { get; set; }

    /// <summary>
    /// Gets or sets the entity kind.
    /// </summary>
    public IncomingEmailMessageEntityReferenceKind? EntityKind { get; set; }
}
