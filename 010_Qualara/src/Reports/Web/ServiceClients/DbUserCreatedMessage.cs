/*
 * Message announcing a created database user. It carries the tenant descriptor and domain name,
 * the schema and user name, the sender module, the creation time and a serialized message id. Only
 * EventType and UserName are declared nullable.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Reports.Web.ServiceClients
{
	public class DbUserCreatedMessage : IMessage
	{
		public DateTimeOffset CreatedAt { get; set; }
		public string? EventType { get; set; }
		public string SchemaName { get; set; }
		public string SenderModule { get; set; }
		public int SerializedMessageId { get; set; }
		public TenantDescriptor Tenant { get; set; }
		public string TenantDomainName { get; set; }
		public string? UserName { get; set; }
	}
}
