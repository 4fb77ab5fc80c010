/*
 * Appendix number range whose start number is always present; the end number is nullable, so a
 * range may have no end.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingAppendixNumberRangeModel {
    public int? EndNumber { get; set; }
    public int StartNumber { get; set; }
}
