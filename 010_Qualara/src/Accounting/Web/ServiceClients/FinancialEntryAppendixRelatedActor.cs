/*
 * Links an appendix-related record id to the id of a related actor.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialEntryAppendixRelatedActor Id={Id}")]
public class FinancialEntryAppendixRelatedActor
{
    public int Id { get; set; }
    public int RelatedActorId { get; set; }
}
