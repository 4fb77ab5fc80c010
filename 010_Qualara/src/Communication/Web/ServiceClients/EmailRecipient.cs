/*
 * One email recipient: address and name, plus an id shown in the debugger.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay("EmailRecipient Id={Id}")]
public class EmailRecipient
{
	public EmailAndName EmailAndName { get; set; }

	public int Id { get; set; }
}
