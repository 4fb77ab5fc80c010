namespace Qualara.Core.Contract.Api;

/// <summary>
/// Marks a model that travels with a "modelType" name in JSON; the polymorphic model registry scans
/// its inheritors.
/// </summary>
public interface IPolymorphicModel
{
}
