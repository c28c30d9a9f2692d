using System;
using System.Linq;
using System.Configuration;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace ZalvoDor.App_Code
{
    /// <summary>
    /// Static data access for purchase orders and their OrderQuantity lines. Every method opens its
    /// own SQL Server Compact connection from the "con" connection string and closes it before
    /// returning.
    /// </summary>
    class PurchaseOrder
    {
        #region GET LAST ORDER NUMBER
        /// <summary>
        /// Builds the number from the highest PurchaseOrderID, offset by 10000. A highest ID of 25
        /// gives "PO10025", and an empty table gives "PO10000".
        /// </summary>
        internal static String GetLastOrderNumber()
        {
            int LastOrderID = 0;

            // get value of connection string from config
            String ConnectionString = ConfigurationManager.ConnectionStrings["con"].ToString();

            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection();

            // set connection string with connection object
            conn.ConnectionString = ConnectionString;

            //open the connection
            conn.Open();

            // get an instance of command object from connection
            SqlCeCommand cmd = conn.CreateCommand();

            //write select SQL statement to select all from PurchaseOrder table, newest first
            cmd.CommandText = "SELECT * from PurchaseOrder Order By PurchaseOrderID Desc";

            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // read first row
            if (sdr.Read())
            {
                // Rows come newest first, so the first row holds the highest PurchaseOrderID.
                LastOrderID = Convert.ToInt32(sdr["PurchaseOrderID"]);
            }
            else
            {
                LastOrderID = 0;
            }

            // close the connection
            conn.Close();
            // return output
            return "PO" + Convert.ToString(10000 + LastOrderID);
        }
        #endregion

        #region Save Order
        /// <summary>
        /// Inserts the order header first, then one OrderQuantity row per grid row. Each insert
        /// opens and closes its own connection with no transaction, so an exception part-way leaves
        /// the header and earlier lines stored.
        /// </summary>
        internal static int SaveNewOrder(DataGridView dataGridView1, int vendorid, string orderNo, DateTime IssueDate, DateTime ReceiveDate, DateTime ExpectRecieveDate, string billto, string shippingto, string PaymentMethod, String TaxName, decimal TaxRate, string AmountPaid)
        {
            int output = 0;
            // With an empty grid nothing is written and 0 is returned.
            if (dataGridView1.Rows.Count > 0)
            {
                // get value of connection string from config
                String ConnectionString = ConfigurationManager.ConnectionStrings["con"].ToString();
                // create connection with SQL Server Database
                SqlCeConnection conn = new SqlCeConnection();

                // set connection string with connection object
                conn.ConnectionString = ConnectionString;

                //open the connection
                conn.Open();

                // get an instance of command object from connection
                SqlCeCommand cmd = conn.CreateCommand();

                // A ReceiveDate equal to this fixed sentinel date means the goods have not
                // arrived. The order is then stored as 'Open' with RecieveDate left unset, and
                // stock is not touched. Any other date stores it as 'Received' and adds every
                // line's quantity to stock.
                if (ReceiveDate == new DateTime(1977, 03, 03))
                {
                    cmd.CommandText = "insert into PurchaseOrder (VendorID,OrderNumber,IssueDate,ExpectedRecieveDate,BillingAddress,ShippingAddress,OrderStatus,PaymentMethod,TaxName,TaxRate,AmountPaid) values(@VendorId,@OrderNumber,@IssueDate,@ExpectedDate,@BillingAddress,@ShippingAddress,'Open',@PaymentMethod,@TaxName,@TaxRate,@AmountPaid)";
                }
                else
                {
                    cmd.CommandText = "insert into PurchaseOrder (VendorID,OrderNumber,IssueDate,RecieveDate,ExpectedRecieveDate,BillingAddress,ShippingAddress,OrderStatus,PaymentMethod,TaxName,TaxRate,AmountPaid) values(@VendorId,@OrderNumber,@IssueDate,@ReceiveDate,@ExpectedDate,@BillingAddress,@ShippingAddress,'Received',@PaymentMethod,@TaxName,@TaxRate,@AmountPaid)";
                    // @ReceiveDate is added only in this branch, because only this INSERT names
                    // the RecieveDate column.
                    cmd.Parameters.Add("@ReceiveDate", SqlDbType.DateTime).Value = ReceiveDate;
                }

                cmd.Parameters.Add("@VendorId", SqlDbType.Int).Value = vendorid;
                // A null order number is stored as an empty string, matching how every lookup in
                // this class binds a null order number.
                cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = orderNo ?? String.Empty;
                cmd.Parameters.Add("@IssueDate", SqlDbType.DateTime).Value = IssueDate;
                cmd.Parameters.Add("@ExpectedDate", SqlDbType.DateTime).Value = ExpectRecieveDate;
                cmd.Parameters.Add("@BillingAddress", SqlDbType.NVarChar).Value = billto ?? String.Empty;
                cmd.Parameters.Add("@ShippingAddress", SqlDbType.NVarChar).Value = shippingto ?? String.Empty;
                cmd.Parameters.Add("@PaymentMethod", SqlDbType.NVarChar).Value = PaymentMethod ?? String.Empty;
                cmd.Parameters.Add("@TaxName", SqlDbType.NVarChar).Value = TaxName ?? String.Empty;
                cmd.Parameters.Add("@TaxRate", SqlDbType.Decimal).Value = TaxRate;
                cmd.Parameters.Add("@AmountPaid", SqlDbType.Money).Value = AmountPaid;

                // Holds the header insert's row count, which is what the method returns. The line
                // inserts' counts are not added to it.
                output = cmd.ExecuteNonQuery();
                //close connection
                conn.Close();


                // Grid columns are read by position: 0 is the product id used for stock, 2 the
                // quantity and 4 the unit price. The inserted ProductID comes from the
                // "EditProductID" column instead.
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    //open the connection
                    conn.Open();

                    // get an instance of command object from connection
                    cmd = conn.CreateCommand();

                    // Convert.ToInt32 throws if the cell value cannot be read as an integer.
                    // Nothing has been inserted for this row at that point, but the header and
                    // earlier rows are already stored.
                    int ProductId = Convert.ToInt32(row.Cells[0].Value);
                    int Quantity = Convert.ToInt32(row.Cells[2].Value);
                    cmd.CommandText = "insert into OrderQuantity (OrderNumber,ProductID,Quantity,UnitPrice,OrderType) values (@OrderNumber,@ProductID,@Quantity,@UnitPrice,'Purchase')";
                    cmd.Parameters.AddWithValue("@OrderNumber", orderNo ?? String.Empty);
                    cmd.Parameters.AddWithValue("@ProductID", row.Cells["EditProductID"].Value.ToString());
                    cmd.Parameters.AddWithValue("@Quantity", row.Cells[2].Value.ToString());
                    cmd.Parameters.AddWithValue("@UnitPrice", row.Cells[4].Value.ToString());
                    cmd.ExecuteNonQuery();
                    //close connection
                    conn.Close();

                    // update stock in product table
                    if (ReceiveDate != new DateTime(1977, 03, 03))
                    {
                        // Stock changes one row at a time, so a product listed on two rows has
                        // both quantities added. With a current stock of 10 and a quantity of 5,
                        // stock becomes 15.
                        Decimal CurrentStock = Convert.ToDecimal(InventoryProducts.GetStock(ProductId));

                        Decimal NewStock = CurrentStock + Quantity;

                        InventoryProducts.UpdateStock(ProductId, NewStock);
                    }
                }
            }
            // Without a header insert this stays 0, which callers can take to mean nothing was
            // saved.
            return output;
        }
        #endregion

        #region Get Order Data
        /// <summary>
        /// The inner joins leave out any order with no lines and any order whose VendorID has no
        /// matching Contacts row. With line total 200, TaxRate 5 and AmountPaid 50, the row shows
        /// Total_Tax 10, Total_Sum 210 and Balance 160.
        /// </summary>
        internal static DataTable GetAllData()
        {
            // get value of connection string from config
            String ConnectionString = ConfigurationManager.ConnectionStrings["con"].ToString();
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection();

            // set connection string with connection object
            conn.ConnectionString = ConnectionString;

            //open the connection
            conn.Open();

            // get an instance of command object from connection
            SqlCeCommand cmd = conn.CreateCommand();

            //write select SQL statement to list orders with vendor name, totals, tax and balance
            cmd.CommandText = "SELECT v.Name, p.OrderNumber, p.IssueDate, p.RecieveDate, p.OrderStatus,o.Total,p.TaxRate*o.Total/100 Total_Tax,o.Total+p.TaxRate*o.Total/100 Total_Sum,o.Total+p.TaxRate/100*o.Total-p.AmountPaid Balance  FROM PurchaseOrder AS p INNER JOIN Contacts AS v ON p.VendorID = v.ContactID INNER JOIN (SELECT OrderNumber, SUM(UnitPrice * Quantity) AS Total FROM OrderQuantity GROUP BY OrderNumber) AS o ON o.OrderNumber = p.OrderNumber";


            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // add myReader to Datatable
            DataTable output = new DataTable();
            output.Load(sdr);

            // close the connection
            conn.Close();

            // return output
            return output;
        }
        #endregion

        #region Update Order Information
        /// <summary>
        /// Rewrites the header of the order matched by EditOrderNumber, then replaces all its lines
        /// with the grid rows. Returns the header update's row count, which is 0 when no order
        /// matches. The lines are still deleted and inserted in that case.
        /// </summary>
        internal static int UpdataData(DataGridView dataGridView1, int vendorid, string EditOrderNumber, DateTime IssueDate, DateTime ReceiveDate, DateTime ExpectRecieveDate, string billto, string shippingto, string PaymentMethod, String TaxName, decimal TaxRate, string AmountPaid)
        {
            // read every grid row before anything is written, so an empty or unreadable cell
            // throws while the order still has its stored lines
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                Convert.ToInt32(row.Cells["EditProductID"].Value.ToString());
                Convert.ToDecimal(row.Cells[2].Value.ToString());
                Convert.ToDecimal(row.Cells[4].Value.ToString());
            }

            // an order already received has added its stored lines to stock: take them off
            // again, so that receiving it now adds only the grid's quantities
            if (ReceiveDate != new DateTime(1977, 03, 03) && GetOrderByOrderNumber(EditOrderNumber).Select("OrderStatus = 'Received'").Length > 0)
            {
                foreach (DataRow line in GetOrderQuantityByOrderNumber(EditOrderNumber).Rows)
                {
                    int productId = Convert.ToInt32(line["ProductID"]);
                    InventoryProducts.UpdateStock(productId, Convert.ToDecimal(InventoryProducts.GetStock(productId)) - Convert.ToDecimal(line["Quantity"]));
                }
            }

            // get value of connection string from config
            String ConnectionString = ConfigurationManager.ConnectionStrings["con"].ToString();
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection();

            // set connection string with connection object
            conn.ConnectionString = ConnectionString;

            //open the connection
            conn.Open();

            // get an instance of command object from connection
            SqlCeCommand cmd = conn.CreateCommand();

            //create UPDATE SQL Command to update record

            // Uses the same sentinel date as SaveNewOrder. The not-received branch leaves
            // OrderStatus and RecieveDate as they are. Only the received branch sets OrderStatus
            // to 'Received'.
            if (ReceiveDate == new DateTime(1977, 03, 03))
            {
                cmd.CommandText = "UPDATE  PurchaseOrder SET VendorID = @VendorId, IssueDate = @IssueDate, ExpectedRecieveDate = @ExpectedDate, BillingAddress = @BillingAddress, ShippingAddress = @ShippingAddress, PaymentMethod = @PaymentMethod, TaxName = @TaxName, TaxRate = @TaxRate, AmountPaid = @AmountPaid where OrderNumber=@OrderNumber";

                //add paramter to SQl Command to Substitude VendorID column
                cmd.Parameters.Add("@VendorId", SqlDbType.Int).Value = vendorid;

                //add paramter to SQl Command to Substitude IssueDate column
                cmd.Parameters.Add("@IssueDate", SqlDbType.DateTime).Value = IssueDate;

                //add paramter to SQl Command to Substitude ExpectedRecieveDate column
                cmd.Parameters.Add("@ExpectedDate", SqlDbType.DateTime).Value = ExpectRecieveDate;


                //add paramter to SQl Command to Substitude BillingAddress column
                cmd.Parameters.Add("@BillingAddress", SqlDbType.NVarChar).Value = billto;

                //add paramter to SQl Command to Substitude ShippingAddress column
                cmd.Parameters.Add("@ShippingAddress", SqlDbType.NVarChar).Value = shippingto;

                //add paramter to SQl Command to Substitude PaymentMethod column
                cmd.Parameters.Add("@PaymentMethod", SqlDbType.NVarChar).Value = PaymentMethod;

                //add paramter to SQl Command to Substitude TaxName colume
                cmd.Parameters.Add("@TaxName", SqlDbType.NVarChar).Value = TaxName;

                // add paramter to SQl Command to Substitude TaxRate column
                cmd.Parameters.Add("@TaxRate", SqlDbType.Decimal).Value = TaxRate;

                // add paramter to SQl Command to Substitude AmountPaid column
                cmd.Parameters.Add("@AmountPaid", SqlDbType.Money).Value = AmountPaid;

                // add paramter to SQl Command to select the order
                cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = EditOrderNumber ?? String.Empty;
            }
            else
            {
                cmd.CommandText = "UPDATE  PurchaseOrder SET VendorID = @VendorId, IssueDate = @IssueDate,RecieveDate=@ReceiveDate, ExpectedRecieveDate = @ExpectedDate, BillingAddress = @BillingAddress, ShippingAddress = @ShippingAddress, PaymentMethod = @PaymentMethod, TaxName = @TaxName, TaxRate = @TaxRate, AmountPaid = @AmountPaid,OrderStatus='Received' where OrderNumber=@OrderNumber";

                //add paramter to SQl Command to Substitude VendorID column
                cmd.Parameters.Add("@VendorId", SqlDbType.Int).Value = vendorid;

                //add paramter to SQl Command to Substitude IssueDate column
                cmd.Parameters.Add("@IssueDate", SqlDbType.DateTime).Value = IssueDate;

                //add paramter to SQl Command to Substitude reciveDate column
                cmd.Parameters.Add("@ReceiveDate", SqlDbType.DateTime).Value = ReceiveDate;

                //add paramter to SQl Command to Substitude ExpectedRecieveDate column
                cmd.Parameters.Add("@ExpectedDate", SqlDbType.DateTime).Value = ExpectRecieveDate;


                //add paramter to SQl Command to Substitude BillingAddress column
                cmd.Parameters.Add("@BillingAddress", SqlDbType.NVarChar).Value = billto;

                //add paramter to SQl Command to Substitude ShippingAddress column
                cmd.Parameters.Add("@ShippingAddress", SqlDbType.NVarChar).Value = shippingto;

                //add paramter to SQl Command to Substitude PaymentMethod column
                cmd.Parameters.Add("@PaymentMethod", SqlDbType.NVarChar).Value = PaymentMethod;

                //add paramter to SQl Command to Substitude TaxName colume
                cmd.Parameters.Add("@TaxName", SqlDbType.NVarChar).Value = TaxName;

                // add paramter to SQl Command to Substitude TaxRate column
                cmd.Parameters.Add("@TaxRate", SqlDbType.Decimal).Value = TaxRate;

                // add paramter to SQl Command to Substitude AmountPaid column
                cmd.Parameters.Add("@AmountPaid", SqlDbType.Money).Value = AmountPaid;

                // add paramter to SQl Command to select the order
                cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = EditOrderNumber ?? String.Empty;
            }

            //execute NonQuery for update command
            int output = cmd.ExecuteNonQuery();

            //close connection
            conn.Close();


            // Remove Existing Order Quantities
            conn.Open();
            // Deleting the order's existing lines before re-inserting the grid rows keeps the
            // lines from being duplicated. Each step runs on its own connection with no
            // transaction; the grid rows were read at the start, so they no longer fail after
            // this delete.
            SqlCeCommand cmdDel = conn.CreateCommand();
            cmdDel.CommandText = "delete from OrderQuantity where OrderNumber=@OrderNumber";
            cmdDel.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = EditOrderNumber ?? String.Empty;
            cmdDel.ExecuteNonQuery();
            conn.Close();

            // now again enter new quantity
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                //open the connection
                conn.Open();

                // get an instance of command object from connection
                SqlCeCommand cmd2 = conn.CreateCommand();
                // The line rows are bound with AddWithValue as strings, the same way SaveNewOrder
                // inserts them.
                cmd2.CommandText = "insert into OrderQuantity (OrderNumber,ProductID,Quantity,UnitPrice,OrderType) values (@OrderNumber,@ProductID,@Quantity,@UnitPrice,'Purchase')";
                cmd2.Parameters.AddWithValue("@OrderNumber", EditOrderNumber ?? String.Empty);
                cmd2.Parameters.AddWithValue("@ProductID", row.Cells["EditProductID"].Value.ToString());
                cmd2.Parameters.AddWithValue("@Quantity", row.Cells[2].Value.ToString());
                cmd2.Parameters.AddWithValue("@UnitPrice", row.Cells[4].Value.ToString());
                cmd2.ExecuteNonQuery();
                //close connection
                conn.Close();

                // update stock
                int productId = Convert.ToInt32(row.Cells["EditProductID"].Value);
                // The quantity is read as decimal here, while SaveNewOrder reads it as int.
                decimal Quantity = Convert.ToDecimal(row.Cells[2].Value);
                // update inventory only when received
                if (ReceiveDate != new DateTime(1977, 03, 03))
                {
                    // get current stock
                    Decimal CurrentStock = Convert.ToDecimal(InventoryProducts.GetStock(productId));

                    // Adds the row's full quantity to the stored stock, from which the order's
                    // earlier lines were taken off above; for example, a stock of 10 and a row
                    // quantity of 5 gives 15.
                    Decimal NewStock = CurrentStock + Quantity;

                    InventoryProducts.UpdateStock(productId, NewStock);
                }
            }

            //return output
            return output;
        }

        #endregion

        #region Get Order by Order Number
        /// <summary>
        /// Returns all PurchaseOrder columns for the order. The table is empty when the number is
        /// unknown.
        /// </summary>
        internal static DataTable GetOrderByOrderNumber(string EditOrderNumber)
        {
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);

            // open connection
            conn.Open();

            // create command object with select SQL Command and connection object
            SqlCeCommand cmd = new SqlCeCommand("SELECT * from PurchaseOrder where OrderNumber=@OrderNumber", conn);
            cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = EditOrderNumber ?? String.Empty;

            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // add myReader to Datatable
            DataTable output = new DataTable();
            output.Load(sdr);

            // close the connection
            conn.Close();

            // retrive output
            return output;
        }
        #endregion

        #region Get Order data by order number
        /// <summary>
        /// Returns the stored line rows for the order. The table is empty when the order has no
        /// lines.
        /// </summary>
        internal static DataTable GetOrderQuantityByOrderNumber(string EditOrderNumber)
        {
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);

            // open connection
            conn.Open();

            // create command object with select SQL Command and connection object
            SqlCeCommand cmd = new SqlCeCommand("SELECT * from OrderQuantity where OrderNumber=@OrderNumber", conn);
            cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = EditOrderNumber ?? String.Empty;

            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // add myReader to Datatable
            DataTable output = new DataTable();
            output.Load(sdr);

            // close the connection
            conn.Close();

            // retrive output
            return output;
        }
        #endregion

        #region Get Order Quantity For Printing by Order Number
        /// <summary>
        /// The inner join drops any line whose ProductID is not in InventoryProducts, so printed
        /// lines can be fewer than stored lines.
        /// </summary>
        internal static DataTable GetOrderQuantityForPrintingByOrderNumber(string EditOrderNumber)
        {
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);

            // open connection
            conn.Open();

            // create command object with select SQL Command and connection object
            SqlCeCommand cmd = new SqlCeCommand("SELECT InventoryProducts.ProductName, OrderQuantity.Quantity, OrderQuantity.UnitPrice FROM InventoryProducts INNER JOIN OrderQuantity ON InventoryProducts.ProductID = OrderQuantity.ProductID WHERE        (OrderQuantity.OrderNumber = @OrderNumber)", conn);
            cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = EditOrderNumber ?? String.Empty;

            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // add myReader to Datatable
            DataTable output = new DataTable();
            output.Load(sdr);

            // close the connection
            conn.Close();

            // retrive output
            return output;
        }
        #endregion

        #region IS ORDER NUMBER EXIST

        // function to find the order number already exist or not
        internal static Boolean IsOrderNumberExist(string OrderNumber)
        {
            // Reports true only when at least one OrderQuantity row carries this number. An order
            // header with no lines reports false.
            Boolean result = false;
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);

            // open connection
            conn.Open();

            // create command object with select SQL Command and connection object
            SqlCeCommand cmd = new SqlCeCommand("SELECT OrderNumber from OrderQuantity where OrderNumber=@OrderNumber", conn);
            cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = OrderNumber ?? String.Empty;

            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // check whether any row was found
            if (sdr.Read())
            {
                // One row is enough, so the reader is not advanced further.
                result = true;
            }
            else
            {
                result = false;
            }

            // close the connection
            conn.Close();

            //return result
            return result;
        }

        #endregion

        #region Calculate Tax, Total, Paid, Balance
        // get tax of order number
        internal static decimal GetTaxByOrderNumber(string OrderNumber)
        {
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);

            // open connection
            conn.Open();

            // create command object with select SQL Command and connection object
            SqlCeCommand cmd = new SqlCeCommand("SELECT TaxRate from PurchaseOrder WHERE OrderNumber = @OrderNumber", conn);
            // If no order matches, the unchecked Read leaves no row, and reading sdr[0] throws. A
            // NULL TaxRate also throws on conversion.
            cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = OrderNumber ?? String.Empty;

            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // get first row
            sdr.Read();

            //store tax rate
            decimal TaxRate = Convert.ToDecimal(sdr[0]);
          
            // close the connection
            conn.Close();

            // get subtotal of order number
            decimal SubTotal = GetSubTotalByOrderNumber(OrderNumber);

            // calculate tax
            decimal Tax = (SubTotal * TaxRate) / 100;

            //return tax
            return Tax;
        }


        // get total of order number
        internal static decimal GetTotalByOrderNumber(string OrderNumber)
        {
            // With a subtotal of 200 and a TaxRate of 7.5, the tax is 200 * 7.5 / 100 = 15 and the
            // total is 215. The subtotal query runs twice, once here and once inside
            // GetTaxByOrderNumber.
            decimal SubTotal = GetSubTotalByOrderNumber(OrderNumber);
            decimal Tax = GetTaxByOrderNumber(OrderNumber);
            return SubTotal + Tax;
        }

        // get Paid amount
        internal static decimal GetPaidAmountByOrderNumber(string OrderNumber)
        {
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);

            // open connection
            conn.Open();

            // create command object with select SQL Command and connection object
            SqlCeCommand cmd = new SqlCeCommand("SELECT AmountPaid from PurchaseOrder WHERE OrderNumber = @OrderNumber", conn);
            cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = OrderNumber ?? String.Empty;

            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // get first row
            sdr.Read();
            
            // A missing order or a NULL AmountPaid throws here instead of returning zero.
            decimal PaidAmount = Convert.ToDecimal(sdr[0]);
            
            // close the connection
            conn.Close();

            return PaidAmount;
        }


        // get balnce
        internal static decimal GetBalanceByOrderNumber(string OrderNumber)
        {
            // With a total of 215 and 100 paid, the balance is 115. An overpaid order gives a
            // negative balance.
            decimal Total = GetTotalByOrderNumber(OrderNumber);
            decimal AmountPaid = GetPaidAmountByOrderNumber(OrderNumber);

            return Total - AmountPaid;
        }

        // get subtotal from order by ordernumber
        internal static decimal GetSubTotalByOrderNumber(string OrderNumber)
        {
            // create connection with SQL Server Database
            SqlCeConnection conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["con"].ConnectionString);

            // open connection
            conn.Open();

            // create command object with select SQL Command and connection object
            SqlCeCommand cmd = new SqlCeCommand("SELECT SUM(Quantity * UnitPrice) AS Expr1 FROM OrderQuantity WHERE(OrderNumber = @OrderNumber)", conn);
            cmd.Parameters.Add("@OrderNumber", SqlDbType.NVarChar).Value = OrderNumber ?? String.Empty;

            // retrive data using datareader
            SqlCeDataReader sdr = cmd.ExecuteReader();

            // get first row
            sdr.Read();
            // SUM over no rows yields NULL, so an order with no lines has a subtotal of zero.
            decimal SubTotal = sdr[0] == DBNull.Value ? 0 : Convert.ToDecimal(sdr[0]);
            
            // close the connection
            conn.Close();

            return SubTotal;
        }

      
        #endregion
    }
}
