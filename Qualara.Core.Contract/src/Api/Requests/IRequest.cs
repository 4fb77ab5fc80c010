namespace Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Marks a request sent to a service operation.
/// </summary>
public interface IRequest : IPolymorphicModel
{
}
