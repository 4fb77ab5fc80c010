namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Unset flags keep the field's current behavior.
/// </summary>
public interface IChangeEavMemoFieldModelUpdate
{
    /// <summary>
    /// If true, hitting the return key creates a line break, but does not submit the form.
    /// Pasted breaks are kept and do not automatically submit the form.
    /// </summary>
    Optional<bool> AllowReturn { get; init; }
    
    /// <summary>
    /// If true, the memo field allows formatting and multiline font styles are resolved depending on the app.
    /// </summary>
    Optional<bool> IsHtml { get; init; }
}
