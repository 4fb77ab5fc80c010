/*
 * Links one draft to a journal reference within one set of BC Microsoft Cloud integration
 * settings, with each navigation property paired with its integer key; the debugger display shows
 * only the Id.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftToBCMicrosoftCloudJournalAssociation Id={Id}")]
public class DraftToBCMicrosoftCloudJournalAssociation
{
    public BCMicrosoftCloudIntegrationSettings BCMicrosoftCloudIntegrationSettings { get; set; }
    public int BCMicrosoftCloudIntegrationSettingsId { get; set; }
    public Draft Draft { get; set; }
    public int DraftId { get; set; }
    public int Id { get; set; }
    public BCMicrosoftCloudJournalReference JournalReference { get; set; }
}
