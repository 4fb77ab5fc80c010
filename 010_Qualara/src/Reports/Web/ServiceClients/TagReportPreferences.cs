/*
 * One report's preferences under a tag and level: supported outputs, defaults, quantity, printer
 * and email overrides. Each id here (LevelId, LogicalPrinterId, ReportId, TagId) sits beside the
 * matching object. Each email override pairs a bool flag with its value.
 */
namespace Qualara.Reports.Web.ServiceClients;

using Qualara.Core.Contract.Api.Emails;
using System;
using System.Diagnostics;

[DebuggerDisplay("TagReportPreferences Id={Id}")]
public class TagReportPreferences
{
    /// <summary>
    /// BccEmailAddressesOverride and CcEmailAddressesOverride each pair with a flag,
    /// OverrideBccEmailAddresses and OverrideCcEmailAddresses, which are separate properties.
    /// </summary>
    public string BccEmailAddressesOverride { get; set; }

    public string CcEmailAddressesOverride { get; set; }

    /// <summary>
    /// Nullable, so it can be left unset; it pairs with the OverrideReportDefaultEmailKind flag.
    /// </summary>
    public EmailKind? DefaultEmailKindOverride { get; set; }

    public Guid GlobalId { get; set; }

    public int Id { get; set; }

    public bool IsDefaultForAutoExport { get; set; }

    public bool IsEmailSendAllowed { get; set; }

    public bool IsPdfSupported { get; set; }

    public bool IsPrintSupported { get; set; }

    public bool IsSelectedOnUiByDefault { get; set; }

    public bool IsXlsxSupported { get; set; }

    public TagReportPreferencesLevel Level { get; set; }

    public int LevelId { get; set; }

    public LogicalPrinter LogicalPrinter { get; set; }

    public int LogicalPrinterId { get; set; }

    public int Order { get; set; }

    public bool OverrideBccEmailAddresses { get; set; }

    public bool OverrideCcEmailAddresses { get; set; }

    public bool OverrideReportDefaultEmailKind { get; set; }

    public int Quantity { get; set; }

    public Report Report { get; set; }

    public int ReportId { get; set; }

    public Tag Tag { get; set; }

    public int TagId { get; set; }

    public bool UnselectOtherOnManualSelect { get; set; }
}
