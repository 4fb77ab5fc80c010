using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

/// <summary>
/// Generated as an implemented interface, combining id, polymorphism and system name.
/// </summary>
[PublicModel(DeclareAsImplementedInterface = BooleanOption.True)]
public interface IDataField : IDomainEntity, IPolymorphicModel, IHaveSystemName
{
    string DisplayName { get; set; }

    /// <summary>
    /// Only true for EAV fields seeded by Qualara at initial data seeding time.
    /// </summary>
    bool IsSystem { get; set; }
    
    string? Tooltip { get; set; }
}

/// <summary>
/// Settings shared by single- and multi-select catalog fields.
/// </summary>
public interface IEavCatalogField
{
    /// <summary>
    /// System name of the EAV catalog, which stores the list of allowed values for a field.
    /// Must exist in the current tenant.
    ///
    /// Format: <tenant>:<client>:<systemIdentifier>.
    /// </summary>
    string CatalogSystemName { get; set; }
    
    /// <summary>
    /// Defines the display format of the selected item. The placeholders & delimiters are placed within directional isolates characters to make them behave unaffected by RTL languages.
    /// 
    /// Example: `[']{1}[' - ]{0}` => `162 - Casing failure`
    /// You could also use `[[]{0}[] ]{1}` => `[162] Casing failure`
    /// </summary>
    string? Format { get; set; }
}
