/*
 * Result for a delivery created from one purchase order: a code, the new Id and Identifier, a
 * duplicates check, and an InvalidState of type PurchaseOrderState. The DebuggerDisplay attribute
 * makes the debugger show the Id value.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System.Diagnostics;

    #region source file itself
    [DebuggerDisplay("CreateResult: Id={Id}")]
    public class CreatePurchaseDeliveryBasedOnPurchaseOrderResult
    {
        public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult
        {
            get;
            set;
        }

        public CreatePurchaseDeliveryBasedOnPurchaseOrderResultCode Code
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }

        public string Identifier
        {
            get;
            set;
        }

        public PurchaseOrderState InvalidState
        {
            get;
            set;
        }
    }
    #endregion
}
