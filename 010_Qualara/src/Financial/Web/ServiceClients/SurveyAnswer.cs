using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One survey answer that joins a Survey to an EavFieldValue. Each link is held twice, as a
/// navigation object and as an int id, and it also carries creation and update audit info.
/// </summary>
[DebuggerDisplay("SurveyAnswer Id={Id}")]
public class SurveyAnswer
{
    public ModificationInfo CreatedInfo { get; set; }
    public EavFieldValue EavFieldValue { get; set; }
    public int EavFieldValueId { get; set; }
    public int Id { get; set; }
    public Survey Survey { get; set; }
    public int SurveyId { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
