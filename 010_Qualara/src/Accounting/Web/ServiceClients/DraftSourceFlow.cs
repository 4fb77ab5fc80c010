/*
 * Tracks a flow that links a draft to the appendix sources in AppendixDrafts, with its state, any
 * error text, a discarded flag and audit info; the constructor starts AppendixDrafts as an empty
 * list.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftSourceFlow " + nameof(Id) + "={" + nameof(Id) + "}")]
public class DraftSourceFlow
{
    public IList<AppendixSource> AppendixDrafts { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public Draft Draft { get; set; }

    public string ErrorInfo { get; set; }

    public int Id { get; set; }

    public bool IsDiscarded { get; set; }

    public DraftSourceFlowState State { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }

    public DraftSourceFlow()
    {
        AppendixDrafts = new List<AppendixSource>();
    }
}
