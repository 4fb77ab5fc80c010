/*
 * One product added by a type field, with quantity, order and display text; Field points back to
 * the SalesOrderTypeField that lists it.
 */
using System.Diagnostics;
namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderTypeFieldProduct Id={Id}")]
    public class SalesOrderTypeFieldProduct
    {
        public SalesOrderTypeField? Field { get; set; }

        public int Id { get; set; }

        public int Order { get; set; }

        public string? ProductDisplayValue { get; set; }

        public int ProductId { get; set; }

        public decimal Quantity { get; set; }

        public Guid Uuid { get; set; }
    }
}
