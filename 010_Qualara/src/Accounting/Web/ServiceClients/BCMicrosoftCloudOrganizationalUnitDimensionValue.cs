using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Maps one QUALARA organizational unit to one BC dimension value code. Used when
    /// <see cref="BCMicrosoftCloudIntegrationSettings.TransferOrganizationalUnitsAsDimensionValues"/> is
    /// enabled.
    /// </summary>
    [DebuggerDisplay("BCMicrosoftCloudOrganizationalUnitDimensionValue Id={" + nameof(Id) + "}")]
    public class BCMicrosoftCloudOrganizationalUnitDimensionValue
    {
        /// <summary>
        /// BC dimension-value code mapped to this organizational unit.
        /// </summary>
        public required string DimensionValueCode { get; set; }

        /// <summary>
        /// Primary key local to QUALARA.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Integration settings this mapping belongs to.
        /// </summary>
        public BCMicrosoftCloudIntegrationSettings? IntegrationSettings { get; set; }

        /// <summary>
        /// FK to <see cref="BCMicrosoftCloudIntegrationSettings"/>.
        /// </summary>
        public int IntegrationSettingsId { get; set; }

        /// <summary>
        /// QUALARA organizational unit this mapping applies to.
        /// </summary>
        public int OrganizationalUnitId { get; set; }
    }
}
