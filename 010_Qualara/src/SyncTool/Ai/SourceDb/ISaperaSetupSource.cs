using System.Collections.Generic;

namespace Qualara.SyncTool.Ai.SourceDb
{
  /// <summary>
  /// What a connected Sapera system already has set up, read so the same setup can be offered.
  /// </summary>
  public interface ISaperaSetupSource
  {
    /// <summary>The organizational unit the reader is pinned to.</summary>
    string OrganizationalUnit { get; }

    /// <summary>Product categories and the accounts they name.</summary>
    IReadOnlyList<SaperaCategoryAccounts> ProductCategories();

    /// <summary>The account numbers this system has.</summary>
    IReadOnlySet<string> AccountNumbers();

    /// <summary>The default customer and supplier accounting accounts, when defaults are in use.</summary>
    (int? customerAccountId, int? supplierAccountId)? DefaultActorAccounts();
  }
}
