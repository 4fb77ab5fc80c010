/*
 * A text line tied to a product, with a single-order flag.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderTextLine
    {
        public int ProductId { get; set; }

        public bool ShouldBeAddedInSingleOrderCase { get; set; }

        public string? Text { get; set; }
    }
}
