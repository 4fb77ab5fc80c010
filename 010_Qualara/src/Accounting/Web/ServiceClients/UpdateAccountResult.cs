/*
 * Reply to UpdateFinancialAccountCommand with success flag, result code, updated account id and a
 * nullable account-kind change code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateAccountResult
{
  public MoveToAccountKindCode? ChangeAccountKindResultCode { get; set; }

  public bool IsSuccess { get; set; }

  public UpdateAccountResultCode ResultCode { get; set; }

  public int? UpdatedAccountId { get; set; }
}
