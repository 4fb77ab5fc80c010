/*
 * Takes a requirements satisfier over T and returns the same satisfier type, so calls on it can be
 * chained.
 */
namespace Qualara.Core.ModelUpdates
{
    public interface IRequireModelProperties<T>
    {
        TRequirementsSatisfier RequireProperties<TRequirementsSatisfier>(TRequirementsSatisfier requirementsSatisfier)
            where TRequirementsSatisfier : IRequirementsSatisfier<TRequirementsSatisfier, T>;
    }
}
