/*
 * Exposes a string identifier.
 */
namespace Qualara.Core.ModelUpdates.Providers
{
    public interface IHaveIdentifier
    {
        string Identifier { get; }
    }
}
