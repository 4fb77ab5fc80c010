/*
 * Describes a command that is also a request and a polymorphic model. ObtainServiceInstanceAndRun
 * receives the app container and returns an untyped IResponse.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;

namespace Qualara.Core.Contract.Commands
{
	public interface IServerCommand : ICommand, IRequest, IPolymorphicModel
	{
		IResponse ObtainServiceInstanceAndRun(IQualaraAppContainer container);
	}
}
