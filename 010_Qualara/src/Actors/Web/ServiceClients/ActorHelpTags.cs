/*
 * Help tag names for actor reports and screens. Each value comes from nameof, so it equals the
 * constant's own identifier. Renaming a constant therefore changes the tag text itself, not just
 * the symbol.
 */
namespace Qualara.Actors.Web.ServiceClients;
public static class ActorHelpTags
{
    /// <summary>
    /// Report tags: fifteen names starting with ReportActors. Several differ only by one letter or
    /// a suffix, for example ReportActorsCustomerSpecification, ReportActorsCustomersSpecification
    /// and ReportActorsCustomerSpecificationLight. Each is a separate tag, so choose by exact name.
    /// </summary>
    public const string ReportActorsCreditorBalance = nameof(ReportActorsCreditorBalance);
    public const string ReportActorsCustomerLabel = nameof(ReportActorsCustomerLabel);
    public const string ReportActorsCustomers = nameof(ReportActorsCustomers);
    public const string ReportActorsCustomerSpecification = nameof(ReportActorsCustomerSpecification);
    public const string ReportActorsCustomerSpecificationLight = nameof(ReportActorsCustomerSpecificationLight);
    public const string ReportActorsCustomersSpecification = nameof(ReportActorsCustomersSpecification);
    public const string ReportActorsCustomerUnsettledInvoices = nameof(ReportActorsCustomerUnsettledInvoices);
    public const string ReportActorsCustomerUnsettledInvoicesLight = nameof(ReportActorsCustomerUnsettledInvoicesLight);
    public const string ReportActorsDebtorBalance = nameof(ReportActorsDebtorBalance);
    public const string ReportActorsDebtorsCashPayments = nameof(ReportActorsDebtorsCashPayments);
    public const string ReportActorsSupplierSpecification = nameof(ReportActorsSupplierSpecification);
    public const string ReportActorsSuppliersSpecification = nameof(ReportActorsSuppliersSpecification);
    public const string ReportActorsSupplierUnsettledInvoices = nameof(ReportActorsSupplierUnsettledInvoices);
    public const string ReportActorsUnsettledInvoices = nameof(ReportActorsUnsettledInvoices);
    public const string ReportActorsUnsettledPurchaseInvoices = nameof(ReportActorsUnsettledPurchaseInvoices);
    /// <summary>
    /// Screen tags for the four directory lists: contact persons, customers, organizational units
    /// and suppliers.
    /// </summary>
    public const string ScreenActorDirectoryContactPersonList = nameof(ScreenActorDirectoryContactPersonList);
    public const string ScreenActorDirectoryCustomerList = nameof(ScreenActorDirectoryCustomerList);
    public const string ScreenActorDirectoryOrganizationalUnitList = nameof(ScreenActorDirectoryOrganizationalUnitList);
    public const string ScreenActorDirectorySupplierList = nameof(ScreenActorDirectorySupplierList);
}
