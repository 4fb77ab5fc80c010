/*
 * Describes a change to a tag's properties as a tag model update that carries one optional Boolean
 * setting.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System;

namespace Qualara.Reports.Web.ServiceClients
{
	public class ChangeTagPropertiesModelUpdate : IModelUpdateContract<Tag>
	{
		public Optional<Boolean> AllowChangeQuantityOnSimplePreferencesPrint { get; set; }
	}
}
