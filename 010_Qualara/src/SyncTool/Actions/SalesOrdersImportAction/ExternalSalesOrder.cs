/*
 * Adds a parent order, a promised completion date and an order type to the shared external
 * financial entity.
 */
using System;
using Qualara.SyncTool.Actions.BaseFinancialAction;

namespace Qualara.SyncTool.Actions.SalesOrdersImportAction
{
  public class ExternalSalesOrder : ExternalFinancialEntity
  {
    public string? ParentSalesOrder;
    public DateTimeOffset? PromisedCompletionDate;
    public string? SalesOrderType;
  }
}
