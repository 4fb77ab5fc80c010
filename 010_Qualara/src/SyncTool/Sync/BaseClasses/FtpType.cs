namespace Qualara.SyncTool.Sync.BaseClasses
{
  /// <summary>The file transfer protocol used.</summary>
  public enum FtpType
  {
    /// <summary>
    /// Picks the protocol; Sftp goes over SSH.
    /// </summary>
    Ftp,
    Sftp,
  }
}
