/*
 * Result of deleting an action code: a DeleteResultCode plus usage kinds. The constructor starts
 * UsageKinds as an empty list.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteActionCodeResult
{
    public DeleteResultCode DeleteResultCode { get; set; }

    public IList<ActionCodeUsageKind> UsageKinds { get; set; }

    public DeleteActionCodeResult()
    {
        UsageKinds = new List<ActionCodeUsageKind>();
    }
}
