/*
 * Supplies "SyncTool" as the client type to the shared client-session behaviour base.
 */
using Qualara.Core.Contract.WebClient;

namespace Qualara.SyncTool.Common;

public class ClientSessionClientBehavior : ClientSessionClientBehaviorBase
{
	protected override string ClientType => "SyncTool";
}
