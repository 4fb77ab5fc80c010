/*
 * One page of ApplicationNotesAnswerToSupport entries, exposed through IPageResult. Entries starts
 * empty, and OverallEntryCount is a nullable int, so a page may carry no total count.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ApplicationNotesAnswerToSupportPageResult : IPageResult<ApplicationNotesAnswerToSupport>
{
    #region Constructors

    public ApplicationNotesAnswerToSupportPageResult()
    {
        Entries = new List<ApplicationNotesAnswerToSupport>();
    }

    #endregion

    #region Public Properties

    public IList<ApplicationNotesAnswerToSupport> Entries          { get; set; }
    public int?                                   OverallEntryCount { get; set; }

    #endregion
}
