/*
 * Describes an internal sequence that can be filled from contract commands: one primary command
 * plus a read-only list of dependent commands.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Batching.CommandSequences
{
	internal interface ISerializeableSequence : IServerCommandSequence
	{
		void FillFromContractCommands(ICommand primaryCommand, IReadOnlyList<ICommand> dependentContracts);
	}
}
