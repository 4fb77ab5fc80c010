/*
 * Result that lists existing account numbers and missing standard account ids next to a result
 * code. The constructor sets both lists to empty lists rather than null.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateAccountsByStandardAccountsResult
    {
        public IList<int> ExistingAccountNumbers { get; set; }
        public IList<int> MissingStandardAccountIds { get; set; }
        public CreateAccountsByStandardAccountsResultCode ResultCode { get; set; }

        public CreateAccountsByStandardAccountsResult()
        {
            ExistingAccountNumbers = new List<int>();
            MissingStandardAccountIds = new List<int>();
        }
    }
}
