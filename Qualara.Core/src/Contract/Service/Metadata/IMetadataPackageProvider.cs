/*
 * Lists metadata package descriptors and returns one package body as a string, looked up by name
 * and hash.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Metadata;

namespace Qualara.Core.Contract.Service.Metadata
{
	public interface IMetadataPackageProvider
	{
		string GetMetadataPackageBody(string name, string hash);

		List<MetadataPackageDescriptor> GetPackages();
	}
}
