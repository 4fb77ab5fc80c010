using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.Batching;

/// <summary>
/// Marks a request whose response value is a T.
/// </summary>
public interface IReturnResultContract<T>
{
}

public interface ICommandWithResult<T> : ICommand, IReturnResultContract<T>
{
}

/// <summary>
/// A command that may take the result of the primary command of its sequence as input.
/// </summary>
public interface IMayDependOnInputCommand<T> : ICommand
{
}
