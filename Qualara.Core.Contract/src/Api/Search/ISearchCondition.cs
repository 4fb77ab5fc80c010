/*
 * Defines search conditions and the visitor that turns them into LINQ expressions: each
 * condition's Accept passes itself to the builder, whose Build overload for that concrete type
 * returns the Expression. A new condition type therefore needs its own Build overload on every
 * builder. The enums below choose field kinds, string and date comparisons, and how sub-patterns
 * are split and limited.
 */
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Api.Search;

/// <summary>
/// A search condition; its concrete types travel as polymorphic models and are turned into an
/// expression by the builder's overload for each type.
/// </summary>
public interface ISearchCondition : IPolymorphicModel
{
    Expression Accept<TEntity>(ISearchExpressionBuilder<TEntity> builder);
}

/// <summary>
/// Adds the FieldDescriptor naming the property or EAV field the condition tests.
/// </summary>
public interface ISearchConditionWithField : ISearchCondition
{
    FieldDescriptor Field { get; }
}

public interface ISearchExpressionBuilder<TEntity>
{
    Expression Build(BoolSearchCondition condition);
    Expression Build(CatalogSearchCondition condition);
    Expression Build(CatalogsInclusiveSearchCondition condition);
    Expression Build(CatalogsSearchCondition condition);
    Expression Build(DateTimeInRangeSearchCondition condition);
    Expression Build(DateTimeSearchCondition condition);
    Expression Build(DecimalSearchCondition condition);
    Expression Build(IntListSearchCondition condition);
    Expression Build(IntNotInListSearchCondition condition);
    Expression Build(IntSearchCondition condition);
    Expression Build(NotNullSearchCondition condition);
    Expression Build(StringListSearchCondition condition);
    Expression Build(StringSearchCondition condition);
}

public enum FieldKind
{
    Property,
    EavField
}

public enum StringOperations
{
    Equals,
    Contains,
    StartsWith
}

public enum DateTimeOperations
{
    Equals,
    Before,
    After
}

public enum SubPatternsBehaviour
{
    TakeAll,
    TakeUpToLimit,
    EnsureLimitNotReached
}

/// <summary>
/// Flag values combine: Space | Comma is 3, meaning split on both.
/// </summary>
[Flags]
public enum SubPatternSplitCharacter
{
    Space = 1,
    Comma = 2
}
