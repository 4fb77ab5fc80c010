/*
 * Reference from a customer subscription to another entity: its kind, identifier, organizational
 * unit and subscription name. The Billwerk invoice id, the invoice state and the accounting
 * appendix number are nullable, so they may be absent.
 */
namespace Qualara.Financial.Web.ServiceClients;

public partial class CustomerSubscriptionReferenceInfo
{
    public int? AccountingAppendixNumber { get; set; }

    public int? BillwerkInvoiceId { get; set; }

    public FinancialBillwerkInvoiceState? BillwerkInvoiceState { get; set; }

    public int CustomerSubscriptionId { get; set; }

    public int CustomerSubscriptionIdentifier { get; set; }

    public string EntityIdentifier { get; set; }

    public bool IsIntegratedWithBillwerk { get; set; }

    public CustomerSubscriptionReferenceKind Kind { get; set; }

    public int OrganizationalUnitId { get; set; }

    public int SubscriptionId { get; set; }

    public string SubscriptionName { get; set; }
}
