/*
 * Stores one attribute value of a variant in typed slots for bool, date, decimal, entity id, int,
 * memo, string and url values, beside the attribute it belongs to.
 */
using Qualara.Inventory.Common.Entities;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

[DebuggerDisplay("ProductVariantAttributeValue Id={Id}")]
public class ProductVariantAttributeValue : IProductAttributeValue
{
    public bool? BoolValue { get; set; }

    public DateTimeOffset? DateValue { get; set; }

    public decimal? DecimalValue { get; set; }

    public int? EntityIdValue { get; set; }

    public int Id { get; set; }

    public int? IntValue { get; set; }

    public string MemoValue { get; set; }

    public ProductAttribute ProductAttribute { get; set; }

    public int ProductAttributeId { get; set; }

    public string StringValue { get; set; }

    public string UrlValue { get; set; }
}
