/*
 * Pairs an appendix number with a draft id. Both are required.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AiiaEntryCreatedAppendix {
    public required int AppendixNumber { get; set; }
    public required int DraftId { get; set; }
}
