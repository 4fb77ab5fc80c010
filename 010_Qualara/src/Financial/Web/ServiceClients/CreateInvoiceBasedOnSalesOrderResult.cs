/*
 * Holds an id and a nullable invoice creation error result.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateInvoiceBasedOnSalesOrderResult
    {

        public CreateInvoiceResult? CreateInvoiceError { get; set; }

        public int Id { get; set; }
    }
}
