namespace Qualara.SyncTool.Common
{
  /// <summary>Stores and retrieves named credentials.</summary>
  public interface ICredentialStore
  {
    /// <summary>
    /// Looks a password up by the same name it was saved under.
    /// </summary>
    string GetPassword(string credentialName);

    void Save(string credentialName, string password, string userName = null);
  }
}
