/*
 * Pairs a sort direction with the ApplicationNotesAnswerToSupportSortProperty used to order answer
 * entries.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ApplicationNotesAnswerToSupportSortInfo
{
    #region Public Properties

    public SortDirection                      SortDirection { get; set; }
    public ApplicationNotesAnswerToSupportSortProperty  SortProperty  { get; set; }

    #endregion
}
