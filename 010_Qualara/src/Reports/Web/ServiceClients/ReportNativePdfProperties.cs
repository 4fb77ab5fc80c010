/*
 * Holds the native-PDF flags of a report. All five are nullable bools, so each can be unset as
 * well as true or false. The Actual pair sits beside the IsAutoFit and IsAutoOrientation pair.
 */
namespace Qualara.Reports.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

public class ReportNativePdfProperties
{
    public bool? ActualIsAutoFit { get; set; }

    public bool? ActualIsAutoOrientation { get; set; }

    public bool? IsAutoFit { get; set; }

    public bool? IsAutoOrientation { get; set; }

    public bool? UseNativePdfPrinter { get; set; }
}
