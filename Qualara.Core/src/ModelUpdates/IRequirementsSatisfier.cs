/*
 * Fluent builder over T: each Satisfy call takes a property expression and returns TSelf for
 * chaining.
 */
using System;
using System.Linq.Expressions;

namespace Qualara.Core.ModelUpdates
{
    public interface IRequirementsSatisfier<out TSelf, T>
        where TSelf : IRequirementsSatisfier<TSelf, T>
    {
        TSelf Satisfy<TProperty>(Expression<Func<T, TProperty>> propertyRequirement);
    }
}
