/*
 * Turns a request constrained to ILookupRequest into a Response wrapping a list of TResult.
 * TRequest is contravariant.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Core.Contract.Lookup
{
	public interface ILookupManager<in TRequest, TResult> where TRequest : ILookupRequest
	{
		Response<List<TResult>> Lookup(TRequest request);
	}
}
