/*
 * Change set for a string field: default, length bounds, regex rule and searchable flag. Each
 * setting is a nullable Optional.
 */
namespace Qualara.Core.Contract.Api.EavFields.Api;

public class ChangeEavStringFieldModelUpdate : IChangeEavStringFieldModelUpdate
{
    public Optional<string>? DefaultValue { get; init; }
        
    public Optional<int>? MinLength { get; init; }
        
    public Optional<int>? MaxLength { get; init; }
        
    public Optional<string>? RegExValidationRule { get; init; }
        
    public Optional<bool>? IsSearchable { get; init; }
}
