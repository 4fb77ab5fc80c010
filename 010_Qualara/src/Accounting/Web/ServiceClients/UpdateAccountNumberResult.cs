/*
 * Reply to UpdateAccountNumberCommand, holding only a result code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateAccountNumberResult
{
    public UpdateAccountNumberResultCode ResultCode { get; set; }
}
