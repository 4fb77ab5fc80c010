namespace Qualara.Core.Contract.Api.EavFields.Api;

/// <summary>
/// Same partial update semantics as the multiple-catalog variant.
/// </summary>
public interface IChangeEavCatalogSingleFieldModelUpdate
{
    /// <summary>
    /// System name of the EAV catalog, which stores the list of allowed values for a EAV field.
    /// Format: <tenant>:<client>:<systemIdentifier>.
    /// </summary>
    Optional<string> CatalogSystemName { get; init; }
    
    /// <summary>
    /// Defines the display format of the selected item. The placeholders & delimiters are placed within directional isolates characters to make them behave unaffected by RTL languages.
    /// 
    /// Example: `[']{1}[' - ]{0}` => `162 - Casing failure`
    /// You could also use `[[]{0}[] ]{1}` => `[162] Casing failure`
    /// </summary>
    Optional<string> Format { get; init; }
}
