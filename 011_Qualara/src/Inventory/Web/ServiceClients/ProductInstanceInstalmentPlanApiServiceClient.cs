/*
 * Turns the product-instance instalment plan operations into typed calls. Each call posts a
 * command or request object through an IHttpSender and returns the Response wrapper. Every
 * operation has a Task-returning form and a blocking form, and both pass the same three route
 * strings, so they reach the same operation only while those strings match. The blocking forms log
 * any exception at warning level and rethrow it, while the Task forms hand failures straight to
 * the caller. The sender and logger come from the WebClient base, which receives this class's
 * constructor arguments.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// ProductInstanceInstalmentPlan service client handling all api operations
/// </summary>
internal class ProductInstanceInstalmentPlanApiServiceClient(
	WebClientConfiguration config,
	ILog<ProductInstanceInstalmentPlanApiServiceClient> log,
	IHttpSender httpSender)
	: WebClient<IProductInstanceInstalmentPlanApiServiceAsyncClient>(config, log, httpSender),
	IProductInstanceInstalmentPlanApiServiceAsyncClient, IProductInstanceInstalmentPlanApiServiceClient
{
	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient" />
	public override IProductInstanceInstalmentPlanApiServiceAsyncClient Service => this;

	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient.CreateProductInstanceInstalmentPlanAsync" />
	public Task<Response<CreateResult>> CreateProductInstanceInstalmentPlanAsync(
		CreateProductInstanceInstalmentPlanCommand command)
	{
		// The first two route strings are shared by every method and the third names the
		// operation; the blocking twin passes the same three, so renaming one without the other
		// sends the two forms to different operations.
		var task = _httpSender.PostAsync<Response<CreateResult>>(command,
			"inventory",
			"productInstanceInstalmentPlan",
			"createProductInstanceInstalmentPlan");
		task.ConfigureAwait(false);
		// The task is returned unawaited and there is no try/catch here, so an exception thrown by
		// PostAsync, or a fault carried in the task, reaches the caller without the warning the
		// blocking form writes.
		return task;
	}
	
	/// <see cref="IProductInstanceInstalmentPlanApiServiceClient.CreateProductInstanceInstalmentPlan" />
	public Response<CreateResult> CreateProductInstanceInstalmentPlan(
		CreateProductInstanceInstalmentPlanCommand command)
	{
		// The try exists only so a failure is logged before it leaves this method; a successful
		// result is returned untouched.
		try
		{
			// Post blocks the calling thread until the call completes, and its generic argument
			// matches this method's return type.
			return _httpSender.Post<Response<CreateResult>>(command,
				"inventory",
				"productInstanceInstalmentPlan",
				"createProductInstanceInstalmentPlan");
		}
		catch (Exception exception)
		{
			// ToString puts the exception type, message, stack trace and any inner exceptions into
			// one log entry, so the warning keeps the full context.
			_log.Warn(exception.ToString());
			// A bare throw rethrows the same exception with its original stack trace, whereas
			// throw exception would restart the trace at this line.
			throw;
		}
	}

	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient.DeleteProductInstanceInstalmentPlanAsync" />
	public Task<Response<DeleteResultCode>> DeleteProductInstanceInstalmentPlanAsync(
		DeleteProductInstanceInstalmentPlanCommand command)
	{
		// Delete returns a DeleteResultCode inside the Response rather than Unit, so callers read
		// the outcome from the payload as well as the wrapper.
		var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command,
			"inventory",
			"productInstanceInstalmentPlan",
			"deleteProductInstanceInstalmentPlan");
		task.ConfigureAwait(false);
		return task;
	}
	
	/// <see cref="IProductInstanceInstalmentPlanApiServiceClient.DeleteProductInstanceInstalmentPlan" />
	public Response<DeleteResultCode> DeleteProductInstanceInstalmentPlan(
		DeleteProductInstanceInstalmentPlanCommand command)
	{
		try
		{
			return _httpSender.Post<Response<DeleteResultCode>>(command,
				"inventory",
				"productInstanceInstalmentPlan",
				"deleteProductInstanceInstalmentPlan");
		}
		catch (Exception exception)
		{
			_log.Warn(exception.ToString());
			// Rethrowing after the warning means callers still see the failure, so they need their
			// own handling.
			throw;
		}
	}

	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient.GetProductInstanceInstalmentPlanAsync" />
	public Task<Response<GetResult<ProductInstanceInstalmentPlan>>> GetProductInstanceInstalmentPlanAsync(
		GetProductInstanceInstalmentPlanRequest request)
	{
		// Reads also go out through PostAsync, with the request object passed just as commands
		// are; the result nests GetResult inside Response.
		var task = _httpSender.PostAsync<Response<GetResult<ProductInstanceInstalmentPlan>>>(request,
			"inventory",
			"productInstanceInstalmentPlan",
			"getProductInstanceInstalmentPlan");
		task.ConfigureAwait(false);
		return task;
	}
	
	/// <see cref="IProductInstanceInstalmentPlanApiServiceClient.GetProductInstanceInstalmentPlan" />
	public Response<GetResult<ProductInstanceInstalmentPlan>> GetProductInstanceInstalmentPlan(
		GetProductInstanceInstalmentPlanRequest request)
	{
		try
		{
			// Same route strings as the async read above; keep the two in step.
			return _httpSender.Post<Response<GetResult<ProductInstanceInstalmentPlan>>>(request,
				"inventory",
				"productInstanceInstalmentPlan",
				"getProductInstanceInstalmentPlan");
		}
		catch (Exception exception)
		{
			_log.Warn(exception.ToString());
			throw;
		}
	}

	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient.GetProductInstanceInstalmentPlanPageAsync" />
	public Task<Response<ProductInstanceInstalmentPlanPagedResult>> GetProductInstanceInstalmentPlanPageAsync(
		GetProductInstanceInstalmentPlanPageRequest request)
	{
		// Any paging values travel inside the request object, and this client adds or changes none
		// of them.
		var task = _httpSender.PostAsync<Response<ProductInstanceInstalmentPlanPagedResult>>(request,
			"inventory",
			"productInstanceInstalmentPlan",
			"getProductInstanceInstalmentPlanPage");
		task.ConfigureAwait(false);
		return task;
	}
	
	/// <see cref="IProductInstanceInstalmentPlanApiServiceClient.GetProductInstanceInstalmentPlanPage" />
	public Response<ProductInstanceInstalmentPlanPagedResult> GetProductInstanceInstalmentPlanPage(
		GetProductInstanceInstalmentPlanPageRequest request)
	{
		try
		{
			// Returns the paged result type directly inside Response, not wrapped in GetResult as
			// the single read is.
			return _httpSender.Post<Response<ProductInstanceInstalmentPlanPagedResult>>(request,
				"inventory",
				"productInstanceInstalmentPlan",
				"getProductInstanceInstalmentPlanPage");
		}
		catch (Exception exception)
		{
			_log.Warn(exception.ToString());
			throw;
		}
	}

	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient.IsProductInstanceInstalmentPlanSystemNameUniqueAsync" />
	public Task<Response<bool>> IsProductInstanceInstalmentPlanSystemNameUniqueAsync(
		IsProductInstanceInstalmentPlanSystemNameUniqueRequest request)
	{
		// The uniqueness check is decided by the remote operation; this method only returns its
		// bool inside Response.
		var task = _httpSender.PostAsync<Response<bool>>(request,
			"inventory",
			"productInstanceInstalmentPlan",
			"isProductInstanceInstalmentPlanSystemNameUnique");
		task.ConfigureAwait(false);
		return task;
	}
	
	/// <see cref="IProductInstanceInstalmentPlanApiServiceClient.IsProductInstanceInstalmentPlanSystemNameUnique" />
	public Response<bool> IsProductInstanceInstalmentPlanSystemNameUnique(
		IsProductInstanceInstalmentPlanSystemNameUniqueRequest request)
	{
		try
		{
			return _httpSender.Post<Response<bool>>(request,
				"inventory",
				"productInstanceInstalmentPlan",
				"isProductInstanceInstalmentPlanSystemNameUnique");
		}
		catch (Exception exception)
		{
			_log.Warn(exception.ToString());
			throw;
		}
	}

	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient.MarkProductInstanceInstalmentPlanAsNotDefaultAsync" />
	public Task<Response<Unit>> MarkProductInstanceInstalmentPlanAsNotDefaultAsync(
		MarkProductInstanceInstalmentPlanAsNotDefaultCommand command)
	{
		// Mark-as-not-default and set-default are separate operations with separate commands, and
		// neither method here calls the other, so any order between them is up to the caller.
		var task = _httpSender.PostAsync<Response<Unit>>(command,
			"inventory",
			"productInstanceInstalmentPlan",
			"markProductInstanceInstalmentPlanAsNotDefault");
		task.ConfigureAwait(false);
		return task;
	}
	
	/// <see cref="IProductInstanceInstalmentPlanApiServiceClient.MarkProductInstanceInstalmentPlanAsNotDefault" />
	public Response<Unit> MarkProductInstanceInstalmentPlanAsNotDefault(
		MarkProductInstanceInstalmentPlanAsNotDefaultCommand command)
	{
		try
		{
			return _httpSender.Post<Response<Unit>>(command,
				"inventory",
				"productInstanceInstalmentPlan",
				"markProductInstanceInstalmentPlanAsNotDefault");
		}
		catch (Exception exception)
		{
			_log.Warn(exception.ToString());
			throw;
		}
	}

	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient.SetDefaultProductInstanceInstalmentPlanAsync" />
	public Task<Response<Unit>> SetDefaultProductInstanceInstalmentPlanAsync(
		SetDefaultProductInstanceInstalmentPlanCommand command)
	{
		// Set-default, like mark and update, returns Response<Unit>, the same result shape.
		var task = _httpSender.PostAsync<Response<Unit>>(command,
			"inventory",
			"productInstanceInstalmentPlan",
			"setDefaultProductInstanceInstalmentPlan");
		task.ConfigureAwait(false);
		return task;
	}
	
	/// <see cref="IProductInstanceInstalmentPlanApiServiceClient.SetDefaultProductInstanceInstalmentPlan" />
	public Response<Unit> SetDefaultProductInstanceInstalmentPlan(
		SetDefaultProductInstanceInstalmentPlanCommand command)
	{
		try
		{
			// Posts the set-default command synchronously under the same operation name as its
			// async twin.
			return _httpSender.Post<Response<Unit>>(command,
				"inventory",
				"productInstanceInstalmentPlan",
				"setDefaultProductInstanceInstalmentPlan");
		}
		catch (Exception exception)
		{
			_log.Warn(exception.ToString());
			throw;
		}
	}

	/// <see cref="IProductInstanceInstalmentPlanApiServiceAsyncClient.UpdateProductInstanceInstalmentPlanAsync" />
	public Task<Response<Unit>> UpdateProductInstanceInstalmentPlanAsync(
		UpdateProductInstanceInstalmentPlanCommand command)
	{
		// Update is the last operation and follows the same pattern: its route strings must stay
		// equal to those in the blocking form below.
		var task = _httpSender.PostAsync<Response<Unit>>(command,
			"inventory",
			"productInstanceInstalmentPlan",
			"updateProductInstanceInstalmentPlan");
		task.ConfigureAwait(false);
		return task;
	}
	
	/// <see cref="IProductInstanceInstalmentPlanApiServiceClient.UpdateProductInstanceInstalmentPlan" />
	public Response<Unit> UpdateProductInstanceInstalmentPlan(
		UpdateProductInstanceInstalmentPlanCommand command)
	{
		try
		{
			// Blocking update; the thread waits for the reply before returning.
			return _httpSender.Post<Response<Unit>>(command,
				"inventory",
				"productInstanceInstalmentPlan",
				"updateProductInstanceInstalmentPlan");
		}
		catch (Exception exception)
		{
			// Logs at warning level, the same as every other blocking method, before the rethrow
			// below.
			_log.Warn(exception.ToString());
			throw;
		}
	}
}
