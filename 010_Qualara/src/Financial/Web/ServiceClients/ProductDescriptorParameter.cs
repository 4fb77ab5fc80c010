/*
 * Product descriptor parameter holding a kind plus an Id and an Identifier, each of Optional type.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
	public class ProductDescriptorParameter
	{
		public Optional<int> Id { get; set; }

		public Optional<string> Identifier { get; set; }
		public ProductDescriptorKind Kind { get; set; }
	}
}
