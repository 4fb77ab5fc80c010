/*
 * Base for commands that obtain an entity, apply a list of model updates to it and save it inside
 * one write transaction. UpdateAsync gets the model from the subclass, runs the updates in
 * priority order, calls the AfterUpdate hook, then saves and marks the transaction successful.
 * Validation runs the subclass check first and then each update's own Validate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.App;
using Qualara.Core.ModelUpdates;
using Qualara.Core.Data.Scope.Extensions;

namespace Qualara.Core.Contract.Commands.AsyncCommands
{
	public abstract class ApiCommandWithModelUpdates<TModel, TResult> : ApiCommand<TResult>
		where TModel : class, IDomainEntity
	{
		protected readonly IDbScopeContext _dbScopeContext;

		protected abstract void DoValidate();
		protected ApiCommandWithModelUpdates(IDbScopeContext dbScopeContext)
		{
			_dbScopeContext = dbScopeContext;
		}

		protected abstract Task<TModel> GetModelAsync(Data.Scope.IReadDbSessionScope scope);

		public IList<Qualara.Core.ModelUpdates.IAsyncModelUpdate<TModel>> ModelUpdates { get; set; } =
			new List<Qualara.Core.ModelUpdates.IAsyncModelUpdate<TModel>>();

		public async Task<TModel> UpdateAsync()
		{
			using (var scope = _dbScopeContext.CreateWriteDbScope())
			{
				using (var transaction = scope.BeginTransaction())
				{
					var model = await GetModelAsync(scope);
					await ApplyModelUpdatesAsync(model);
					AfterUpdate(model);

					scope.Save(model);
					transaction.Success();

					return model;
				}
			}
		}

		protected virtual void AfterUpdate(TModel model)
		{
		}

		public async Task ApplyModelUpdatesAsync(TModel model)
		{
			// A null ModelUpdates list is treated as no updates.
			if (ModelUpdates != null)
			{
				var updatesWithPriority = new List<(IAsyncModelUpdate<TModel>, int)>();
				foreach (var update in ModelUpdates)
				{
					if (update is IHavePriority havePriority)
					{
						updatesWithPriority.Add((update, havePriority.Priority));
					}
					else
					{
						updatesWithPriority.Add((update, int.MaxValue));
					}
				}

				// Updates without IHavePriority get int.MaxValue and so run last. List.Sort is not
				// stable, so updates with equal priority may run in any order relative to each
				// other.
				updatesWithPriority.Sort((lhs, rhs) => lhs.Item2.CompareTo(rhs.Item2));

				var orderedUpdates = updatesWithPriority.Select(it => it.Item1);
				foreach (var orderedUpdate in orderedUpdates)
				{
					await orderedUpdate.UpdateAsync(model);
				}
			}
		}

		public sealed override void Validate()
		{
			DoValidate();
			if (ModelUpdates != null)
			{
				foreach (var updateModel in ModelUpdates)
				{
					updateModel.Validate();
				}
			}
		}
	}
}
