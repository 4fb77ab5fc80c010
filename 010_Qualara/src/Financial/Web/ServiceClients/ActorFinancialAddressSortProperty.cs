/*
 * Sort keys for actor financial addresses, where CreatedAt is 1 and DisplayName is 7.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum ActorFinancialAddressSortProperty
    {
        CreatedAt = 1,
        AddressLine1,
        AddressLine2,
        PostalCode,
        PostalDistrict,
        Country,
        DisplayName
    }
}
