/*
 * Holds receipt text with a required GeneratedAt. Object initializers must set it even though a
 * parameterless constructor exists.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleReceipt Id={Id}")]
public class SaleReceipt {
    public required DateTimeOffset GeneratedAt { get; set; }
    public int Id { get; set; }
    public string Text { get; set; }

    public SaleReceipt() { }

}
