/*
 * Carries optional references to a product, one of its instances and a variant, plus a display
 * text; every field is nullable, so a reference may name any subset of them.
 */
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("A reference to a product instance from a sales point of view.")]
public class SalesProductInstanceReference
{
    [Description("""
    A display value that named the product instance and eventually the product variant
    """)]
    public string? DisplayValue
    {
        get;
        set;
    }
    public int? ProductId
    {
        get;
        set;
    }
    public int? ProductInstanceId
    {
        get;
        set;
    }
    public int? ProductVariantId
    {
        get;
        set;
    }
}
