/*
 * Rebuilds an empty database from Schema.sql, seeds two products with zero stock and three
 * contacts, and then drives the data layer as the forms would. It saves a purchase order as
 * received, and a sale order first as open and then updated with a real delivery date. Order lines
 * are passed in DataGridView grids built like the forms' ones. The stored orders, balances and
 * stock are then printed to the console.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZalvoDor.App_Code;

namespace ZalvoDor.Example
{
    // Plays the forms' part once: a fresh database with two products, a vendor, a customer and a
    // shipper, a received purchase order, and a sale order saved open and then delivered.
    static class Program
    {
        static void Main()
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ConnectionString;
            // Deleting the Data Source file makes each run start empty; File.Delete does nothing
            // when the file is absent.
            File.Delete((string)new DbConnectionStringBuilder { ConnectionString = con }["Data Source"]);
            SqlCeConnection conn = new SqlCeConnection(con);
            conn.Open();
            // Statements run one at a time, split on semicolons, so Schema.sql may hold no
            // semicolon except between statements; blank pieces, such as the one after the last
            // semicolon, are skipped.
            foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")).Split(';'))
                if (statement.Trim().Length > 0)
                    new SqlCeCommand(statement, conn).ExecuteNonQuery();
            foreach (string product in new[] { "Bolt", "Nut" })
            {
                SqlCeCommand cmd = new SqlCeCommand("insert into InventoryProducts (ProductName,Stock) values(@ProductName,0)", conn);
                cmd.Parameters.AddWithValue("@ProductName", product);
                cmd.ExecuteNonQuery();
            }
            conn.Close();

            // On the fresh database these get IDs 1, 2 and 3, which the orders below use as vendor
            // 1, customer 2 and shipper 3.
            ContactDetail.AddNewContact("Acme Supplies", "Ann", null, null, null, null, null, "1 Mill Rd", "Leeds", "UK", null, "LS1", "Vendor");
            ContactDetail.AddNewContact("Bolt Co", "Bob", null, null, null, null, null, "2 High St", "York", "UK", null, "YO1", "Customer");
            ContactDetail.AddNewContact("Cart Freight", null, null, null, null, null, null, null, null, null, null, null, "Shipper");

            // The tests treat this date as not yet received or delivered: an order saved with it
            // stays Open and leaves stock alone.
            DateTime today = DateTime.Today, notReceived = new DateTime(1977, 3, 3);
            string po = PurchaseOrder.GetLastOrderNumber();
            // Bolt 100 at 2.5 and Nut 200 at 0.5 give a subtotal of 350; 5 percent tax adds 17.5
            // for 367.5, and with 100 paid the balance printed below is 267.5.
            PurchaseOrder.SaveNewOrder(Grid(1, 100, 2.5m, 2, 200, 0.5m), 1, po, today, today, today, "1 Mill Rd", "2 High St", "Cash", "VAT", 5, "100");
            string so = SaleOrder.GetLastOrderNumber();
            SaleOrder.SaveNewOrder(Grid(1, 30, 4m), 2, so, today, notReceived, today.AddDays(3), "2 High St", "2 High St", "Card", "VAT", 5, "0", 15, 3);
            // The update replaces the stored lines with Bolt 30 at 4 and Nut 50 at 1: 170 plus 8.5
            // tax plus 15 freight is 193.5, and less 60 paid that leaves 133.5.
            SaleOrder.UpdataData(Grid(1, 30, 4m, 2, 50, 1m), 2, so, today, today, today.AddDays(3), "2 High St", "2 High St", "Card", "VAT", 5, "60", 15);

            Print("Vendors", ContactDetail.GetAllVendors().DefaultView.ToTable(false, "ContactID", "Name", "City"));
            Print("Purchase orders", PurchaseOrder.GetAllData());
            Print("Sale orders", SaleOrder.GetAllData());
            Console.WriteLine(po + " balance: " + PurchaseOrder.GetBalanceByOrderNumber(po));
            Console.WriteLine(so + " balance: " + SaleOrder.GetBalanceByOrderNumber(so));
            Console.WriteLine("Stock: Bolt " + InventoryProducts.GetStock(1) + ", Nut " + InventoryProducts.GetStock(2));
        }

        // The order lines as the forms lay them out: id, quantity and unit price into cells 0, 2 and 4.
        static DataGridView Grid(params object[] lines)
        {
            // Otherwise the grid keeps an extra empty row for new entries, and Rows would count it
            // alongside the real lines.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("EditProductID", "ID");
            grid.Columns.Add("ProductName", "Product");
            grid.Columns.Add("Quantity", "Quantity");
            grid.Columns.Add("Unit", "Unit");
            grid.Columns.Add("UnitPrice", "Unit price");
            for (int i = 0; i < lines.Length; i += 3)
                grid.Rows.Add(lines[i], null, lines[i + 1], null, lines[i + 2]);
            return grid;
        }

        static void Print(string title, DataTable table)
        {
            Console.WriteLine(title + ":");
            Console.WriteLine("  " + string.Join(" | ", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow row in table.Rows)
                Console.WriteLine("  " + string.Join(" | ", row.ItemArray.Select(v => v is DateTime d ? d.ToString("yyyy-MM-dd") : v.ToString())));
        }
    }
}
