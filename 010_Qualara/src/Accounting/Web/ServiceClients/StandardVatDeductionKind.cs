/*
 * VAT deduction kinds, with None as 1 rather than 0.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum StandardVatDeductionKind
{
    None = 1,
    Fixed,
    Discretion,
    Partial,
    Sector,
    AreaDistribution,
    Refund,
    TwentyFivePercentOfDeductionBasis,
}
