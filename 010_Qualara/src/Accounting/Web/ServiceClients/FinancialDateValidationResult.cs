/*
 * Reports the result of checking a financial date against periods as three independent flags plus
 * a result code; nothing here keeps them consistent.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialDateValidationResult
{
    public bool IsInPeriod { get; set; }
    public bool IsPeriodPartClosed { get; set; }
    public bool IsValid { get; set; }
    public FinancialDateValidationResultCode ResultCode { get; set; }
}
