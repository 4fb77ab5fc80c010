/*
 * Stores one Economic integration setup for a metadata record: the agreement grant token, the
 * customer and supplier creation settings, the actor and department transfer flags, and the
 * draft-to-journal associations.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("EconomicIntegrationSettings Id={Id}")]
public class EconomicIntegrationSettings
{
    public EconomicIntegrationSettings()
    {
        DraftToEconomicJournalAssociations = new List<DraftToEconomicJournalAssociation>();
    }
    public string AgreementGrantToken { get; set; }
    public EconomicCustomerCreateSettings CustomerCreateSettings { get; set; }
    public List<DraftToEconomicJournalAssociation> DraftToEconomicJournalAssociations { get; set; }
    public int Id { get; set; }
    public AccountingMetadataRecord MetadataRecord { get; set; }
    public int MetadataRecordId { get; set; }
    public EconomicSupplierCreateSettings SupplierCreateSettings { get; set; }
    public bool TransferActorsData { get; set; }
    public bool TransferOrganizationalUnitsAsDepartments { get; set; }
}
