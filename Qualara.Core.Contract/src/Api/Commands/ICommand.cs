using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Core.Contract.Api.Commands;

/// <summary>
/// Marks a request that changes data.
/// </summary>
public interface ICommand : IRequest
{
}

/// <summary>
/// Marks a model update of any model.
/// </summary>
public interface IModelUpdate
{
}

/// <summary>
/// The client form of a model update of TModel (the server's IModelUpdate&lt;TModel&gt;).
/// </summary>
public interface IModelUpdateContract<in TModel> : IPolymorphicModel
{
}
