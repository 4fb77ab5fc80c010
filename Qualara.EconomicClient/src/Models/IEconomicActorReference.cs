namespace Qualara.EconomicClient.Models;

/// <summary>
/// A customer or supplier reference, identified by its number.
/// </summary>
public interface IEconomicActorReference
{
    int GetNumericIdentifier();
}
