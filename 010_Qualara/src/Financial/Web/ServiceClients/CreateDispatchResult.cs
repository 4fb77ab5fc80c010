/*
 * Dispatch creation outcome: a result code, the new id, and a nullable duplicate check result.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// The debugger shows this object by its Id value.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("CreateResult: Id={Id}")]	
    public class CreateDispatchResult
    {
        public CheckFinancialEntityDuplicatesResult? CheckDuplicatesResult
        {
            get;
            set;
        }

        public CreateDispatchResultCode Code
        {
            get;
            set;
        }

        public int Id
        {
            get;
            set;
        }
    }
}
