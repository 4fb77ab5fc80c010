/*
 * Gives callers the current token as a string through a single method.
 */
namespace Qualara.Core.Contract.Tokens;

public interface ITokenContext
{
    string GetCurrentToken();
}
