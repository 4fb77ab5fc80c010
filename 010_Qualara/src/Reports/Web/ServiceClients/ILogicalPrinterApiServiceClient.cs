/*
 * Synchronous calls that create, change, remove and query logical printers. Each call takes a
 * single Command or Request object and returns a Response wrapper around its result. Unit is used
 * where the call returns no data.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public interface ILogicalPrinterApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateLogicalPrinter(CreateLogicalPrinterCommand command);

    [MustUseReturnValue]
    Response<Unit> CreateSettingsForAllLogicalPrinters(CreateSettingsForAllLogicalPrintersCommand command);

    /// <summary>
    /// Unlike create and update, deletion returns a DeleteResultCode inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteLogicalPrinter(DeleteLogicalPrinterCommand command);

    [MustUseReturnValue]
    Response<IList<LogicalPrinter>> GetAllLogicalPrinters(GetAllLogicalPrintersRequest request);

    /// <summary>
    /// The lookup by request and the lookup by system name both return a GetResult wrapper around
    /// one LogicalPrinter, not the printer itself.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<LogicalPrinter>> GetLogicalPrinter(GetLogicalPrinterRequest request);

    [MustUseReturnValue]
    Response<GetResult<LogicalPrinter>> GetLogicalPrinterBySystemName(GetLogicalPrinterBySystemNameRequest request);

    [MustUseReturnValue]
    Response<LogicalPrinterPageResult> GetLogicalPrinterPage(GetLogicalPrinterPageRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<string, LogicalPrinterPreferencesModel>> GetLogicalPrintersPreferences(GetLogicalPrintersPreferencesRequest request);

    [MustUseReturnValue]
    Response<bool> IsLogicalPrinterSystemNameUnique(IsLogicalPrinterSystemNameUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateLogicalPrinter(UpdateLogicalPrinterCommand command);
}
