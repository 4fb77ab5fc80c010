/*
 * Sends culture operations to the remote application builder API over HTTP. Each one posts a
 * request or command object through the shared HTTP sender, using the route segments "appBuilder",
 * "culture" and an operation name. Every operation comes in two forms that share the route and
 * response type: an async method that returns the sender's task, and a blocking method that logs
 * any exception as a warning before rethrowing it. The class declares no fields of its own, and
 * the sender and log it uses come from the base class.
 */
#pragma warning disable
using System.Net.Http;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


namespace Qualara.ApplicationBuilder.Web.ServiceClients {
internal class CultureApiServiceClient: WebClient<ICultureApiServiceAsyncClient>, ICultureApiServiceAsyncClient, ICultureApiServiceClient
{
/// <summary>
/// Only forwards the configuration, the typed log and the HTTP sender to the base class, which
/// supplies the _log and _httpSender members used by every method below.
/// </summary>
public CultureApiServiceClient (WebClientConfiguration config, ILog<CultureApiServiceClient> log, IHttpSender httpSender): base (config, log, httpSender)
{
}

/// <summary>
/// Returns this instance rather than a separate object, so callers going through Service reach the
/// async methods declared in this class.
/// </summary>
public override ICultureApiServiceAsyncClient Service { get {return this;}}


/// <summary>
/// The route segments must match the blocking twin exactly; both use appBuilder, culture and
/// activateCultures, so renaming one without the other splits the two forms onto different
/// endpoints.
/// </summary>
public Task<Response<ActivateCulturesResult>> ActivateCulturesAsync (ActivateCulturesCommand command)
{
// There is no try/catch here, so a failure reaches the caller through the returned task, or
// directly if PostAsync throws before returning, and this class does not log it.
var task = _httpSender.PostAsync<Response<ActivateCulturesResult>> (command, "appBuilder", "culture", "activateCultures");
task.ConfigureAwait (false);
return task;
}

public Response<ActivateCulturesResult> ActivateCultures (ActivateCulturesCommand command)
{
try	
{
// Returns whatever Response the sender produces without inspecting it, so callers must check the
// wrapper themselves.
return _httpSender.Post<Response<ActivateCulturesResult>> (command, "appBuilder", "culture", "activateCultures");
}
catch (Exception ex)
{
// ex.ToString() includes the exception type, message, inner exceptions and stack trace, so the
// warning records the whole failure.
_log.Warn (ex.ToString ());
// A bare throw rethrows the same exception with its original stack trace, so logging here does not
// hide the failure from the caller.
throw;
}
}
public Task<Response<DeactivateCulturesResult>> DeactivateCulturesAsync (DeactivateCulturesCommand command)
{
var task = _httpSender.PostAsync<Response<DeactivateCulturesResult>> (command, "appBuilder", "culture", "deactivateCultures");
task.ConfigureAwait (false);
return task;
}

public Response<DeactivateCulturesResult> DeactivateCultures (DeactivateCulturesCommand command)
{
try	
{
return _httpSender.Post<Response<DeactivateCulturesResult>> (command, "appBuilder", "culture", "deactivateCultures");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
/// <summary>
/// GetActiveCultures and GetCultures share the list response type and differ only in request type
/// and operation name.
/// </summary>
public Task<Response<IList<Culture>>> GetActiveCulturesAsync (GetActiveCulturesRequest request)
{
var task = _httpSender.PostAsync<Response<IList<Culture>>> (request, "appBuilder", "culture", "getActiveCultures");
task.ConfigureAwait (false);
return task;
}

public Response<IList<Culture>> GetActiveCultures (GetActiveCulturesRequest request)
{
try	
{
return _httpSender.Post<Response<IList<Culture>>> (request, "appBuilder", "culture", "getActiveCultures");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<GetResult<Culture>>> GetCultureByNameAsync (GetCultureByNameRequest request)
{
var task = _httpSender.PostAsync<Response<GetResult<Culture>>> (request, "appBuilder", "culture", "getCultureByName");
task.ConfigureAwait (false);
return task;
}

/// <summary>
/// GetCultureByName and GetDefaultCulture both wrap a single culture in GetResult rather than
/// returning a list.
/// </summary>
public Response<GetResult<Culture>> GetCultureByName (GetCultureByNameRequest request)
{
try	
{
return _httpSender.Post<Response<GetResult<Culture>>> (request, "appBuilder", "culture", "getCultureByName");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<IList<Culture>>> GetCulturesAsync (GetCulturesRequest request)
{
var task = _httpSender.PostAsync<Response<IList<Culture>>> (request, "appBuilder", "culture", "getCultures");
task.ConfigureAwait (false);
return task;
}

public Response<IList<Culture>> GetCultures (GetCulturesRequest request)
{
try	
{
return _httpSender.Post<Response<IList<Culture>>> (request, "appBuilder", "culture", "getCultures");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<GetResult<Culture>>> GetDefaultCultureAsync (GetDefaultCultureRequest request)
{
var task = _httpSender.PostAsync<Response<GetResult<Culture>>> (request, "appBuilder", "culture", "getDefaultCulture");
task.ConfigureAwait (false);
return task;
}

public Response<GetResult<Culture>> GetDefaultCulture (GetDefaultCultureRequest request)
{
try	
{
return _httpSender.Post<Response<GetResult<Culture>>> (request, "appBuilder", "culture", "getDefaultCulture");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
public Task<Response<SetDefaultCultureResult>> SetDefaultCultureAsync (SetDefaultCultureCommand command)
{
var task = _httpSender.PostAsync<Response<SetDefaultCultureResult>> (command, "appBuilder", "culture", "setDefaultCulture");
task.ConfigureAwait (false);
return task;
}

/// <summary>
/// A new operation should keep this log-and-rethrow shape, so that failures seen by blocking
/// callers also reach the log.
/// </summary>
public Response<SetDefaultCultureResult> SetDefaultCulture (SetDefaultCultureCommand command)
{
try	
{
return _httpSender.Post<Response<SetDefaultCultureResult>> (command, "appBuilder", "culture", "setDefaultCulture");
}
catch (Exception ex)
{
_log.Warn (ex.ToString ());
throw;
}
}
}
} // end of  namespace Qualara.ApplicationBuilder.Web.ServiceClients

#pragma warning restore
