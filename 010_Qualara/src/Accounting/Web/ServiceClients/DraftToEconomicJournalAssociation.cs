/*
 * Links a draft to an Economic journal under one set of Economic integration settings, with
 * navigation properties paired with their integer keys.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftToEconomicJournalAssociation Id={Id}")]
public class DraftToEconomicJournalAssociation
{
    public Draft Draft { get; set; }
    public int DraftId { get; set; }
    public EconomicIntegrationSettings EconomicIntegrationSettings { get; set; }
    public int EconomicIntegrationSettingsId { get; set; }
    /// <summary>
    /// The journal is identified by a plain number here, not by a reference object.
    /// </summary>
    public int EconomicJournalNumber { get; set; }
    public int Id { get; set; }
}
