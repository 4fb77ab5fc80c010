/*
 * Outcomes of resolving an accounting tax identifier. The failure codes are listed in order:
 * metadata record, organizational unit actor, then that actor's tax identifier.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Accounting tax identifier result code.
    /// </summary>
    public enum AccountingTaxIdentifierResultCode
    {
        Success = 1,
        MetadataRecordNotExists,
        MetadataRecordNotUsed,
        OrganizationalUnitActorNotExists,
        OrganizationalUnitActorHasNoTaxIdentifier,
        OrganizationalUnitActorTaxIdentifierCannotBeConverted
    }
}
