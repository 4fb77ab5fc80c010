/*
 * Result of creating a purchase delivery: a code, the new Id and Identifier, and a duplicates
 * check. DebuggerDisplay makes the debugger show the Id.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    using System.Diagnostics;

    #region source file itself
    [DebuggerDisplay("CreateResult: Id={Id}")]
    public class CreatePurchaseDeliveryResult
    {
        public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult
        {
            get;
            set;
        }

        public CreatePurchaseDeliveryResultCode Code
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
    }
    #endregion
}
