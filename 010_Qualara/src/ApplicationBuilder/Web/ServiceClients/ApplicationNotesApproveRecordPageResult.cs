/*
 * One page of ApplicationNotesApproveRecord entries, exposed through IPageResult. The constructor
 * sets Entries to an empty list, while OverallEntryCount stays null until it is assigned.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ApplicationNotesApproveRecordPageResult : IPageResult<ApplicationNotesApproveRecord>
{
    #region Constructors

    public ApplicationNotesApproveRecordPageResult()
    {
        Entries = new List<ApplicationNotesApproveRecord>();
    }

    #endregion

    #region Public Properties

    public IList<ApplicationNotesApproveRecord> Entries          { get; set; }
    public int?                                 OverallEntryCount { get; set; }

    #endregion
}
