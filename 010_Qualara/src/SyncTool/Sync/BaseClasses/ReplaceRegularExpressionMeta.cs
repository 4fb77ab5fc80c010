/*
 * Bindable regex replacement entry: a pattern, a replacement value, a group name, a name and a
 * processing order, all serialized as data members. Each setter ignores an unchanged value and
 * otherwise stores it and raises change notification through the shared base.
 */
using System.Runtime.Serialization;

namespace Qualara.SyncTool.Sync.BaseClasses
{
   /// <summary>
   ///    Metainformations for a regular expression
   /// </summary>
   [DataContract]
   public class ReplaceRegularExpressionMeta : NotificationProcess
   {
      /// <summary>
      /// Holds a group name as plain text; nothing here checks that RegExPattern defines such a
      /// group.
      /// </summary>
      private string _applyToRegExGroupName;

      private string _regExPattern;

      private string _replaceValue;
      string _name;
      int _processOrder;

      [DataMember]
      public string Name
      {
         get => _name;
         set
         {
            if (value == _name)
               return;
            _name = value;
            RaisePropertyChanged();
         }
      }

      /// <summary>
      /// Stored as given, with no range check or uniqueness check across entries.
      /// </summary>
      [DataMember]
      public int ProcessOrder
      {
         get => _processOrder;
         set
         {
            if (value == _processOrder)
               return;
            _processOrder = value;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public string ApplyToRegExGroupName
      {
         get => _applyToRegExGroupName;
         set
         {
            if (value == _applyToRegExGroupName)
               return;
            _applyToRegExGroupName = value;
            RaisePropertyChanged();
            RaisePropertyChanged("ApplyToRegExGroupName");
         }
      }

      /// <summary>
      ///    The actual regular expression
      /// </summary>
      [DataMember]
      public string RegExPattern
      {
         get => _regExPattern;
         set
         {
            if (value == _regExPattern)
               return;
            _regExPattern = value;
            RaisePropertyChanged();
         }
      }

      /// <summary>
      /// Null and empty are distinct values here, so switching between them notifies.
      /// </summary>
      [DataMember]
      public string ReplaceValue
      {
         get => _replaceValue;
         set
         {
            if (value == _replaceValue)
               return;
            _replaceValue = value;
            RaisePropertyChanged();
         }
      }
   }
}
