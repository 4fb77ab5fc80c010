/*
 * Holds report preferences for a sale: chosen and optional email recipients, parameter values,
 * kind, an optional sale item and tag, and the tag preferences level.
 */
using Qualara.Reports.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleReportPreferencesModel {
    public IList<SaleEmailRecipient> EmailAndNames { get; set; }
    public IList<SaleEmailRecipient> EmailRecipientOptions { get; set; }
    public SaleReportPreferencesKind Kind { get; set; }
    public IList<ReportParameterValue> ParameterValues { get; set; }
    public SaleItem? SaleItem { get; set; }
    public Tag? Tag { get; set; }
    public TagReportPreferencesLevel TagPreferencesLevel { get; set; }

    /// <summary>
    /// All three lists start empty, so callers can add to them without null checks.
    /// </summary>
    public SaleReportPreferencesModel() {
        EmailAndNames = [];
        EmailRecipientOptions = [];
        ParameterValues = [];
    }

}
