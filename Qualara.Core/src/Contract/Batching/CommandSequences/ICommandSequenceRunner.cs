/*
 * Executes commands on the server. RunSingle runs one command, and RunCommandWithDependencies runs
 * a primary command whose result type T matches the input type of every dependent command in the
 * list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Batching.CommandSequences
{
	public interface ICommandSequenceRunner
	{
		ServerSequenceResult RunSingle(ICommand command);

		ServerSequenceResult RunCommandWithDependencies<T>(ICommandWithResult<T> primaryCommand,
			List<IMayDependOnInputCommand<T>> dependentCommands);
	}
}
