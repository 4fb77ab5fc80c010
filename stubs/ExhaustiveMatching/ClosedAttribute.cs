// Stand-in for ExhaustiveMatching.ClosedAttribute of the ExhaustiveMatching package (not served here):
// marks a type whose subtypes are the listed ones (read by that package's analyzer, which is absent).
namespace ExhaustiveMatching;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
public sealed class ClosedAttribute(params Type[] cases) : Attribute
{
    public IReadOnlyList<Type> Cases { get; } = cases;
}
