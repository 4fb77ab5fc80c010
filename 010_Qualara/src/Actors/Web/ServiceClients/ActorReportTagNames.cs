/*
 * Report tag system names forming a dotted hierarchy. Four tags extend Actors.DirectoryReports
 * with one more segment, while Actors.Accounting sits outside it. A plain prefix test on the
 * Customer tag would also match CustomerEdit.
 */
namespace Qualara.Actors.Web.ServiceClients;
public static class ActorReportTagNames
{
    public const string AccountingReportsTagSystemName = "Actors.Accounting";
    public const string CustomerEditReportsTagSystemName = "Actors.DirectoryReports.CustomerEdit";
    public const string CustomersReportsTagSystemName = "Actors.DirectoryReports.Customer";
    public const string DirectoryReportsTagSystemName = "Actors.DirectoryReports";
    public const string SupplierEditReportsTagSystemName = "Actors.DirectoryReports.SupplierEdit";
    public const string SuppliersReportsTagSystemName = "Actors.DirectoryReports.Supplier";
}
