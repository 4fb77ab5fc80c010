/*
 * Bindable parameter model: each setter ignores an unchanged value and otherwise stores it and
 * raises change notification, except ParameterName, which raises none. Only DataMember properties
 * take part in data contract serialization; IsBasic, ClearValueOnSave, IsHidden, SortOrder and
 * ShowSeparatorBelow are runtime state. For display, callers sort with CompareForDisplay and pass
 * the sorted list to MarkSeparator, which flags the boundary between explicitly ordered and
 * unordered parameters.
 */
using System.Runtime.Serialization;

namespace Qualara.SyncTool.Sync.BaseClasses
{
   [DataContract]
   public class ParameterInfo : NotificationProcess
   {
      private string _additionalData;
      private bool _clearValueOnSave;
      private bool _isBasic;
      private bool _isHidden;
      private string _parameterName;
      private ParameterType _parameterType;
      private string _parameterValue;
      private int? _sortOrder;
      private bool _showSeparatorBelow;
      private bool _supportOverwrite = true;

      [DataMember]
      public ParameterType ParameterType
      {
         get => _parameterType;
         set
         {
            if (value == _parameterType)
               return;
            _parameterType = value;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public string ParameterValue
      {
         get => _parameterValue;
         set
         {
            if (_parameterValue == value)
               return;
            _parameterValue = value;
            RaisePropertyChanged();
         }
      }

      /// <summary>
      /// Marked required, so construction must set it in an object initializer.
      /// </summary>
      [DataMember]
      public required string ParameterName
      {
         get => _parameterName;
         set
         {
            if (_parameterName != null && _parameterName == value)
               return;
            _parameterName = value;
         }
      }

      [DataMember]
      public bool SupportOverwrite
      {
         get => _supportOverwrite;
         set
         {
            if (_supportOverwrite == value)
               return;
            _supportOverwrite = value;
            RaisePropertyChanged();
         }
      }

      [DataMember]
      public string AdditionalData
      {
         get => _additionalData;
         set
         {
            if (value == _additionalData)
               return;
            _additionalData = value;
            RaisePropertyChanged();
         }
      }

      public bool IsBasic
      {
         get => _isBasic;
         set
         {
            if (_isBasic == value)
               return;
            _isBasic = value;
            RaisePropertyChanged();
         }
      }

      public bool ClearValueOnSave
      {
         get => _clearValueOnSave;
         set
         {
            if (_clearValueOnSave == value)
               return;
            _clearValueOnSave = value;
            RaisePropertyChanged();
         }
      }

      public bool IsHidden
      {
         get => _isHidden;
         set
         {
            if (_isHidden == value)
               return;
            _isHidden = value;
            RaisePropertyChanged();
         }
      }

      public int? SortOrder
      {
         get => _sortOrder;
         set
         {
            if (_sortOrder == value) return;
            _sortOrder = value;
            RaisePropertyChanged();
         }
      }

      public bool ShowSeparatorBelow
      {
         get => _showSeparatorBelow;
         set
         {
            if (_showSeparatorBelow == value) return;
            _showSeparatorBelow = value;
            RaisePropertyChanged();
         }
      }

      public static int CompareForDisplay(ParameterInfo a, ParameterInfo b)
      {
         // A missing SortOrder counts as int.MaxValue, so unordered parameters sort last; ties,
         // including two unordered ones, fall back to ordinal name order. Example: 2 vs null gives
         // -1; unordered "Beta" precedes "alpha" because 'B' sorts before 'a' ordinally.
         var c = (a.SortOrder ?? int.MaxValue).CompareTo(b.SortOrder ?? int.MaxValue);
         return c != 0 ? c : string.Compare(a.ParameterName, b.ParameterName, StringComparison.Ordinal);
      }

      /// <summary>
      /// Expects the list already sorted by CompareForDisplay, so every parameter with a SortOrder
      /// comes before the unordered ones.
      /// </summary>
      public static void MarkSeparator(IReadOnlyList<ParameterInfo> orderedParameters)
      {
         ParameterInfo lastCustom = null;
         foreach (var p in orderedParameters)
         {
            // Cleared on every parameter first, so a flag from an earlier ordering does not
            // survive.
            p.ShowSeparatorBelow = false;
            if (p.SortOrder.HasValue)
               lastCustom = p;
         }

         // No separator when nothing is ordered or the last ordered item ends the list; the null
         // check also keeps [^1] from being read on an empty list. Example: A(1), B(2), C(none)
         // flags B; A(1), B(2) flags nothing.
         if (lastCustom != null && !ReferenceEquals(lastCustom, orderedParameters[^1]))
            lastCustom.ShowSeparatorBelow = true;
      }
   }
}
