using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.EavFields;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Survey entity that implements IEavEntity. Its Answers list, Subject and TypeId are required at
/// construction. ActorId, InstanceId, SubmittedAt and the Type navigation are nullable. Creation
/// and update audit info are held in ModificationInfo values.
/// </summary>
[DebuggerDisplay("Survey Id={Id}")]
public class Survey : IEavEntity
{
    public int? ActorId { get; set; }
    public required IList<SurveyAnswer> Answers { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public int Id { get; set; }
    public int? InstanceId { get; set; }
    public int OrganizationalUnitId { get; set; }
    public required SurveySubject Subject { get; set; }
    public DateTimeOffset? SubmittedAt { get; set; }
    /// <summary>
    /// Nullable, unlike the required TypeId, so the Type object may be absent while its id is
    /// present.
    /// </summary>
    public SurveyType? Type { get; set; }
    public required int TypeId { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
