/*
 * Serializable form of a primary command with dependents. On Run, it turns the untyped commands
 * into a typed CommandSequence through CommandSequenceFactory and lets that sequence call the
 * runner, which executes them all in one transaction.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Batching.CommandSequences 
{
	[PublicModel(GenerateAsType = "DependentCommandSequence")]
	public class ServerDependentCommandSequence : Api.Batching.CommandSequences.IDependentCommandSequence, IServerCommandSequence
	{
		public ICommand PrimaryCommand { get; private set; }
		public IReadOnlyList<ICommand> DependentCommands { get; private set; }
		
		public ServerSequenceResult Run(ICommandSequenceRunner commandSequenceRunner)
		{
			var sequence = CommandSequenceFactory.Create(primaryCommand: PrimaryCommand, dependentContracts: DependentCommands);
			return sequence.Run(commandSequenceRunner);
		}
	}
}
