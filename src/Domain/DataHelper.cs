using System.Configuration;
using System.Data;
using Npgsql;

namespace Cylaza.Mediware.CAS.Domain
{
    /// <summary>Runs one parameterised query on the CAS database into a DataTable.</summary>
    public static class DataHelper
    {
        /// <summary>The values are bound in order as @p0, @p1, ...</summary>
        public static DataTable GetDataTable(string sql, params object[] values)
        {
            DataTable dt = new DataTable();
            using (NpgsqlConnection con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAS"].ConnectionString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("p" + i, values[i]);
                }
                new NpgsqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
    }
}
