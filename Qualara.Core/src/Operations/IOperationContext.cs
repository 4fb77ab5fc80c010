/*
 * Ambient data for the current operation: tenant, client origin, correlation id, template setup
 * context and init state. CaptureToken returns an OperationContextToken.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Operations
{
	public interface IOperationContext
	{
		TenantDescriptor TenantDescriptor { get; }

		bool IsOriginClient { get; }

		string CorrelationId { get; }

		string GetOrCreateCorrelationId(string serviceName);

		Optional<TemplateSetupOperationContext> TemplateSetupOperationContext { get; }

		bool IsInitInProgress { get; }

		OperationContextToken CaptureToken();
	}
}
