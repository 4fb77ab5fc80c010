/*
 * Auditable type name whose string value equals the constant's own name.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class ActionCodeAuditableTypes
    {
        public const string ActionCodeManufacturerCustomerSettings = "ActionCodeManufacturerCustomerSettings";
    }
}
