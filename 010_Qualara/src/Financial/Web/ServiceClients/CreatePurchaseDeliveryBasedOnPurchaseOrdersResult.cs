/*
 * Result for the multi-order variant. It matches the single-order result except that
 * OrderWithInvalidStates, a PurchaseOrderStateInfo, takes the place of InvalidState. The debugger
 * view shows Id through DebuggerDisplay.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System.Diagnostics;

    #region source file itself
    [DebuggerDisplay("CreateResult: Id={Id}")]
    public class CreatePurchaseDeliveryBasedOnPurchaseOrdersResult
    {
        public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult
        {
            get;
            set;
        }

        public CreatePurchaseDeliveryBasedOnPurchaseOrdersResultCode Code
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

        public PurchaseOrderStateInfo OrderWithInvalidStates
        {
            get;
            set;
        }
    }
    #endregion
}
