/*
 * Identifies a sales order by id and a nullable identifier string.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderReference
    {
        public int Id { get; set; }

        public string? Identifier { get; set; }
    }
}
