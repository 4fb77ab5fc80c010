/*
 * Change set for a memo field's return and HTML flags. Both are nullable Optionals.
 */
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class ChangeEavMemoFieldModelUpdate : IChangeEavMemoFieldModelUpdate
{
    public Optional<bool>? AllowReturn { get; init; }
        
    public Optional<bool>? IsHtml { get; init; }
}
