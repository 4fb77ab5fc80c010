/*
 * Bundles the account setup for organizational units. Three lists are keyed by metadata record id
 * or organizational unit id. Each holds plain key/value pairs rather than dictionaries, so nothing
 * stops one key from appearing twice or makes lookups fast. A caller that wants one unit's
 * accounts takes its metadata record from OrganizationalUnitIdToMetadataRecord, then searches the
 * account lists for that record's id.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountsSetup
{
    public IList<KeyValuePair<int, IList<FinancialAccount>>> MetadataRecordIdToFinancialAccounts { get; set; }
    public IList<KeyValuePair<int, IList<TextAccount>>> MetadataRecordIdToTextAccounts { get; set; }
    /// <summary>
    /// The value here is the concrete List&lt;int&gt;, not IList like the sibling collections, so
    /// assigning another IList implementation will not compile.
    /// </summary>
    public IList<KeyValuePair<int, List<int>>> OrganizationalUnitIdToErrorAccountNumbers { get; set; }
    public IList<KeyValuePair<int, AccountingMetadataRecord>> OrganizationalUnitIdToMetadataRecord{ get; set; }

    /// <summary>
    /// All four collections start empty rather than null, so a new instance can be enumerated at
    /// once; a setter can still replace any of them with null.
    /// </summary>
    public FinancialAccountsSetup()
    {
        MetadataRecordIdToFinancialAccounts = new List<KeyValuePair<int, IList<FinancialAccount>>>();
        MetadataRecordIdToTextAccounts = new List<KeyValuePair<int, IList<TextAccount>>>();
        OrganizationalUnitIdToErrorAccountNumbers = new List<KeyValuePair<int, List<int>>>();
        OrganizationalUnitIdToMetadataRecord = new List<KeyValuePair<int, AccountingMetadataRecord>>();
    }
}
