namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Kind of the model?s product descriptor
/// </summary>
public enum ProductDescriptorKind
{
    /// <summary>
    /// Product is given by its unique identifier
    /// </summary>
    Id = 1,

    /// <summary>
    /// Product is given by its identifier
    /// </summary>
    Identifier = 2,
}
