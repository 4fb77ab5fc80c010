/*
 * Abstract request base that makes every subclass implement Validate.
 */
namespace Qualara.Core.Contract.Api.Requests;

public abstract class Request : IRequest
{
    public abstract void Validate();
}
