/*
 * Holds a full actor record as a plain mutable object: ids and flags, optional nested records for
 * accounting, financial, inventory and external data, and lists of addresses, contacts, relations,
 * roles, working hours and EAV values. Every member is an auto-property with no logic. The list
 * properties start as empty List instances, so a new Actor can be filled with Add calls.
 * Reference-typed members start as null until assigned.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.EavFields;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// The debugger view shows only Id, so an Actor whose Id was never set displays as Id=0.
/// </summary>
[DebuggerDisplay("Actor Id={Id}")]
public class Actor : IEavEntity, IDomainEntity, IEntityWithAddress
{
  /// <summary>
  /// Holds a single accounting record, although ActorAccountingDataRecord carries its own
  /// OrganizationalUnitId; it is null until assigned.
  /// </summary>
  public ActorAccountingDataRecord AccountingDataRecord { get; set; }
  public string ActorText { get; set; }
  /// <summary>
  /// The empty list is only a starting value; assigning null to this or any other list property
  /// replaces it.
  /// </summary>
  public IList<Address> Addresses { get; set; } = new List<Address>();
  public int? AvatarImageId { get; set; }
  public IList<PreferredCommunicationSettings> CommunicationPreferences { get; set; } = new List<PreferredCommunicationSettings>();
  public ModificationInfo CreatedInfo { get; set; }
  public int CreatedInOuId { get; set; }
  public string CultureName { get; set; }
  public CustomerFieldset CustomerFieldset { get; set; }
  public IList<ActorEavFieldValue> EavFields { get; set; } = new List<ActorEavFieldValue>();
  public long? EconomicsCustomerNumber { get; set; }
  public IList<ActorEmail> Emails { get; set; } = new List<ActorEmail>();
  public ActorFinancialDataRecord FinancialDataRecord { get; set; }
  public int Id { get; set; }
  public string IdentifierSearch { get; set; }
  public ActorInventoryDataRecord InventoryDataRecord { get; set; }
  public bool IsArchived { get; set; }
  public bool IsDefaultRepresentativeOfOrganizationalUnit { get; set; }
  public bool IsDeleted { get; set; }
  public IList<ActorIsEnabledRecord> IsEnabledRecords { get; set; } = new List<ActorIsEnabledRecord>();
  public bool IsEnablingSupported { get; set; }
  public bool IsScrambled { get; set; }
  public ActorLatestExternalData LatestExternalData { get; set; }
  public ActorProperties LoadedProperties { get; set; }
  public OrganizationFieldset OrganizationFieldset { get; set; }
  public PaymentInfo PaymentInfo { get; set; }
  public PersonFieldset PersonFieldset { get; set; }
  public IList<ActorPhone> Phones { get; set; } = new List<ActorPhone>();
  /// <summary>
  /// This property is independent of CommunicationPreferences, and assigning one leaves the other
  /// unchanged.
  /// </summary>
  public PreferredCommunicationSettings PreferredCommunicationSettings { get; set; }
  public IList<ActorRelation> Relations { get; set; } = new List<ActorRelation>();
  public int? RepresentativeOfOrganizationalUnitId { get; set; }
  public ResourceFieldset ResourceFieldset { get; set; }
  public IList<ActorToRole> Roles { get; set; } = new List<ActorToRole>();
  public ActorTaxInfo TaxInfo { get; set; }
  public ModificationInfo UpdatedInfo { get; set; }
  public UserReference User { get; set; }
  public IList<ActorWebAddress> WebAddresses { get; set; } = new List<ActorWebAddress>();
  public IList<ActorWorkingHours> WorkingHours { get; set; } = new List<ActorWorkingHours>();
}
