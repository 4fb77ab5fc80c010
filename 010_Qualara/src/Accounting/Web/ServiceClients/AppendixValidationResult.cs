/*
 * Validation result for an appendix, with a ValidateAppendixByDateResultCode, a decimal amount
 * difference and a back-reference to the Appendix.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AppendixValidationResult Id={Id}")]
public class AppendixValidationResult {
    public decimal AmountDifference { get; set; }
    public Appendix Appendix { get; set; }
    public int Id { get; set; }
    public ValidateAppendixByDateResultCode ResultCode { get; set; }
}
