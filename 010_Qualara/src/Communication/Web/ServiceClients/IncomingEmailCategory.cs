/*
 * Incoming email category of one accounting metadata record, with its names and audit info.
 */
using System.Diagnostics;

using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// The escaped braces leave {Id} and {SystemName} in the text for the debugger to evaluate.
/// </summary>
[DebuggerDisplay($"IncomingEmailCategory Id={{{nameof(Id)}}} SystemName={{{nameof(SystemName)}}}")]
public class IncomingEmailCategory
{
    public int AccountingMetadataRecordId { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public string DisplayName { get; set; }

    public int Id { get; set; }

    public string SystemName { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
