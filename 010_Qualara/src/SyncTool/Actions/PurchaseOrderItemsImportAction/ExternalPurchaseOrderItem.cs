/*
 * Holds one purchase order item row read from an external source: it adds a supplier identifier, a
 * supplier reference, an optional expected delivery date and a remark to the fields it inherits
 * from ExternalBaseFinancialItem, all as public mutable fields.
 */
using System.Linq.Expressions;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseFinancialAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.PurchaseOrderItemsImportAction
{
    public class ExternalPurchaseOrderItem : ExternalBaseFinancialItem
    {
        public string SupplierIdentifier;
        public string SupplierReference;
        public DateTimeOffset? ExpectedDeliveryDate;
        public string Remark;
    }
}
