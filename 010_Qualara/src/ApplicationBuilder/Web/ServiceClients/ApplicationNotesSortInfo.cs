/*
 * Sort choice for notes. Unlike the other sort info types here, both of its members are required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class ApplicationNotesSortInfo
{
    #region Public Properties

    public required ApplicationNotesSortProperty Property      { get; set; }
    public required SortDirection SortDirection { get; set; }
    #endregion
}
