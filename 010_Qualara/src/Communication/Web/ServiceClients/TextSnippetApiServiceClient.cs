/*
 * Wraps the text snippet and text command endpoints of the communication service. Each operation
 * is posted through the base class's IHttpSender with its request or command object and three
 * string arguments. Each has an async method that returns the sender's task unawaited and a sync
 * method that posts, logs any exception as a warning and rethrows it. Results arrive wrapped in
 * Response and carry Unit, identifiers, flags, lookups or pages. No state is kept between calls
 * beyond the dependencies held by the base.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Client for interacting with the text snippet API service.
/// </summary>
internal class TextSnippetApiServiceClient : WebClient<ITextSnippetApiServiceAsyncClient>, ITextSnippetApiServiceAsyncClient, ITextSnippetApiServiceClient
{
  /// <summary>
  /// Forwards the configuration, the typed log and the sender to the WebClient base; nothing else
  /// is initialised.
  /// </summary>
  public TextSnippetApiServiceClient(WebClientConfiguration config,
    ILog<TextSnippetApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender) { }

  /// <summary>
  /// Service hands out this instance as the async client, so calls made through it run the async
  /// methods here.
  /// </summary>
  public override ITextSnippetApiServiceAsyncClient Service => this;

  /// <summary>
  /// Returns Unit, an empty value, so on success the caller has only the Response wrapper itself to
  /// inspect.
  /// </summary>
  public Task<Response<Unit>> ChangeTextSnippetOrderAsync(ChangeTextSnippetOrderCommand command)
  {
    var task = _httpSender.PostAsync<Response<Unit>>(command, "communication", "textSnippet", "changeTextSnippetOrder");

    task.ConfigureAwait(false);

    return task;
  }

  /// <summary>
  /// Synchronous twin of the method above. It uses Post instead of PostAsync with identical
  /// arguments, and unlike the async method it logs failures before rethrowing them.
  /// </summary>
  public Response<Unit> ChangeTextSnippetOrder(ChangeTextSnippetOrderCommand command)
  {
    try
    {
      return _httpSender.Post<Response<Unit>>(command, "communication", "textSnippet", "changeTextSnippetOrder");
    }
    catch (Exception exc)
    {
      // Logs the full exception text at warning level. Throw without an argument keeps the
      // original stack trace, so callers still see the sender's exception.
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Answers with a bool. The text command operations use the same textSnippet segment as the
  /// snippet operations rather than a segment of their own.
  /// </summary>
  public Task<Response<bool>> CheckTextCommandExistsAsync(CheckTextCommandExistsRequest request)
  {
    var task = _httpSender.PostAsync<Response<bool>>(request, "communication", "textSnippet", "checkTextCommandExists");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<bool> CheckTextCommandExists(CheckTextCommandExistsRequest request)
  {
    try
    {
      return _httpSender.Post<Response<bool>>(request, "communication", "textSnippet", "checkTextCommandExists");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Text command creation returns a CreateResult, while snippet creation below returns a plain
  /// int, so callers must read the two create calls differently.
  /// </summary>
  public Task<Response<CreateResult>> CreateTextCommandAsync(CreateTextCommandCommand command)
  {
    var task = _httpSender.PostAsync<Response<CreateResult>>(command, "communication", "textSnippet", "createTextCommand");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<CreateResult> CreateTextCommand(CreateTextCommandCommand command)
  {
    try
    {
      return _httpSender.Post<Response<CreateResult>>(command, "communication", "textSnippet", "createTextCommand");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  public Task<Response<int>> CreateTextSnippetAsync(CreateTextSnippetCommand command)
  {
    var task = _httpSender.PostAsync<Response<int>>(command, "communication", "textSnippet", "createTextSnippet");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<int> CreateTextSnippet(CreateTextSnippetCommand command)
  {
    try
    {
      return _httpSender.Post<Response<int>>(command, "communication", "textSnippet", "createTextSnippet");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Deletion returns a DeleteResultCode inside Response, so a call can complete without an
  /// exception and still report an outcome code.
  /// </summary>
  public Task<Response<DeleteResultCode>> DeleteTextSnippetAsync(DeleteTextSnippetCommand command)
  {
    var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "communication", "textSnippet", "deleteTextSnippet");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<DeleteResultCode> DeleteTextSnippet(DeleteTextSnippetCommand command)
  {
    try
    {
      return _httpSender.Post<Response<DeleteResultCode>>(command, "communication", "textSnippet", "deleteTextSnippet");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Returns a GetResult wrapper around TextSnippet. GetTextSnippetForEdit below wraps
  /// TextSnippetResourceEditModel instead, so pick the one that matches the model needed.
  /// </summary>
  public Task<Response<GetResult<TextSnippet>>> GetTextSnippetAsync(GetTextSnippetRequest request)
  {
    var task = _httpSender.PostAsync<Response<GetResult<TextSnippet>>>(request, "communication", "textSnippet", "getTextSnippet");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<GetResult<TextSnippet>> GetTextSnippet(GetTextSnippetRequest request)
  {
    try
    {
      return _httpSender.Post<Response<GetResult<TextSnippet>>>(request, "communication", "textSnippet", "getTextSnippet");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Returns DefinedLevelsInfo for the request. Like every call in this class, it goes through the
  /// sender's post methods, even for read operations.
  /// </summary>
  public Task<Response<DefinedLevelsInfo>> GetTextSnippetDefinedLevelsAsync(GetTextSnippetDefinedLevelsRequest request)
  {
    var task = _httpSender.PostAsync<Response<DefinedLevelsInfo>>(request, "communication", "textSnippet", "getTextSnippetDefinedLevels");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<DefinedLevelsInfo> GetTextSnippetDefinedLevels(GetTextSnippetDefinedLevelsRequest request)
  {
    try
    {
      return _httpSender.Post<Response<DefinedLevelsInfo>>(request, "communication", "textSnippet", "getTextSnippetDefinedLevels");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Returns a List of EntityDescriptor, the only operation here whose payload is a bare list
  /// rather than a dedicated result type.
  /// </summary>
  public Task<Response<List<EntityDescriptor>>> GetTextSnippetDescriptorsAsync(GetTextSnippetDescriptorsRequest request)
  {
    var task = _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request, "communication", "textSnippet", "getTextSnippetDescriptors");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<List<EntityDescriptor>> GetTextSnippetDescriptors(GetTextSnippetDescriptorsRequest request)
  {
    try
    {
      return _httpSender.Post<Response<List<EntityDescriptor>>>(request, "communication", "textSnippet", "getTextSnippetDescriptors");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  public Task<Response<GetResult<TextSnippetResourceEditModel>>> GetTextSnippetForEditAsync(GetTextSnippetForEditRequest request)
  {
    var task = _httpSender.PostAsync<Response<GetResult<TextSnippetResourceEditModel>>>(request, "communication", "textSnippet", "getTextSnippetForEdit");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<GetResult<TextSnippetResourceEditModel>> GetTextSnippetForEdit(GetTextSnippetForEditRequest request)
  {
    try
    {
      return _httpSender.Post<Response<GetResult<TextSnippetResourceEditModel>>>(request, "communication", "textSnippet", "getTextSnippetForEdit");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Paged query with the same shape as GetSmsLogPage in the SMS client: a request object goes in
  /// and a page result comes out.
  /// </summary>
  public Task<Response<GetTextSnippetPageResult>> GetTextSnippetPageAsync(GetTextSnippetPageRequest request)
  {
    var task = _httpSender.PostAsync<Response<GetTextSnippetPageResult>>(request, "communication", "textSnippet", "getTextSnippetPage");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<GetTextSnippetPageResult> GetTextSnippetPage(GetTextSnippetPageRequest request)
  {
    try
    {
      return _httpSender.Post<Response<GetTextSnippetPageResult>>(request, "communication", "textSnippet", "getTextSnippetPage");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Uniqueness check returning a bool. The sync variant below catches any exception from the
  /// sender, logs it and rethrows it, so a failure never turns into a false result.
  /// </summary>
  public Task<Response<bool>> IsTextSnippetUniqueAsync(IsTextSnippetUniqueRequest request)
  {
    var task = _httpSender.PostAsync<Response<bool>>(request, "communication", "textSnippet", "isTextSnippetUnique");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<bool> IsTextSnippetUnique(IsTextSnippetUniqueRequest request)
  {
    try
    {
      return _httpSender.Post<Response<bool>>(request, "communication", "textSnippet", "isTextSnippetUnique");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  /// <summary>
  /// Text command update returns Unit, whereas snippet update below returns a
  /// TextSnippetUpdateResult.
  /// </summary>
  public Task<Response<Unit>> UpdateTextCommandAsync(UpdateTextCommandCommand command)
  {
    var task = _httpSender.PostAsync<Response<Unit>>(command, "communication", "textSnippet", "updateTextCommand");

    task.ConfigureAwait(false);

    return task;
  }

  public Response<Unit> UpdateTextCommand(UpdateTextCommandCommand command)
  {
    try
    {
      return _httpSender.Post<Response<Unit>>(command, "communication", "textSnippet", "updateTextCommand");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }

  public Task<Response<TextSnippetUpdateResult>> UpdateTextSnippetAsync(UpdateTextSnippetCommand command)
  {
    var task = _httpSender.PostAsync<Response<TextSnippetUpdateResult>>(command, "communication", "textSnippet", "updateTextSnippet");

    task.ConfigureAwait(false);

    return task;
  }

  /// <summary>
  /// Last sync wrapper; like the others, it hands back the sender's result unchanged when no
  /// exception occurs.
  /// </summary>
  public Response<TextSnippetUpdateResult> UpdateTextSnippet(UpdateTextSnippetCommand command)
  {
    try
    {
      return _httpSender.Post<Response<TextSnippetUpdateResult>>(command, "communication", "textSnippet", "updateTextSnippet");
    }
    catch (Exception exc)
    {
      _log.Warn(exc.ToString());
      throw;
    }
  }
}
