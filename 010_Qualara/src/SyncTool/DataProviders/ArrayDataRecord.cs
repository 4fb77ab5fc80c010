namespace Qualara.SyncTool.DataProviders
{
    /// <summary>
    /// IDataRecord over a string[] — used for SSTV‑2 row creation.
    /// The column‑name → ordinal resolution is delegated to SimpleDataRecord
    /// so it benefits from the same ordinal cache.
    /// </summary>
    public sealed class ArrayDataRecord : SimpleDataRecord
    {
        private string[] _values;

        public ArrayDataRecord(IReadOnlyList<string> columnNames) : base(columnNames)
        {
            _values = new string[columnNames.Count];
        }

        /// <summary>
        /// Replaces the row values — used by SSTV‑2 producer to swap in Row B.
        /// </summary>
        public void SetRow(string[] values) => _values = values;

        protected override object? GetRawValue(int i)
        {
            // Out-of-range ordinals yield null, which also covers a row shorter than the column
            // list.
            if (i < 0 || i >= _values.Length) return null;
            return _values[i];
        }
    }
}
