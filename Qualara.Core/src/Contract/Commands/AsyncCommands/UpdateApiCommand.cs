/*
 * Update commands identify their target entity by EntityId. UpdateApiCommand runs the shared load,
 * update and save path and returns Unit, discarding the model.
 */
using System.Threading.Tasks;
using Qualara.Core.App;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Data.Scope;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Contract.Commands.AsyncCommands
{
	public abstract class UpdateApiCommand<TModel> : UpdateApiCommandBase<TModel, Unit>
		where TModel : class, IDomainEntity
	{
		protected UpdateApiCommand(IDbScopeContext dbScopeContext) : base(dbScopeContext)
		{
		}

		public override async Task<Unit> ExecuteAsync()
		{
			await UpdateAsync();
			return Unit.Value;
		}
	}

	public abstract class UpdateApiCommandBase<TModel, TResult> : ApiCommandWithModelUpdates<TModel, TResult>, IEntityReferenceCommand
		where TModel : class, IDomainEntity
	{
		protected UpdateApiCommandBase(IDbScopeContext dbScopeContext) : base(dbScopeContext)
		{
		}

		public int EntityId { get; set; }

		protected override void DoValidate()
		{
			// Runs first within the base class's sealed Validate, so a failing EntityId check
			// comes before any model update is validated.
			Verify.Ensure(this, it => it.EntityId).IsEntityId();
		}
	}
}
