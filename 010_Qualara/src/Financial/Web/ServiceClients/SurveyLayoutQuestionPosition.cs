using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Places one survey question in a layout. The layout is linked both by object and by LayoutId.
/// Position gives the grid cell, and SurveyQuestionUuid is a nullable Guid.
/// </summary>
[DebuggerDisplay("SurveyLayoutQuestionPosition Id={Id}")]
public class SurveyLayoutQuestionPosition
{
    public ModificationInfo CreatedInfo { get; set; }
    public int Id { get; set; }
    public SurveyLayout Layout { get; set; }
    public int LayoutId { get; set; }
    public SurveyItemPosition Position { get; set; }
    public Guid? SurveyQuestionUuid { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
