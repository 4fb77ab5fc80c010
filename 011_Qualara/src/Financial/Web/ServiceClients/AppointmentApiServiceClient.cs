/*
 * Exposes the financial appointment operations as a typed HTTP client, with a blocking and a
 * task-returning form for each operation. Both forms of an operation POST the same request or
 * command object through _httpSender, naming it by the strings "financial", "appointment" and the
 * operation name, and return the sender's Response wrapper unchanged. The blocking forms write any
 * exception as a warning and rethrow it. The task forms return the sender's task as is, so their
 * failures reach whoever awaits it without being logged here.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
	internal class AppointmentApiServiceClient : WebClient<IAppointmentApiServiceAsyncClient>, IAppointmentApiServiceAsyncClient, IAppointmentApiServiceClient
	{
		public AppointmentApiServiceClient(WebClientConfiguration config, ILog<AppointmentApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this instance, so callers that reach the client through Service get the
		/// task-returning methods declared in this class.
		/// </summary>
		public override IAppointmentApiServiceAsyncClient Service { get { return this; } }

		/// <summary>
		/// Uses the same three strings as the blocking GetAppointmentWidgetInfo, so renaming the
		/// endpoint means changing both methods.
		/// </summary>
		public Task<Response<AppointmentWidgetInfo>> GetAppointmentWidgetInfoAsync(GetAppointmentWidgetInfoRequest request)
		{
			var task = _httpSender.PostAsync<Response<AppointmentWidgetInfo>>(request, "financial", "appointment", "getAppointmentWidgetInfo");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<AppointmentWidgetInfo> GetAppointmentWidgetInfo(GetAppointmentWidgetInfoRequest request)
		{
			try
			{
				return _httpSender.Post<Response<AppointmentWidgetInfo>>(request, "financial", "appointment", "getAppointmentWidgetInfo");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				// throw; rethrows the original exception with its stack trace intact, so after the
				// warning is written the caller sees the sender's failure rather than a new
				// exception.
				throw;
			}
		}

		public Task<Response<IList<AppointmentSlot>>> GetAvailableAppointmentSlotsAsync(GetAvailableAppointmentSlotsRequest request)
		{
			var task = _httpSender.PostAsync<Response<IList<AppointmentSlot>>>(request, "financial", "appointment", "getAvailableAppointmentSlots");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<AppointmentSlot>> GetAvailableAppointmentSlots(GetAvailableAppointmentSlotsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<AppointmentSlot>>>(request, "financial", "appointment", "getAvailableAppointmentSlots");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<string>> GetPublicAppointmentUrlAsync(GetPublicAppointmentUrlRequest request)
		{
			var task = _httpSender.PostAsync<Response<string>>(request, "financial", "appointment", "getPublicAppointmentUrl");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<string> GetPublicAppointmentUrl(GetPublicAppointmentUrlRequest request)
		{
			try
			{
				return _httpSender.Post<Response<string>>(request, "financial", "appointment", "getPublicAppointmentUrl");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<SubmitAppointmentResult>> SubmitAppointmentAsync(SubmitAppointmentCommand command)
		{
			var task = _httpSender.PostAsync<Response<SubmitAppointmentResult>>(command, "financial", "appointment", "submitAppointment");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<SubmitAppointmentResult> SubmitAppointment(SubmitAppointmentCommand command)
		{
			try
			{
				return _httpSender.Post<Response<SubmitAppointmentResult>>(command, "financial", "appointment", "submitAppointment");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
