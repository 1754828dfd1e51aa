using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.DAC;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Helpers over DataTables: the grid JSON of a page, and columns added after a query.
    /// </summary>
    public static class DBCommon
    {
        /// <summary>
        /// {"page":…,"total":…,"records":…,"rows":[{"id":…,"cell":[…]}]}: each row's id is its
        /// idColumn value and its cell holds every column's value as text.
        /// </summary>
        public static string GetJson(DataTable table, string idColumn, int page, int pageCount, int records)
        {
            return WriteJson(table, idColumn, page, pageCount, records, false);
        }

        /// <summary>The same page format, with each row an object keyed by column name.</summary>
        public static string GetJsonWithColumnName(DataTable table, string idColumn, int page, int pageCount, int records)
        {
            return WriteJson(table, idColumn, page, pageCount, records, true);
        }

        private static string WriteJson(DataTable table, string idColumn, int page, int pageCount, int records, bool withNames)
        {
            MemoryStream stream = new MemoryStream();
            JsonWriterOptions options = new JsonWriterOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
            {
                writer.WriteStartObject();
                writer.WriteNumber("page", page);
                writer.WriteNumber("total", pageCount);
                writer.WriteNumber("records", records);
                writer.WriteStartArray("rows");
                foreach (DataRow row in table.Rows)
                {
                    if (withNames)
                    {
                        writer.WriteStartObject();
                        foreach (DataColumn column in table.Columns)
                            writer.WriteString(column.ColumnName, Text(row[column]));
                        writer.WriteEndObject();
                        continue;
                    }
                    writer.WriteStartObject();
                    writer.WriteString("id", Text(row[idColumn]));
                    writer.WriteStartArray("cell");
                    foreach (DataColumn column in table.Columns)
                        writer.WriteStringValue(Text(row[column]));
                    writer.WriteEndArray();
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
                writer.WriteEndObject();
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static string Text(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return SafeConvert.ToString(value);
        }

        /// <summary>Adds the column unless the table already has one of that name.</summary>
        public static void AddColumn(DataTable table, string columnName, Type type)
        {
            if (!table.Columns.Contains(columnName))
                table.Columns.Add(columnName, type);
        }

        /// <summary>Adds 公司名称, holding the name of the first CompanyInfo row, to every row.</summary>
        public static void AddCompanyNameColumn(DataTable table)
        {
            CompanyInfoList companies = CompanyInfos.CompanyInfoGetListAll();
            string companyName = companies.Count > 0 ? companies[0].CompanyName : "";
            AddColumn(table, "公司名称", typeof(string));
            foreach (DataRow row in table.Rows)
                row["公司名称"] = companyName;
        }
    }
}
