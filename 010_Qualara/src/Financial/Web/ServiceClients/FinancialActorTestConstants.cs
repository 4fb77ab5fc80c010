/*
 * Fixed identity values for test customers and suppliers. They hold two emails on a reserved
 * example domain, a customer first and last name, and a supplier organisation name.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialActorTestConstants
    {
        public const string MisaviaCustomerEmail = "customer@test.example";
        public const string MisaviaCustomerFirstName = "Apollo";
        public const string MisaviaCustomerLastName = "Misavia";
        public const string MisaviaSupplierEmail = "supplier@test.example";
        public const string MisaviaSupplierOrganizationName = "Supplier ABC Inc.";
    }
}
