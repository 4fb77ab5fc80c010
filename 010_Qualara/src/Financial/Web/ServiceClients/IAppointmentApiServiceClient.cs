/*
 * Exposes appointment operations to the financial web layer: widget info, available slots, a
 * public URL, and submission of an appointment. The async interface inherits all four sync methods
 * and adds a Task-returning version of each.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients;

public interface IAppointmentApiServiceClient
{
    [MustUseReturnValue]
    Response<AppointmentWidgetInfo> GetAppointmentWidgetInfo(GetAppointmentWidgetInfoRequest request);

    /// <summary>
    /// Slots come back as an IList rather than a paged result type.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<AppointmentSlot>> GetAvailableAppointmentSlots(GetAvailableAppointmentSlotsRequest request);

    /// <summary>
    /// The URL is a bare string inside the response, with no result wrapper around it.
    /// </summary>
    [MustUseReturnValue]
    Response<string> GetPublicAppointmentUrl(GetPublicAppointmentUrlRequest request);

    [MustUseReturnValue]
    Response<SubmitAppointmentResult> SubmitAppointment(SubmitAppointmentCommand command);
}

public interface IAppointmentApiServiceAsyncClient : IAppointmentApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<AppointmentWidgetInfo>> GetAppointmentWidgetInfoAsync(GetAppointmentWidgetInfoRequest request);

    [MustUseReturnValue]
    Task<Response<IList<AppointmentSlot>>> GetAvailableAppointmentSlotsAsync(GetAvailableAppointmentSlotsRequest request);

    [MustUseReturnValue]
    Task<Response<string>> GetPublicAppointmentUrlAsync(GetPublicAppointmentUrlRequest request);

    [MustUseReturnValue]
    Task<Response<SubmitAppointmentResult>> SubmitAppointmentAsync(SubmitAppointmentCommand command);
}
