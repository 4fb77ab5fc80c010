/*
 * Holds fixed string keys, each equal to its own field name through nameof, so renaming a field
 * also changes the key text it yields.
 */
using Qualara.Core.Config;

namespace Qualara.SyncTool.Actions.RestockAction;

public static class RestockSettingNames
{
    /// <summary>
    /// These are static readonly fields, not const, so their values are read at run time and cannot
    /// be used where a compile-time constant is needed, such as switch case labels or attribute
    /// arguments.
    /// </summary>
    public static readonly string SupplierIdentifier = nameof(SupplierIdentifier);
    public static readonly string MinPurchaseAmount = nameof(MinPurchaseAmount);
    public static readonly string IgnoreReservations = nameof(IgnoreReservations);
    public static readonly string IgnoreNegativeCount = nameof(IgnoreNegativeCount);
    public static readonly string OrganizationalUnitDisplayName = nameof(OrganizationalUnitDisplayName);

    /// <summary>
    /// EMailSubject and EMailBody keep the capital M in both name and value, so any lookup by these
    /// keys must match that spelling exactly.
    /// </summary>
    public static readonly string EmailPdf = nameof(EmailPdf);
    public static readonly string FromEmail = nameof(FromEmail);
    public static readonly string FromName = nameof(FromName);
    public static readonly string ToEmail = nameof(ToEmail);
    public static readonly string ToName = nameof(ToName);
    public static readonly string EMailSubject = nameof(EMailSubject);
    public static readonly string EMailBody = nameof(EMailBody);
    public static readonly string ReportSystemName = nameof(ReportSystemName);
    public static readonly string SplitInstancesAndProducts = nameof(SplitInstancesAndProducts);
    public static readonly string InstanceSubject = nameof(InstanceSubject);
}
