/*
 * Awaitable versions of every call in the synchronous logical-printer client that this interface
 * extends, so an implementation must provide both forms. Each async member takes the same Command
 * or Request object as its synchronous twin and wraps the same result type in a Task. Moving a
 * caller between the two forms therefore needs no change to how it handles results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public interface ILogicalPrinterApiServiceAsyncClient : ILogicalPrinterApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateLogicalPrinterAsync(CreateLogicalPrinterCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> CreateSettingsForAllLogicalPrintersAsync(CreateSettingsForAllLogicalPrintersCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteLogicalPrinterAsync(DeleteLogicalPrinterCommand command);

    [MustUseReturnValue]
    Task<Response<IList<LogicalPrinter>>> GetAllLogicalPrintersAsync(GetAllLogicalPrintersRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<LogicalPrinter>>> GetLogicalPrinterAsync(GetLogicalPrinterRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<LogicalPrinter>>> GetLogicalPrinterBySystemNameAsync(GetLogicalPrinterBySystemNameRequest request);

    [MustUseReturnValue]
    Task<Response<LogicalPrinterPageResult>> GetLogicalPrinterPageAsync(GetLogicalPrinterPageRequest request);

    /// <summary>
    /// This is the only member that returns a ResponseList rather than a Response. Each entry pairs
    /// a string key with a preferences model.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<string, LogicalPrinterPreferencesModel>>> GetLogicalPrintersPreferencesAsync(GetLogicalPrintersPreferencesRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsLogicalPrinterSystemNameUniqueAsync(IsLogicalPrinterSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateLogicalPrinterAsync(UpdateLogicalPrinterCommand command);
}
