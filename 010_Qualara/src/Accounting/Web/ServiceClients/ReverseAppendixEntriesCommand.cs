/*
 * Identifies the appendix to reverse by two required values, its appendix number and its draft id,
 * and replies with ReverseAppendixEntriesResult.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class ReverseAppendixEntriesCommand : ICommandWithResult<ReverseAppendixEntriesResult>
{
    public required int AppendixNumber { get; set; }
    public required int DraftId { get; set; }
}
