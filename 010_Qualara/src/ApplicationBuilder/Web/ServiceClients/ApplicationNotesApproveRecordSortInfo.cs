/*
 * Pairs a sort direction with the ApplicationNotesApproveRecordSortProperty used to order approval
 * records.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ApplicationNotesApproveRecordSortInfo
{
    #region Public Properties

    public SortDirection                        SortDirection { get; set; }
    public ApplicationNotesApproveRecordSortProperty  SortProperty  { get; set; }

    #endregion
}
