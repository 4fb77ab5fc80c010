using System;


namespace Qualara.SyncTool.Common
{
  /// <summary>
  /// Plain state holder for one job's lock and processing status; ToString renders it as aligned
  /// "label: value" lines for diagnostics.
  /// </summary>
  public class LockProcessingInfo {

    public string CurrentJobId {
      get; set;
    }

    public int CurrentThreadId {
      get;
      set;
    }


    public DateTime? QueuedTime {
      get; set;
    }

    public DateTime? StartProcessingTime {
      get; set;
    }

    //path
    public string File {
      get;
      set;
    }
    public string JobLockKey {
      get; set;
    }

    public string UserLockKey {
      get; set;
    }


    public string? FolderLockKey {
      get;
      set;
    }

    public string TenantName {
      get;
      set;
    }

    public bool Succeeded { 
      get; set; 
    }

    public bool IsRunning {
      get; set;
    }

    public bool Failed {
      get;
      set;
    }

    //Only filled when it was waited for the lock

    //DateTime when the Wait for the job lock started
    public DateTime? JobLockWaitedSince {
      get;
      set;
    }

    //Only encountered lock-wait 
    //True when job lock was obtained, otherwise false.
    public bool ObtainedJobLock {
      get;
      set;
    }

    //Only filled when it was waited for the lock

    //DateTime when the Wait for the user lock started
    public DateTime? UserLockWaitedSince {
      get;
      set;
    }

    //Only for encountered lock-wait 
    //True when user lock was obtained, otherwise false.
    public bool ObtainedUserLock {
      get;
      set;
    }


    //Only filled when it was waited for the lock

    //DateTime when the Wait for the Folder lock started
    public DateTime? FolderLockWaitedSince {
      get;
      set;
    }

    //Only for encountered lock-wait 
    //True when folder lock was obtained, otherwise false.
    public bool ObtainedFolderLock {
      get;
      set;
    }

    //The SyncTool operation id
    public string OpId {
      get;
      set;
    }

    /// <summary>
    /// Starts true for every new instance; nothing in this class ever clears it.
    /// </summary>
    public bool IsNew {
      get;
      set;
    } = true;

   

    public override string ToString() {

      // A missing timestamp renders as an empty value, so the label line still appears in the
      // output.
      string formatDate(DateTime? dt) {

        if (!dt.HasValue) return "";

        return dt.Value.ToString("yyyy-MM-dd HH:mm:ss");

      }

      // Labels are left-aligned in a 24-character column so the values line up. The Version line
      // always prints the fixed number 100, not any property.
      return
$"{"File:",-24}{File}{Environment.NewLine}" +
$"{"Version:",-24}{100}{Environment.NewLine}" +
$"{"ThreadId:",-24}{CurrentThreadId}{Environment.NewLine}" +
$"{"OpId:",-24}{OpId}{Environment.NewLine}" +
$"{"JobId:",-24}{CurrentJobId}{Environment.NewLine}" +
$"{"JobLockKey:",-24}{JobLockKey}{Environment.NewLine}" +
$"{"UserLockKey:",-24}{UserLockKey}{Environment.NewLine}" +
$"{"QueuedTime:",-24}{formatDate(QueuedTime)}{Environment.NewLine}" +
$"{"StartProcessingTime:",-24}{formatDate(StartProcessingTime)}{Environment.NewLine}" +
$"{"IsRunning:",-24}{IsRunning}{Environment.NewLine}" +
$"{"Succeeded:",-24}{Succeeded}{Environment.NewLine}" +
$"{"Failed:",-24}{Failed}{Environment.NewLine}" +
$"{"IsNew:",-24}{IsNew}{Environment.NewLine}" +
$"{"ObtainedJobLock:",-24}{ObtainedJobLock}{Environment.NewLine}" +
(ObtainedJobLock || !JobLockWaitedSince.HasValue ? ""
: $"{"JobLockWaitedSince:",-24}{formatDate(JobLockWaitedSince)}{Environment.NewLine}") +
$"{"ObtainedUserLock:",-24}{ObtainedUserLock}{Environment.NewLine}" +
(ObtainedUserLock || !UserLockWaitedSince.HasValue ? ""
: $"{"UserLockWaitedSince:",-24}{formatDate(UserLockWaitedSince)}{Environment.NewLine}") +

(FolderLockKey != null ?
$"{"ObtainedFolderLock:",-24}{ObtainedFolderLock}{Environment.NewLine}"
: "") +
(FolderLockKey != null ?
$"{"FolderLockKey:",-24}{FolderLockKey}{Environment.NewLine}"
: "") +
(FolderLockKey != null && !ObtainedFolderLock ?
$"{"FolderLocWaitedSince:",-24}{formatDate(FolderLockWaitedSince)}{Environment.NewLine}"
: "")  
; 


    }
  }


  
}
