/*
 * Asks for a barcode to be scanned into a given sales order. Barcode and SalesOrderId are
 * required, while OrganizationalUnitId is Optional<int>, letting a shared client pin the operation
 * to one unit or leave it unrestricted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Scans a barcode for a sales order. The barcode must encode a product instance, product variant, or product; on success the product is added as a sales order item.")]

public class ScanSalesOrderItemCommand : ICommand
{
    /// <summary>
    /// An empty string satisfies the required modifier, which only demands that the property be
    /// assigned.
    /// </summary>
    [Description("""
    The barcode to be scanned. It must be a product instance (icode), product variant (vcode), a plain product (code), or a special gift card (gcode).
    """)]
    public required string Barcode
    {
        get;
        set;
    }
    [Description("""
    Defines that the client on whose behalf operations will be done have to match with the given organizational unit.
    It supports restricting operations in respective organizational units for shared clients.
    """)]
    public Optional<int> OrganizationalUnitId
    {
        get;
        set;
    }
    [Description("""
    The sales order to scan the barcode for.
    """)]
    public required int SalesOrderId
    {
        get;
        set;
    }
}
