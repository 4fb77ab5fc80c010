using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Cloud-specific settings that must be valid when resolving credentials and posting to the API proxy.
    /// </summary>
    [DebuggerDisplay("BCMicrosoftCloudIntegrationSettings Id={" + nameof(Id) + "}")]
    public class BCMicrosoftCloudIntegrationSettings
    {
        /// <summary>
        /// Optional Business Central appendix number prefix.
        /// </summary>
        public string? AppendixNumberPrefix { get; set; }

        /// <summary>
        /// Target BC company GUID used in cloud requests to the proxy.
        /// </summary>
        public required string CompanyId { get; set; }

        /// <summary>
        /// Configured QUALARA draft-to-BC journal routing rows.
        /// </summary>
        public List<DraftToBCMicrosoftCloudJournalAssociation> DraftToBCMicrosoftCloudJournalAssociations { get; set; }

        /// <summary>
        /// Primary key local to QUALARA.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Metadata record this integration belongs to.
        /// </summary>
        public required AccountingMetadataRecord MetadataRecord { get; set; }

        /// <summary>
        /// FK to <see cref="AccountingMetadataRecord"/>.
        /// </summary>
        public int MetadataRecordId { get; set; }

        /// <summary>
        /// Organizational-unit to BC dimension-value mappings used when
        /// <see cref="TransferOrganizationalUnitsAsDimensionValues"/> is enabled.
        /// </summary>
        public List<BCMicrosoftCloudOrganizationalUnitDimensionValue> OrganizationalUnitDimensionValues { get; set; }

        /// <summary>
        /// Optional BC dimension code under which organizational-unit-backed dimension
        /// values are expected to exist.
        /// </summary>
        public string? OrganizationalUnitsDimensionCode { get; set; }

        /// <summary>
        /// Azure AD tenant GUID.
        /// </summary>
        public required string TenantId { get; set; }

        /// <summary>
        /// When true, organizational units are transferred as BC dimension values.
        /// </summary>
        public bool TransferOrganizationalUnitsAsDimensionValues { get; set; }

        /// <summary>
        /// Both collections start empty so callers can add rows without a null check; an object
        /// with no mappings or routing rows has empty lists, not null.
        /// </summary>
        public BCMicrosoftCloudIntegrationSettings()
        {
            // Mappings are only consulted when TransferOrganizationalUnitsAsDimensionValues is
            // true, yet the list exists either way.
            OrganizationalUnitDimensionValues = new List<BCMicrosoftCloudOrganizationalUnitDimensionValue>();
            DraftToBCMicrosoftCloudJournalAssociations = new List<DraftToBCMicrosoftCloudJournalAssociation>();
        }
    }
}
