/*
 * Reply to UpdateFinancialPeriodCommand, holding only a result code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateFinancialPeriodResult
{
  public UpdateFinancialPeriodResultCode Code { get; set; }
}
