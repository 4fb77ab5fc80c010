/*
 * Holds one primary command whose result type is T, plus dependent commands that take that result,
 * and passes them all to a sequence runner. It is filled either through the constructors or, for
 * deserialized contracts, through FillFromContractCommands, which replaces the whole content.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Commands;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Batching.CommandSequences 
{
	[Api(SkipGeneration = BooleanOption.True)]
	class CommandSequence<T> : ISerializeableSequence
	{
		[JsonConstructor]
		public CommandSequence()
		{
		}

		public CommandSequence(ICommandWithResult<T> primaryCommand)
		{
			PrimaryCommand = primaryCommand;
		}

		public CommandSequence(ICommandWithResult<T> primaryCommand, IReadOnlyList<IMayDependOnInputCommand<T>> dependentCommands)
		{
			PrimaryCommand = primaryCommand;
			_dependentCommands = dependentCommands.ToList();
		}

		/// <summary>
		/// JSON reads and writes the list through this private field under the name
		/// dependentCommands; the read-only view is ignored by the serializer.
		/// </summary>
		[JsonProperty("dependentCommands")]
		private readonly List<IMayDependOnInputCommand<T>> _dependentCommands = new List<IMayDependOnInputCommand<T>>();

		public void AddDependent(IMayDependOnInputCommand<T> dependentCommand)
		{
			_dependentCommands.Add(dependentCommand);
		}

		public ICommandWithResult<T> PrimaryCommand { get; private set; }
		[JsonIgnore]
		public IReadOnlyList<IMayDependOnInputCommand<T>> DependentCommands => _dependentCommands;

		public ServerSequenceResult Run(ICommandSequenceRunner commandSequenceRunner)
		{
			return commandSequenceRunner.RunCommandWithDependencies(PrimaryCommand, _dependentCommands);
		}

		void ISerializeableSequence.FillFromContractCommands(ICommand primaryCommand, IReadOnlyList<ICommand> dependentContracts)
		{
			// CommandSequenceFactory picks T from the primary command's result type. These casts
			// throw InvalidCastException if the primary or any dependent does not match T.
			PrimaryCommand = (ICommandWithResult<T>) primaryCommand;
			_dependentCommands.Clear();
			_dependentCommands.AddRange(dependentContracts.Cast<IMayDependOnInputCommand<T>>());
		}
	}
}
