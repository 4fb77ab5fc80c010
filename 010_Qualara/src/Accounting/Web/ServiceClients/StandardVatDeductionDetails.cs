/*
 * Pairs a deduction kind with a nullable deduction rate.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class StandardVatDeductionDetails
{
    public StandardVatDeductionKind Kind { get; set; }
    public decimal? Rate { get; set; }
}
