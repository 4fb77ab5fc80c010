/*
 * Base for server commands that resolve their service from the container and run against it.
 * ResultAvailable is raised with the unwrapped value only when the response did not fail, and that
 * response is then returned.
 */
using System;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Commands;

namespace Qualara.Core.Contract.Batching 
{
	public abstract class Command<TService, TResult> : Commands.Command, IServerCommand,
		ICommandWithResult<TResult>, IReturnResult<TResult>
	{
		protected abstract Response<TResult> ApplyImpl(TService service);

		public event EventHandler<ResultAvailableEventArgs<TResult>> ResultAvailable;

		public IResponse ObtainServiceInstanceAndRun(IQualaraAppContainer container)
		{
			var service = container.Resolve<TService>();
			var result = ApplyImpl(service);
			if (!result.IsFailed)
			{
				ResultAvailable?.Invoke(this, new ResultAvailableEventArgs<TResult>(result.UnwrapValue()));
			}
			return result;
		}
	}
}
