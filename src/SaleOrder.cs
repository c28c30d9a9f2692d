/*
 * Reads and writes sale orders in a SQL Server Compact database reached through the configured
 * connection string "con". Each order has a header row in SaleOrder and one OrderQuantity row per
 * line, and the two are linked by the order number string. Saving or editing takes the lines from
 * a DataGridView and writes the header before the lines. When the receive date differs from the
 * fixed date the code compares against, the order is marked Received and each product's stock is
 * lowered through InventoryProducts. Each query opens and closes its own connection with no
 * transaction across steps, and the money readers chain subtotal, tax, freight, total and balance.
 */
using System;
using System.Linq;
using System.Configuration;
using System.Data.SqlServerCe;
using System.Data;
using System.Windows.Forms;

namespace ZalvoDor.App_Code
{
    class SaleOrder
    {
        /// <summary>
        /// Builds an order number from the highest SaleOrderID. The descending sort puts the
        /// largest id first, and only that row is read; it is added to 10000 and prefixed with SO.
        /// For example, a largest id of 42 gives SO10042, and an empty table leaves the id at zero
        /// and gives SO10000.
        /// </summary>
        internal static string GetLastOrderNumber()
        {
            int LastOrderID = 0;
            string connectionString;
           
            // A missing con entry makes the indexer return null, and ToString then throws before
            // any connection is made.
            connectionString = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection sqlCon = new SqlCeConnection();
            sqlCon.ConnectionString = connectionString;
            sqlCon.Open();
            SqlCeCommand sqlCmd = sqlCon.CreateCommand();
            sqlCmd.CommandText = "SELECT * from SaleOrder Order By SaleOrderID Desc";
            SqlCeDataReader idr = sqlCmd.ExecuteReader();
            if (idr.Read())
            {
                LastOrderID = Convert.ToInt32(idr["SaleOrderID"]);
            }
            else
            {
                LastOrderID = 0;
            }
            sqlCon.Close();
            return "SO" + Convert.ToString(10000 + LastOrderID);
        }

        /// <summary>
        /// Inserts the header row, then one OrderQuantity row per grid row, all under orderNo. It
        /// returns the header insert's affected row count, or 0 without touching the database when
        /// the grid has no rows. Each line is written on its own open and close of the connection,
        /// so a failure on a later row leaves the header and the earlier lines stored.
        /// </summary>
        internal static int SaveNewOrder(DataGridView dataGridView1, int salerid, string orderNo, DateTime IssueDate, DateTime ReceiveDate, DateTime ExpectRecieveDate, string billto, string shippingto, string PaymentMethod, string TaxName, decimal TaxRate, string AmountPaid, decimal Freight, int ShipperID)
        {
            int result = 0;
            if (dataGridView1.Rows.Count > 0) //If data grid is not blank
            {
                string connectionString;
                connectionString = ConfigurationManager.ConnectionStrings["con"].ToString();
                SqlCeConnection sqlCon = new SqlCeConnection();
                sqlCon.ConnectionString = connectionString;
                sqlCon.Open();
                SqlCeCommand sqlCmd = sqlCon.CreateCommand();

                // When ReceiveDate equals the fixed date the code compares against, the order is
                // stored as Open, with neither the RecieveDate column nor the @ReceiveDate
                // parameter. Any other date stores it as Received with that date.
                if (ReceiveDate == new DateTime(1977, 3, 3))
                {
                    sqlCmd.CommandText = "insert into SaleOrder (SalerID,OrderNumber,IssueDate,ExpectedRecieveDate,BillingAddress,ShippingAddress,OrderStatus,PaymentMethod,TaxName,TaxRate,AmountPaid,Freight,ShipperID) values(@SalerId,@OrderNumber,@IssueDate,@ExpectedDate,@BillingAddress,@ShippingAddress,'Open',@PaymentMethod,@TaxName,@TaxRate,@AmountPaid,@Freight,@ShipperID)";

                }
                else
                {
                    sqlCmd.CommandText = "insert into SaleOrder (SalerID,OrderNumber,IssueDate,RecieveDate,ExpectedRecieveDate,BillingAddress,ShippingAddress,OrderStatus,PaymentMethod,TaxName,TaxRate,AmountPaid,Freight,ShipperID) values(@SalerId,@OrderNumber,@IssueDate,@ReceiveDate,@ExpectedDate,@BillingAddress,@ShippingAddress,'Received',@PaymentMethod,@TaxName,@TaxRate,@AmountPaid,@Freight,@ShipperID)";
                    sqlCmd.Parameters.Add("@ReceiveDate", SqlDbType.DateTime).Value = ReceiveDate;

                }
                sqlCmd.Parameters.Add("@SalerId", SqlDbType.Int).Value = salerid;
                sqlCmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = orderNo;
                sqlCmd.Parameters.Add("@IssueDate", SqlDbType.DateTime).Value = IssueDate;
                sqlCmd.Parameters.Add("@ExpectedDate", SqlDbType.DateTime).Value = ExpectRecieveDate;
                sqlCmd.Parameters.Add("@BillingAddress", SqlDbType.NVarChar).Value = billto;
                sqlCmd.Parameters.Add("@ShippingAddress", SqlDbType.NVarChar).Value = shippingto;
                sqlCmd.Parameters.Add("@PaymentMethod", SqlDbType.NVarChar).Value = PaymentMethod;
                sqlCmd.Parameters.Add("@TaxName", SqlDbType.NVarChar).Value = TaxName;
                sqlCmd.Parameters.Add("@TaxRate", SqlDbType.Decimal).Value = TaxRate;
                // AmountPaid arrives as a string and is bound to a Money parameter, so its
                // conversion to money happens when the command runs.
                sqlCmd.Parameters.Add("@AmountPaid", SqlDbType.Money).Value = AmountPaid;
                sqlCmd.Parameters.Add("@Freight", SqlDbType.Money).Value = Freight;
                sqlCmd.Parameters.Add("@ShipperID", SqlDbType.Int).Value = ShipperID;

                // The header is inserted before any line, so no lines are written for an order
                // whose header insert threw.
                result = sqlCmd.ExecuteNonQuery();
                sqlCon.Close();
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    sqlCon.Open();
                    SqlCeCommand sqlCmd1 = sqlCon.CreateCommand();
                    sqlCmd1.CommandText = "insert into OrderQuantity (OrderNumber,ProductID,Quantity,UnitPrice,OrderType) " +
                                          "values (@OrderNumber,@ProductID,@Quantity,@UnitPrice,'Sale')";
                    // Product id, quantity and unit price are bound as text taken from the
                    // EditProductID column and the third and fifth cells. A cell with no value
                    // throws on ToString here, after the header and any earlier lines are already
                    // stored.
                    sqlCmd1.Parameters.AddWithValue("@OrderNumber", orderNo);
                    sqlCmd1.Parameters.AddWithValue("@ProductID", row.Cells["EditProductID"].Value.ToString());
                    sqlCmd1.Parameters.AddWithValue("@Quantity", row.Cells[2].Value.ToString());
                    sqlCmd1.Parameters.AddWithValue("@UnitPrice", row.Cells[4].Value.ToString());
                    sqlCmd1.ExecuteNonQuery();
                    sqlCon.Close();
                    // The stock change reads the product id from the first cell and the quantity
                    // from the third cell.
                    int productid = Convert.ToInt32(row.Cells[0].Value);
                    decimal qty = Convert.ToDecimal(row.Cells[2].Value);
                    // Only a Received order lowers stock. For example, a stock of 30 and a
                    // quantity of 5 leave 25.
                    if (ReceiveDate != new DateTime(1977, 3, 3))
                    {
                        decimal stock = Convert.ToDecimal(InventoryProducts.GetStock(productid));
                        decimal newStock = stock - qty;
                        InventoryProducts.UpdateStock(productid,newStock);
                    }
                    

                }

            }
            return result;

        }
       
        /// <summary>
        /// Lists one row per order with the saler's name and computed money columns. Total is the
        /// sum of UnitPrice times Quantity over the order's lines, Total_Tax is TaxRate percent of
        /// Total, Total_Sum adds Freight and tax, and Balance subtracts AmountPaid from that sum.
        /// For example, lines totalling 200 with TaxRate 5, Freight 10 and AmountPaid 100 give 10,
        /// 220 and 120. Both joins are inner, so an order with no lines or no matching contact is
        /// left out.
        /// </summary>
        internal static DataTable GetAllData()
        {
            string connectionString;
            connectionString = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection sqlCon = new SqlCeConnection();
            sqlCon.ConnectionString = connectionString;
            sqlCon.Open();
            SqlCeCommand sqlCmd = sqlCon.CreateCommand();
            sqlCmd.CommandText = "SELECT v.Name, p.OrderNumber, p.IssueDate, p.RecieveDate, p.OrderStatus,p.Freight,o.Total,p.TaxRate*o.Total/100 Total_Tax,o.Total+p.Freight+p.TaxRate*o.Total/100 Total_Sum,o.Total+Freight+p.TaxRate/100*o.Total-p.AmountPaid Balance  FROM SaleOrder AS p INNER JOIN Contacts AS v ON p.SalerID = v.ContactID INNER JOIN (SELECT OrderNumber, SUM(UnitPrice * Quantity) AS Total FROM OrderQuantity GROUP BY OrderNumber) AS o ON o.OrderNumber = p.OrderNumber";
            SqlCeDataReader idr = sqlCmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(idr);
            sqlCon.Close();
            return dt;

        }
        /// <summary>
        /// Rewrites an existing order named by EditOrderNumber, in this order: header fields, all
        /// of its lines, then stock. It returns the header update's affected row count. An order
        /// number with no header row gives 0, while the line delete and the inserts still run.
        /// ShipperID and OrderNumber are not among the columns changed.
        /// </summary>
        internal static int UpdataData(DataGridView dataGridView1, int salerid, string EditOrderNumber, DateTime IssueDate, DateTime ReceiveDate, DateTime ExpectRecieveDate, string billto, string shippingto, string PaymentMethod, string TaxName, decimal TaxRate, string AmountPaid, decimal Freight)
        {
            // Every grid row is read before anything is written, so an empty or unreadable cell
            // throws while the order still has its stored lines.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                Convert.ToInt32(row.Cells["EditProductID"].Value.ToString());
                Convert.ToDecimal(row.Cells[2].Value.ToString());
                Convert.ToDecimal(row.Cells[4].Value.ToString());
            }
            // An order already received has taken its stored lines off stock. They are given
            // back first, so that delivering it now takes off only the grid's quantities.
            if (ReceiveDate != new DateTime(1977, 3, 3) && GetOrderByOrderNumber(EditOrderNumber).Select("OrderStatus = 'Received'").Length > 0)
            {
                foreach (DataRow line in GetOrderQuantityByOrderNumber(EditOrderNumber).Rows)
                {
                    int productid = Convert.ToInt32(line["ProductID"]);
                    // The stored quantity is added back to current stock. For example, a stock of
                    // 42 with a stored line of 8 gives 50 before the grid's lines are taken off.
                    InventoryProducts.UpdateStock(productid, Convert.ToDecimal(InventoryProducts.GetStock(productid)) + Convert.ToDecimal(line["Quantity"]));
                }
            }
            string connectionString;
            connectionString = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection sqlCon = new SqlCeConnection();
            sqlCon.ConnectionString = connectionString;
            sqlCon.Open();
            SqlCeCommand sqlCmd = sqlCon.CreateCommand();
            // With the fixed date the code compares against, the update leaves OrderStatus and
            // RecieveDate as stored. An order already Received therefore stays Received with its
            // earlier date, and both the stock give-back above and the stock change below are
            // skipped.
            if (ReceiveDate == new DateTime(1977, 3, 3))
            {
                sqlCmd.CommandText = "UPDATE  SaleOrder SET SalerID = @SalerId, IssueDate = @IssueDate, ExpectedRecieveDate = @ExpectedDate, BillingAddress = @BillingAddress, ShippingAddress = @ShippingAddress, PaymentMethod = @PaymentMethod, TaxName = @TaxName, TaxRate = @TaxRate, AmountPaid = @AmountPaid, Freight=@Freight where OrderNumber=@OrderNumber";
                sqlCmd.Parameters.Add("@SalerId", SqlDbType.Int).Value = salerid;
                sqlCmd.Parameters.Add("@IssueDate", SqlDbType.DateTime).Value = IssueDate;
                sqlCmd.Parameters.Add("@ExpectedDate", SqlDbType.DateTime).Value = ExpectRecieveDate;
                sqlCmd.Parameters.Add("@BillingAddress", SqlDbType.NVarChar).Value = billto;
                sqlCmd.Parameters.Add("@ShippingAddress", SqlDbType.NVarChar).Value = shippingto;
                sqlCmd.Parameters.Add("@PaymentMethod", SqlDbType.NVarChar).Value = PaymentMethod;
                sqlCmd.Parameters.Add("@TaxName", SqlDbType.NVarChar).Value = TaxName;
                sqlCmd.Parameters.Add("@TaxRate", SqlDbType.Decimal).Value = TaxRate;
                sqlCmd.Parameters.Add("@AmountPaid", SqlDbType.Money).Value = AmountPaid;
                sqlCmd.Parameters.Add("@Freight", SqlDbType.Money).Value = Freight;               
                sqlCmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = EditOrderNumber;
               
            }
            else
            {
                // Any other date sets RecieveDate and marks the order Received, whether it was
                // Open or Received before.
                sqlCmd.CommandText = "UPDATE  SaleOrder SET SalerID = @SalerId, IssueDate = @IssueDate,RecieveDate=@ReceiveDate, ExpectedRecieveDate = @ExpectedDate, BillingAddress = @BillingAddress, ShippingAddress = @ShippingAddress, PaymentMethod = @PaymentMethod, TaxName = @TaxName, TaxRate = @TaxRate, AmountPaid = @AmountPaid, Freight=@Freight,OrderStatus='Received' where OrderNumber=@OrderNumber";
                sqlCmd.Parameters.Add("@SalerId", SqlDbType.Int).Value = salerid;
                sqlCmd.Parameters.Add("@IssueDate", SqlDbType.DateTime).Value = IssueDate;
                sqlCmd.Parameters.Add("@ReceiveDate", SqlDbType.DateTime).Value = ReceiveDate;
                sqlCmd.Parameters.Add("@ExpectedDate", SqlDbType.DateTime).Value = ExpectRecieveDate;
                sqlCmd.Parameters.Add("@BillingAddress", SqlDbType.NVarChar).Value = billto;
                sqlCmd.Parameters.Add("@ShippingAddress", SqlDbType.NVarChar).Value = shippingto;
                sqlCmd.Parameters.Add("@PaymentMethod", SqlDbType.NVarChar).Value = PaymentMethod;
                sqlCmd.Parameters.Add("@TaxName", SqlDbType.NVarChar).Value = TaxName;
                sqlCmd.Parameters.Add("@TaxRate", SqlDbType.Decimal).Value = TaxRate;
                sqlCmd.Parameters.Add("@AmountPaid", SqlDbType.Money).Value = AmountPaid;
                sqlCmd.Parameters.Add("@Freight", SqlDbType.Money).Value = Freight;
                sqlCmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = EditOrderNumber;
               
               

            }
            // The header is updated on its own before the line delete runs. No transaction joins
            // the steps, so a failure after this point leaves the header already changed.
            int result = sqlCmd.ExecuteNonQuery();
             sqlCon.Close();
            sqlCon.Open();
            SqlCeCommand sqlCmd1 = sqlCon.CreateCommand();
            // The order's lines are replaced rather than merged. Every stored line is deleted
            // first, and each grid row is then inserted again. The grid must therefore hold the
            // complete line set, or the missing lines are lost. Its rows were read at the start,
            // so they do not fail after this delete.
            sqlCmd1.CommandText = "delete from OrderQuantity where OrderNumber=@OrderNumber";
            sqlCmd1.Parameters.AddWithValue("@OrderNumber", EditOrderNumber);
            sqlCmd1.ExecuteNonQuery();
            sqlCon.Close();
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                sqlCon.Open();
                SqlCeCommand sqlCmd2 = sqlCon.CreateCommand();
                sqlCmd2.CommandText = "insert into OrderQuantity (OrderNumber,ProductID,Quantity,UnitPrice,OrderType) " +
                                      "values (@OrderNumber,@ProductID,@Quantity,@UnitPrice,'Sale')";
                sqlCmd2.Parameters.AddWithValue("@OrderNumber", EditOrderNumber);
                sqlCmd2.Parameters.AddWithValue("@ProductID", row.Cells["EditProductID"].Value.ToString());
                sqlCmd2.Parameters.AddWithValue("@Quantity", row.Cells[2].Value.ToString());
                sqlCmd2.Parameters.AddWithValue("@UnitPrice", row.Cells[4].Value.ToString());
                sqlCmd2.ExecuteNonQuery();
                sqlCon.Close();
                // Here the product id for the stock change is read from the EditProductID column,
                // the same cell that was stored as the line's ProductID.
                int productid = Convert.ToInt32(row.Cells["EditProductID"].Value);
                decimal qty = Convert.ToDecimal(row.Cells[2].Value);
                // Stock is lowered only when a real receive date was given. The new stock is the
                // current stock minus the line quantity. For example, a stock of 50 and a quantity
                // of 8 gives 42, the order's earlier lines having been given back above. Nothing
                // here stops the result from going below zero.
                if (ReceiveDate != new DateTime(1977, 3, 3))
                {
                    decimal stock = Convert.ToDecimal(InventoryProducts.GetStock(productid));
                    decimal newStock = stock - qty;
                    InventoryProducts.UpdateStock(productid, newStock);
                }

            }
            return result;

        }

        /// <summary>
        /// Returns every SaleOrder column for the matching order, or an empty table when none
        /// matches. UpdataData reads OrderStatus from it.
        /// </summary>
        internal static DataTable GetOrderByOrderNumber(string EditOrderNumber )
        {
            SqlCeConnection con = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            con.Open();
            SqlCeCommand cmd = new SqlCeCommand("SELECT * from SaleOrder where OrderNumber=@OrderNumber", con);
            cmd.Parameters.AddWithValue("@OrderNumber", EditOrderNumber);
            SqlCeDataReader idr = cmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(idr);

            con.Close();
            return dt;
        }
        /// <summary>
        /// Returns all columns of the order's stored lines, and an empty table when it has none.
        /// UpdataData reads ProductID and Quantity from it to give stock back.
        /// </summary>
        internal static DataTable GetOrderQuantityByOrderNumber(string EditOrderNumber)
        {
            SqlCeConnection con = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            con.Open();
            SqlCeCommand cmd = new SqlCeCommand("SELECT * from OrderQuantity where OrderNumber=@OrderNumber", con);
            cmd.Parameters.AddWithValue("@OrderNumber", EditOrderNumber);
            SqlCeDataReader idr = cmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(idr);
            con.Close();
            return dt;
        }
        /// <summary>
        /// Looks the number up in OrderQuantity rather than in SaleOrder. It is therefore true only
        /// once at least one line with that order number is stored, and a header without lines
        /// gives false.
        /// </summary>
        internal static bool IsOrderNumberExist(string OrderNumber)
        {
            bool IsExist = false;
            SqlCeConnection con = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            con.Open();
            SqlCeCommand cmd = new SqlCeCommand("SELECT OrderNumber from OrderQuantity where OrderNumber=@OrderNumber", con);
            cmd.Parameters.AddWithValue("@OrderNumber", OrderNumber);
            SqlCeDataReader idr = cmd.ExecuteReader();
            if (idr.Read())
            {
                IsExist = true;

            }
            else
            {
                IsExist = false;
            }
            con.Close();
            return IsExist;

        }
        /// <summary>
        /// Returns product name, quantity and unit price for each line, for printing. The inner
        /// join drops any line whose ProductID has no InventoryProducts row.
        /// </summary>
        internal static DataTable GetOrderQuantityForPrintingByOrderNumber(string EditOrderNumber)
        {
            SqlCeConnection con = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            con.Open();
            SqlCeCommand cmd = new SqlCeCommand("SELECT InventoryProducts.ProductName, OrderQuantity.Quantity, OrderQuantity.UnitPrice FROM InventoryProducts INNER JOIN OrderQuantity ON InventoryProducts.ProductID = OrderQuantity.ProductID WHERE        (OrderQuantity.OrderNumber = @OrderNumber)", con);
            cmd.Parameters.AddWithValue("@OrderNumber", EditOrderNumber);
            SqlCeDataReader idr = cmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(idr);
            con.Close();
            return dt;
        }
        /// <summary>
        /// Computes the tax amount as subtotal times TaxRate divided by 100; for example, a
        /// subtotal of 200 at rate 5 gives 10. The result of Read is not checked, so the order must
        /// exist. The rate is read and its connection closed before GetSubTotalByOrderNumber opens
        /// its own connection.
        /// </summary>
        internal static decimal GetTaxByOrderNumber(string OrderNumber)
        {
            SqlCeConnection con = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            con.Open();
            SqlCeCommand cmd = new SqlCeCommand("SELECT TaxRate from SaleOrder WHERE OrderNumber = @OrderNumber", con);
            cmd.Parameters.AddWithValue("@OrderNumber", OrderNumber);
            SqlCeDataReader idr = cmd.ExecuteReader();
            idr.Read();
            decimal taxrate = Convert.ToDecimal(idr[0]);
            con.Close();
            decimal subtotal=GetSubTotalByOrderNumber(OrderNumber);
            decimal taxamount = subtotal * taxrate / 100;
            return taxamount;

        }
        /// <summary>
        /// Reads the order's stored Freight. The order must exist because the result of Read is not
        /// checked, and a NULL Freight throws when passed to Convert.ToDecimal.
        /// </summary>
        internal static decimal GetFreightByOrderNumber(string OrderNumber)
        {
            SqlCeConnection con = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            con.Open();
            SqlCeCommand cmd = new SqlCeCommand("SELECT Freight from SaleOrder WHERE OrderNumber = @OrderNumber", con);
            cmd.Parameters.AddWithValue("@OrderNumber", OrderNumber);
            SqlCeDataReader idr = cmd.ExecuteReader();
            idr.Read();
            decimal freight = Convert.ToDecimal(idr[0]);
            con.Close();
            return freight;

        }
        /// <summary>
        /// Adds subtotal, tax and freight, each read by its own query. The subtotal is read twice,
        /// once here and once inside GetTaxByOrderNumber. For example, a subtotal of 200, tax of 10
        /// and freight of 15 give 225.
        /// </summary>
        internal static decimal GetTotalByOrderNumber(string OrderNumber)
        {
            decimal subtotal=GetSubTotalByOrderNumber(OrderNumber);
            decimal taxamount=GetTaxByOrderNumber(OrderNumber);
            decimal freight = GetFreightByOrderNumber(OrderNumber);
            return subtotal + taxamount + freight;

        }
        /// <summary>
        /// Reads AmountPaid for the order. The order must exist, since the result of Read is not
        /// checked.
        /// </summary>
        internal static decimal GetPaidAmountByOrderNumber(string OrderNumber)
        {
            SqlCeConnection con = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            con.Open();
            SqlCeCommand cmd = new SqlCeCommand("SELECT AmountPaid from SaleOrder WHERE OrderNumber = @OrderNumber", con);
            cmd.Parameters.AddWithValue("@OrderNumber", OrderNumber);
            SqlCeDataReader idr = cmd.ExecuteReader();
            idr.Read();
            decimal amountpaid = Convert.ToDecimal(idr[0]);
            con.Close();
            return amountpaid;

        }
        /// <summary>
        /// The balance is the total minus the amount paid; a total of 225 with 100 paid gives 125.
        /// A payment above the total gives a negative balance.
        /// </summary>
        internal static decimal GetBalanceByOrderNumber(string OrderNumber)
        {
            decimal total = GetTotalByOrderNumber(OrderNumber);
            decimal paid = GetPaidAmountByOrderNumber(OrderNumber);
            return total - paid;
        }

        /// <summary>
        /// Sums Quantity times UnitPrice over the order's lines. For example, lines of 3 at 10 and
        /// 2 at 5 give 40.
        /// </summary>
        internal static decimal GetSubTotalByOrderNumber(string OrderNumber)
        {
            SqlCeConnection con = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);
            con.Open();
            // SUM returns NULL when the order has no lines, which gives a subtotal of zero.
            SqlCeCommand cmd = new SqlCeCommand("SELECT SUM(Quantity * UnitPrice) AS Expr1 FROM OrderQuantity WHERE(OrderNumber = @OrderNumber)", con);
            cmd.Parameters.AddWithValue("@OrderNumber", OrderNumber);
            SqlCeDataReader idr = cmd.ExecuteReader();
            idr.Read();
            decimal total = idr[0] == DBNull.Value ? 0 : Convert.ToDecimal(idr[0]);
            con.Close();
            return total;
        }
    }
}
