/*
 * Create commands take a new entity from CreateModelAsync instead of loading one, then go through
 * the shared update-and-save path. CreateApiCommand returns a CreateResult carrying the saved
 * entity's Id, which is read after Save.
 */
using System.Threading.Tasks;
using Qualara.Core.App;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Data.Scope;

namespace Qualara.Core.Contract.Commands.AsyncCommands
{
	public abstract class CreateApiCommand<TModel> : CreateApiCommandBase<TModel, CreateResult>
		where TModel : class, IDomainEntity
	{
		protected CreateApiCommand(IDbScopeContext dbScopeContext) : base(dbScopeContext)
		{
		}

		public override async Task<CreateResult> ExecuteAsync()
		{
			return CreateResult.New((await UpdateAsync()).Id);
		}
	}

	public abstract class CreateApiCommandBase<TModel, TResult> : ApiCommandWithModelUpdates<TModel, TResult>
		where TModel : class, IDomainEntity
	{
		public abstract Task<TModel> CreateModelAsync(IReadDbSessionScope scope);

		protected CreateApiCommandBase(IDbScopeContext dbScopeContext) : base(dbScopeContext)
		{
		}

		/// <summary>
		/// Sealed so that every create command gets its model only from CreateModelAsync.
		/// </summary>
		protected sealed override Task<TModel> GetModelAsync(IReadDbSessionScope scope)
		{
			return CreateModelAsync(scope);
		}
	}
}
