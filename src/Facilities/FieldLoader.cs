using System;
using System.Collections.Generic;
using System.Data;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Copies the columns of one record into fields. Each Load call sets the field only when the
    /// record has that column and its value is not NULL, so a query that lacks a column leaves
    /// the field at its default.
    /// </summary>
    public class FieldLoader
    {
        private IDataRecord record;
        private Dictionary<string, int> ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public FieldLoader(IDataRecord record)
        {
            this.record = record;
            for (int i = 0; i < record.FieldCount; i++)
            {
                if (!ordinals.ContainsKey(record.GetName(i)))
                    ordinals.Add(record.GetName(i), i);
            }
        }

        private bool TryGetValue(string column, out object value)
        {
            int ordinal;
            value = null;
            if (!ordinals.TryGetValue(column, out ordinal) || record.IsDBNull(ordinal))
                return false;
            value = record.GetValue(ordinal);
            return true;
        }

        public void LoadInt32(string column, ref int field)
        {
            object value;
            if (TryGetValue(column, out value))
                field = SafeConvert.ToInt32(value);
        }

        public void LoadString(string column, ref string field)
        {
            object value;
            if (TryGetValue(column, out value))
                field = SafeConvert.ToString(value);
        }

        public void LoadDecimal(string column, ref decimal field)
        {
            object value;
            if (TryGetValue(column, out value))
                field = SafeConvert.ToDecimal(value);
        }

        public void LoadDateTime(string column, ref DateTime field)
        {
            object value;
            if (TryGetValue(column, out value))
                field = SafeConvert.ToDateTime(value);
        }
    }
}
