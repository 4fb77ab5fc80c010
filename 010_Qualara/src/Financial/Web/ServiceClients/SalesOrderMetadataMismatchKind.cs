/*
 * Tells which metadata mismatched on a sales order: Stock = 1 or Accounting = 2.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderMetadataMismatchKind
{
    Stock = 1,
    Accounting = 2,
}
