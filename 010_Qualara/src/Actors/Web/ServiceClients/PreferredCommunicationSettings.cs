/*
 * One actor's communication preference: the kind, whether consent was received, a metadata record
 * id, and created and updated ModificationInfo.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("PreferredCommunicationSettings Id={Id}")]
public class PreferredCommunicationSettings
{
    #region Properties

    /// <summary>
    /// Both Actor and ActorId are plain properties, and setting one does not change the other in
    /// this type.
    /// </summary>
    public Actor Actor { get; set; }

    public int ActorId { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public int Id { get; set; }

    public bool IsConsentReceived { get; set; }

    public int MetadataRecordId { get; set; }

    public PreferredCommunicationKind PreferredCommunicationKind { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }

    #endregion
}
