namespace Qualara.EconomicClient.Models;

/// <summary>
/// Marks the bodies that create a customer or a supplier.
/// </summary>
public interface ICreateActorParams
{
}
