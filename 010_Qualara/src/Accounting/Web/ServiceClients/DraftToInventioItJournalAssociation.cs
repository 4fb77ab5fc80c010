/*
 * Links a draft to an InventioIt journal reference under one set of InventioIt integration
 * settings, with each navigation property paired with its integer key; the debugger display shows
 * the Id.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftToInventioItJournalAssociation Id={Id}")]
public class DraftToInventioItJournalAssociation
{
    public Draft Draft { get; set; }
    public int DraftId { get; set; }
    public int Id { get; set; }
    public InventioItIntegrationSettings InventioItIntegrationSettings { get; set; }
    public int InventioItIntegrationSettingsId { get; set; }
    public InventioItJournalReference JournalReference { get; set; }
}
