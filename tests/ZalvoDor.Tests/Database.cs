using System;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalvoDor.Tests
{
    // Every test class derives from this: the file that "con" names is made anew from src/Schema.sql
    // before each test.
    public abstract class Database
    {
        protected Database()
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ConnectionString;
            File.Delete((string)new DbConnectionStringBuilder { ConnectionString = con }["Data Source"]);
            Run(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
        }

        protected static void Run(string sql)
        {
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            conn.Open();
            foreach (string statement in sql.Split(';'))
                if (statement.Trim().Length > 0)
                    new SqlCeCommand(statement, conn).ExecuteNonQuery();
            conn.Close();
        }
    }
}
