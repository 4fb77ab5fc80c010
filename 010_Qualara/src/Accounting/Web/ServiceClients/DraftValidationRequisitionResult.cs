namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Validation result from the perspective of a draft that was validated as a requisition.
/// </summary>
public class DraftValidationRequisitionResult
{
    /// <summary>
    /// Gets or sets an error (if one occurred).
    /// </summary>
    public required string Error { get; set; }

    /// <summary>
    /// Gets or sets the state of the requisition.
    /// </summary>
    public required DraftValidationRequisitionStateKind RequisitionState { get; set; }

    /// <summary>
    /// Gets or sets the information from the requisition validation.
    /// </summary>
    public required ValidateDraftEntriesResult ValidationResult { get; set; }
}
