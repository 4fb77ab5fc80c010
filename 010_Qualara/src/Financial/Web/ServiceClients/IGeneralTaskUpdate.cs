using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One change to the general tasks: create or remove. The concrete type travels in the JSON.
/// </summary>
public interface IGeneralTaskUpdate : IPolymorphicModel
{
}
