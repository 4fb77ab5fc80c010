using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Survey layout for one SurveyType. It holds question and rich text positions plus creation and
/// update audit info.
/// </summary>
[DebuggerDisplay("SurveyLayout Id={Id}")]
public class SurveyLayout
{
    /// <summary>
    /// Both position lists start empty, so a new layout with no placed items still returns
    /// enumerable lists instead of null.
    /// </summary>
    public SurveyLayout()
    {
        QuestionPositions = new List<SurveyLayoutQuestionPosition>();
        RichTextPositions = new List<SurveyLayoutRichTextPosition>();
    }

    public ModificationInfo CreatedInfo { get; set; }
    public int Id { get; set; }
    public List<SurveyLayoutQuestionPosition> QuestionPositions { get; set; }
    public List<SurveyLayoutRichTextPosition> RichTextPositions { get; set; }
    public SurveyType SurveyType { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
