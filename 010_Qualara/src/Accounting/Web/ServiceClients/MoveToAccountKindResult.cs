/*
 * Outcome of moving an account to another kind: id, success flag and result code.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class MoveToAccountKindResult
    {
        public int Id { get; set; }
        public bool IsSuccess { get; set; }
        public MoveToAccountKindCode ResultCode { get; set; }
    }
}
