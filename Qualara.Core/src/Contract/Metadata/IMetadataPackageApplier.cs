using System.Collections.Generic;
using Qualara.Core.Contract.Api.Metadata;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Contract.Metadata
{
	/// <summary>
	/// Сервис для накатывания изменений метаданных системы.
	/// </summary>
	public interface IMetadataPackageApplier
	{
		/// <summary>
		/// Applies one package body to every tenant in the given list.
		/// </summary>
		void ProcessPackage(MetadataPackageDescriptor packageDescriptor, string packageBody, List<TenantDescriptor> tenants);
	}
}
