/*
 * Runs command sequences against services from the app container. For a primary command with
 * dependents, everything runs in one write database scope and transaction. The primary runs first,
 * its result is pushed into each dependent through ResultAvailable, and the dependents then run in
 * list order. Success is called on the transaction only when the primary and every dependent
 * succeed; a single command runs with no scope or transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Container;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Contract.Batching.CommandSequences 
{
	class CommandSequenceRunner : ICommandSequenceRunner
	{
		private readonly IAppContainer _container;
		private readonly IDbScopeContext _scopeContext;

		public CommandSequenceRunner(IAppContainer container, IDbScopeContext scopeContext)
		{
			_container = container;
			_scopeContext = scopeContext;
		}

		public ServerSequenceResult RunCommandWithDependencies<T>(ICommandWithResult<T> primaryCommand, List<IMayDependOnInputCommand<T>> dependentCommands)
		{
			if (primaryCommand == null)
			{
				throw new ArgumentNullException(nameof(primaryCommand));
			}

			if (dependentCommands == null)
			{
				throw new ArgumentNullException(nameof(dependentCommands));
			}

			// Must come before execution, since ResultAvailable fires inside the primary's
			// ObtainServiceInstanceAndRun.
			SubscribeDependentCommandsToResult(primaryCommand, dependentCommands);

			using (var writeDbScope = _scopeContext.CreateWriteDbScope())
			using (var transaction = writeDbScope.BeginTransaction())
			{
				var response = ExecuteCommand(primaryCommand); // execute primary command
				var result = ServerSequenceResult.WithDependencies(response);
				
				// When the primary fails, the dependents are skipped and no dependent response is
				// added.
				if (!response.IsFailed)
				{
					// ToList runs every dependent, even after one has failed, before any response
					// is added.
					var dependentResults = dependentCommands.Select(ExecuteCommand).ToList();

					foreach (var depResult in dependentResults)
					{
						result.AddResponse(depResult);
					}

					if (!dependentResults.Any(it => it.IsFailed))
					{
						transaction.Success();
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Assumes the primary implements IReturnResult&lt;T&gt; and each dependent implements
		/// IRequireInput&lt;T&gt;; otherwise the casts throw InvalidCastException.
		/// </summary>
		private static void SubscribeDependentCommandsToResult<T>(ICommandWithResult<T> primaryCommand,
			List<IMayDependOnInputCommand<T>> dependentCommands)
		{
			((IReturnResult<T>) primaryCommand).ResultAvailable += (sender, args) =>
			{
				foreach (var dependentCommand in dependentCommands)
				{
					((IRequireInput<T>)dependentCommand).SetDependency(args.Result);
				}
			};
		}

		private IResponse ExecuteCommand(ICommand primaryCommand)
		{
			return ((IServerCommand)primaryCommand).ObtainServiceInstanceAndRun(_container);
		}

		public ServerSequenceResult RunSingle(ICommand command)
		{
			if (command == null)
			{
				throw new ArgumentNullException(nameof(command));
			}

			return ServerSequenceResult.Single(ExecuteCommand(command));
		}
	}
}
