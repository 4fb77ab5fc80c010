/*
 * Holds a nullable contra account number and a cost product instance id with its display name.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class ContraAccountSettings
    {
        public int? ContraAccountNumber { get; set; }

        public string CostProductInstanceDisplayName { get; set; }

        public int? CostProductInstanceId { get; set; }
    }
}
