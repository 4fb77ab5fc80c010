using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One change to the matches of a sales order claim: add, update or remove. The concrete type travels in the JSON.
/// </summary>
public interface IClaimMatchChange : IPolymorphicModel
{
}
