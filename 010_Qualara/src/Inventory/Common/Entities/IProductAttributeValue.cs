/*
 * Describes one stored value of a product attribute, with a nullable slot for each kind of data
 * from bool and date to memo and URL, linked to its attribute both by id and by a navigation
 * property.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Inventory.Common.Entities
{
    public interface IProductAttributeValue
    {
        bool? BoolValue { get; set; }

        DateTimeOffset? DateValue { get; set; }

        decimal? DecimalValue { get; set; }

        int? EntityIdValue { get; set; }

        int Id { get; set; }

        int? IntValue { get; set; }

        string MemoValue { get; set; }

        ProductAttribute ProductAttribute { get; set; }

        int ProductAttributeId { get; set; }

        string StringValue { get; set; }

        string UrlValue { get; set; }
    }
}
