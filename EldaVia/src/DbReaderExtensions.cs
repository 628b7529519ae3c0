using System.Data.Common;

namespace EldaVia;

/// <summary>
/// The by-name column getters of DbDataReader that net48 lacks.
/// </summary>
public static class DbReaderExtensions
{
    public static int GetInt32(this DbDataReader p_reader, string p_name) => p_reader.GetInt32(p_reader.GetOrdinal(p_name));

    public static string GetString(this DbDataReader p_reader, string p_name) => p_reader.GetString(p_reader.GetOrdinal(p_name));

    public static bool GetBoolean(this DbDataReader p_reader, string p_name) => p_reader.GetBoolean(p_reader.GetOrdinal(p_name));

    public static object GetValue(this DbDataReader p_reader, string p_name) => p_reader.GetValue(p_reader.GetOrdinal(p_name));

    public static T GetFieldValue<T>(this DbDataReader p_reader, string p_name) => p_reader.GetFieldValue<T>(p_reader.GetOrdinal(p_name));
}
