/*
 * Names sales order fields, numbered 1 to 30 without gaps, spanning order, customer, payment,
 * task, date and note fields.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderFieldKind
{
    Identifier = 1,

    OrderType = 2,

    OrganizationalUnit = 3,

    State = 4,

    RequisitionNumber = 5,

    Customer = 6,

    CollectAtOrganizationalUnit = 7,

    OtherPayer = 8,

    DeliveryAddress = 9,

    CustomerReferenceNumber = 10,

    PaymentTerm = 11,

    Email = 12,

    Phone = 13,

    ProductInstance = 14,

    PromisedCompletionDate = 15,

    ParentSalesOrder = 16,

    Subject = 17,

    MaxTotal = 18,

    InvoiceDate = 19,

    Currency = 20,

    TaskType = 21,

    Assignee = 22,

    TaskState = 23,

    StartDate = 24,

    StartTime = 25,

    EndDate = 26,

    Description = 27,

    PublicNote = 28,

    InternalNote = 29,

    /// <summary>
    /// The only member with a Field suffix; its value is 30.
    /// </summary>
    TypeField = 30,
}
