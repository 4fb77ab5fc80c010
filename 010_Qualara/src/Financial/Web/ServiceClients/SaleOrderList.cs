/*
 * Holds string names for a sale order list and its columns.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class SaleOrderList
{
    /// <summary>
    /// Each column value is the member name without its Column prefix; for example, ColumnCreatedAt
    /// is "CreatedAt" and ColumnType is "Type".
    /// </summary>
    public const string ColumnCreatedAt = "CreatedAt";
    public const string ColumnCreatedBy = "CreatedBy";
    public const string ColumnCustomerName = "CustomerName";
    public const string ColumnCustomerReferenceNumber = "CustomerReferenceNumber";
    public const string ColumnDispatchState = "DispatchState";
    public const string ColumnIdentifier = "Identifier";
    public const string ColumnInvoiceState = "InvoiceState";
    public const string ColumnOrganizationalUnit = "OrganizationalUnit";
    public const string ColumnParentIdentifier = "ParentIdentifier";
    public const string ColumnPlannedTime = "PlannedTime";
    public const string ColumnProductInstance = "ProductInstance";
    public const string ColumnSaleOrderItemState = "SaleOrderItemState";
    public const string ColumnTaskState = "TaskState";
    public const string ColumnTaskType = "TaskType";
    public const string ColumnTotalAmount = "TotalAmount";
    public const string ColumnType = "Type";
    /// <summary>
    /// The list name is "SaleOrderList", the same as the class name, with Sale rather than Sales.
    /// </summary>
    public const string Name = "SaleOrderList";
}
