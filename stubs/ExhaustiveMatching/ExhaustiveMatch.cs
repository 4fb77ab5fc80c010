// Stand-in for ExhaustiveMatching.ExhaustiveMatch of the ExhaustiveMatching package (not served here):
// the exception thrown by the default arm of a switch that should have covered every value.
namespace ExhaustiveMatching;

public static class ExhaustiveMatch
{
    public static InvalidOperationException Failed<T>(T value) =>
        new($"A match on {typeof(T).Name} was not exhaustive: {value} is not handled.");
}
