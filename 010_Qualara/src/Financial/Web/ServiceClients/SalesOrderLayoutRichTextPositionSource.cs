/*
 * Position and rich text for a layout block; RichText may be null here.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderLayoutRichTextPositionSource
    {
        public SalesOrderFieldPosition? Position { get; set; }

        public string? RichText { get; set; }
    }
}
