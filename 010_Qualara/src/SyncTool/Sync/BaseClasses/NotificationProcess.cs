/*
 * Base for notifying models: RaisePropertyChanged takes the caller's member name by default and
 * raises PropertyChanged through UiBridge.OnUI, so subclass setters just call it after storing a
 * new value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Sync.BaseClasses;

[DataContract]
   public class NotificationProcess : INotifyPropertyChanged
   {
      public event PropertyChangedEventHandler PropertyChanged;

      public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
      {
         UiBridge.OnUI(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)), true);
      }
   }
