/*
 * Builds a CommandSequence whose T is found by reflection from the primary command's
 * ICommandWithResult interface, then fills it from the given commands. A primary command without
 * that interface gives an ArgumentException.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Batching.CommandSequences 
{
	class CommandSequenceFactory
	{
		public static IServerCommandSequence Create(ICommand primaryCommand,
			IReadOnlyList<ICommand> dependentContracts)
		{
			var retType = primaryCommand.GetType().GetInterface(typeof(ICommandWithResult<>).Name);
			if (retType != null)
			{
				var innerT = retType.GetGenericArguments()[0];
				var sequence = (ISerializeableSequence) Activator.CreateInstance(typeof(CommandSequence<>).MakeGenericType(innerT));
				sequence.FillFromContractCommands(primaryCommand, dependentContracts);
				return sequence;
			}
			else
			{
				throw new ArgumentException();
			}
		}
	}
}
