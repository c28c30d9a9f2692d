/*
 * Test base that deletes the SQL Server Compact file named by the "con" connection string and
 * rebuilds it from the schema script. It also offers helpers to run script text, insert inventory
 * products and build an order-line grid shaped like the forms' grid. Parallel runs are off because
 * every test shares that one file and each constructor deletes it.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using System.Windows.Forms;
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
            // Schema.sql is read from the test output directory, so it must be copied there.
            Run(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
        }

        protected static void Run(string sql)
        {
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            conn.Open();
            // Statements are cut at every semicolon, so the script may use ';' only as a
            // separator; blank pieces, such as the one after the last ';', are skipped.
            foreach (string statement in sql.Split(';'))
                if (statement.Trim().Length > 0)
                    new SqlCeCommand(statement, conn).ExecuteNonQuery();
            conn.Close();
        }

        protected static void AddProduct(string name, decimal stock)
        {
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            conn.Open();
            SqlCeCommand cmd = new SqlCeCommand("insert into InventoryProducts (ProductName,Stock) values(@ProductName,@Stock)", conn);
            cmd.Parameters.AddWithValue("@ProductName", name);
            cmd.Parameters.AddWithValue("@Stock", stock);
            cmd.ExecuteNonQuery();
            conn.Close();
        }

        // The order lines as the forms lay them out: product id, quantity and unit price are taken
        // three at a time into cells 0 ("EditProductID"), 2 and 4.
        protected static DataGridView Grid(params object[] lines)
        {
            // With the new-row placeholder off, Rows.Count equals the number of lines given.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("EditProductID", "ID");
            grid.Columns.Add("ProductName", "Product");
            grid.Columns.Add("Quantity", "Quantity");
            grid.Columns.Add("Unit", "Unit");
            grid.Columns.Add("UnitPrice", "Unit price");
            // Lines must come in threes: Grid(1, 2m, 5m) gives one row with ID 1, quantity 2 and
            // price 5, with name and unit left null.
            for (int i = 0; i < lines.Length; i += 3)
                grid.Rows.Add(lines[i], null, lines[i + 1], null, lines[i + 2]);
            return grid;
        }
    }
}
