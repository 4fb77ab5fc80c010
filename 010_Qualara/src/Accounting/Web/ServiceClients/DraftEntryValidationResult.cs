/*
 * Validation outcome for one draft entry, pairing the entry with a
 * ValidateAppendixByDateResultCode; DraftEntry also has a ValidationResult, so the two can
 * reference each other.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftEntryValidationResult " + nameof(Id) + "={" + nameof(Id) + "}")]
public class DraftEntryValidationResult
{
    public DraftEntry DraftEntry { get; set; }

    public int Id { get; set; }

    public ValidateAppendixByDateResultCode ResultCode { get; set; }
}
