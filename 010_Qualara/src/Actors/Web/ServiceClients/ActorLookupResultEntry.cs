/*
 * Holds one lookup hit: display text, role names as strings starting from an empty list, and an
 * accounting record that may be null.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorLookupResultEntry Id={Id}")]
public class ActorLookupResultEntry
{
  public ActorAccountingDataRecord AccountingData { get; set; }
  public string DisplayValue { get; set; }
  public int Id { get; set; }
  public IList<string> Roles { get; set; } = new List<string>();
}
