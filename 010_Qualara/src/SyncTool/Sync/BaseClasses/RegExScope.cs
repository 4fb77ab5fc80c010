/*
 * Bindable description of one regex scope: a name, a processing order, a per-line switch, page
 * range limits, a raw expression string and a list of expression entries. Setters skip unchanged
 * values and otherwise store the value and raise change notification; RegularExpressions is the
 * exception and raises on every assignment.
 */
using System.Runtime.Serialization;

namespace Qualara.SyncTool.Sync.BaseClasses
{
   [DataContract]
   public class RegExScope : NotificationProcess
   {
      /// <summary>
      /// Starts at page 1 for newly constructed scopes; ToPage starts unset.
      /// </summary>
      private int? _fromPage = 1;
      private int? _pagesToProcessFromBeginning;
      private int? _pagesToProgressToProcessFromEnd;
      private int _processOrder;
      private bool _processPerLine;
      private string _regExs;
      private List<RegularExpressionMeta> _regularExpressions = new List<RegularExpressionMeta>();
      private int? _toPage;
      private string _name;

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
      public bool ProcessPerLine
      {
         get => _processPerLine;
         set
         {
            if (value == _processPerLine)
               return;
            _processPerLine = value;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public int? PagesToProgressFromBeginning
      {
         get => _pagesToProcessFromBeginning;
         set
         {
            if (value == _pagesToProcessFromBeginning)
               return;
            _pagesToProcessFromBeginning = value;
            RaisePropertyChanged("PagesToProgressFromBeginning");
            RaisePropertyChanged("PagesToProgressFromBeginning");
         }
      }

      [DataMember]
      public int? PagesToProgressFromEnd
      {
         get => _pagesToProgressToProcessFromEnd;
         set
         {
            if (value == _pagesToProgressToProcessFromEnd)
               return;
            _pagesToProgressToProcessFromEnd = value;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public int? FromPage
      {
         get => _fromPage;
         set
         {
            if (value == _fromPage)
               return;
            // Any value not above zero, null included, is stored as 1, since null > 0 is false.
            // The equality check uses the raw value, so assigning 0 when the page is already 1
            // still notifies. Example: -3 → 1, 5 → 5.
            _fromPage = value > 0 ? value : 1;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public int? ToPage
      {
         get => _toPage;
         set
         {
            if (value == _toPage)
               return;
            _toPage = value;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public string RegExs
      {
         get => _regExs;
         set
         {
            if (value == _regExs)
               return;
            _regExs = value;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public List<RegularExpressionMeta> RegularExpressions
      {
         // Creates the list on first read if the field is null, for example after assigning null
         // or after a deserialization that skips field initializers, so callers can add without a
         // null check.
         get => _regularExpressions ?? (_regularExpressions = new List<RegularExpressionMeta>());
         set
         {
            // No equality check: every assignment, even of the same list, raises notification;
            // changes inside the list raise none.
            _regularExpressions = value;
            RaisePropertyChanged();
         }
      }
   }
}
