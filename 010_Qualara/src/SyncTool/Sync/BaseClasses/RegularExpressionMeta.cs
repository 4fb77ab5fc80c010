using System.Runtime.Serialization;

namespace Qualara.SyncTool.Sync.BaseClasses
{
   /// <summary>
   ///    Metainformations for a regular expression
   /// </summary>
   [DataContract]
   public class RegularExpressionMeta : NotificationProcess
   {
      /// <summary>
      /// Properties raise change events only when the value actually changes.
      /// </summary>
      private bool _allowMultipleMatch;

      /// <summary>
      /// Order in which this expression is evaluated among others.
      /// </summary>
      private int _processOrder;
      private string _regEx;
      /// <summary>
      /// Display name of the expression.
      /// </summary>
      private string _name;

      /// <summary>
      ///    Determines whether to stop parsing on the first successful match
      /// </summary>
      private bool _stopOnParsedSuccessfully;

      /// <summary>
      ///    Determines the order in which the regular expressions should be evaluated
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
      ///    Determines whether to allow multiple matches
      /// </summary>
      [DataMember]
      public bool AllowMultipleMatch
      {
         // Setting the same value raises no change event.
         get => _allowMultipleMatch;
         set
         {
            if (value == _allowMultipleMatch)
               return;
            _allowMultipleMatch = value;
            RaisePropertyChanged();
         }
      }

      /// <summary>
      ///    The actual regular expression
      /// </summary>
      [DataMember]
      public string RegEx
      {
         // Pattern text kept as given; nothing here checks that it parses.
         get => _regEx;
         set
         {
            if (value == _regEx)
               return;
            _regEx = value;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public bool StopOnParsedSuccessfully
      {
         // Setting the same value raises no change event.
         get => _stopOnParsedSuccessfully;
         set
         {
            if (value == _stopOnParsedSuccessfully)
               return;
            _stopOnParsedSuccessfully = value;
            RaisePropertyChanged();
         }
      }
   }
}
