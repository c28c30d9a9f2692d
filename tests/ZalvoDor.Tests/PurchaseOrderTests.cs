/*
 * Tests purchase orders through PurchaseOrder's static methods: numbering, saving and updating
 * from a grid, loading for editing and printing, and the money figures. xUnit builds the class
 * anew for each test, so every test starts with vendor 1, Bolt as product 1 with 10 in stock and
 * Nut as product 2 with 20. Stock moves only when an order is saved or updated with a real receive
 * date, which adds its lines.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ZalvoDor.App_Code;
using Xunit;

namespace ZalvoDor.Tests
{
    public class PurchaseOrderTests : Database
    {
        /// <summary>
        /// An order saved with this date stays Open and leaves stock unchanged, while the Received
        /// date marks it Received and moves stock.
        /// </summary>
        private static readonly DateTime NotReceived = new DateTime(1977, 3, 3);
        private static readonly DateTime Received = new DateTime(2026, 2, 10);

        public PurchaseOrderTests()
        {
            ContactDetail.AddNewContact("Acme", null, null, null, null, null, null, null, null, null, null, null, "Vendor");
            AddProduct("Bolt", 10);
            AddProduct("Nut", 20);
        }

        private static int Save(DataGridView grid, string orderNo, DateTime receiveDate)
        {
            // The paid amount goes in as text, "50", and the tax rate is 5 percent.
            return PurchaseOrder.SaveNewOrder(grid, 1, orderNo, new DateTime(2026, 2, 1), receiveDate, new DateTime(2026, 2, 9), "Bill St", "Ship St", "Cash", "VAT", 5, "50");
        }

        private static int Update(DataGridView grid, DateTime receiveDate)
        {
            // Update always edits PO10000, so the tests that call it save that number first.
            return PurchaseOrder.UpdataData(grid, 1, "PO10000", new DateTime(2026, 2, 1), receiveDate, new DateTime(2026, 2, 9), "Bill St", "Ship St", "Cash", "VAT", 5, "50");
        }

        private static decimal Stock(int productId)
        {
            return Convert.ToDecimal(InventoryProducts.GetStock(productId));
        }

        [Fact]
        public void LastOrderNumberFollowsTheHighestId()
        {
            Assert.Equal("PO10000", PurchaseOrder.GetLastOrderNumber());
            Save(Grid(1, 1, 1m), "PO10000", NotReceived);
            Save(Grid(1, 1, 1m), "PO10001", NotReceived);
            // Despite its name, the method gives the next number to use: PO10000 on an empty table
            // and PO10002 after two orders.
            Assert.Equal("PO10002", PurchaseOrder.GetLastOrderNumber());
        }

        [Fact]
        public void SavedOrderIsOpenOrReceivedWithStockRaised()
        {
            Assert.Equal(1, Save(Grid(1, 5, 2m), "PO10000", NotReceived));
            Assert.Equal("Open", PurchaseOrder.GetOrderByOrderNumber("PO10000").Rows[0]["OrderStatus"]);
            Assert.Equal(10m, Stock(1));

            Assert.Equal(1, Save(Grid(1, 5, 2m, 2, 4, 3m), "PO10001", Received));
            Assert.Equal("Received", PurchaseOrder.GetOrderByOrderNumber("PO10001").Rows[0]["OrderStatus"]);
            // Received lines add to stock: Bolt 10 + 5 = 15 and Nut 20 + 4 = 24, while the open
            // order before left Bolt at 10.
            Assert.Equal(15m, Stock(1));
            Assert.Equal(24m, Stock(2));
        }

        [Fact]
        public void EmptyGridSavesNothing()
        {
            Assert.Equal(0, Save(Grid(), "PO10000", Received));
            // An empty grid returns 0 and writes no order header either.
            Assert.Empty(PurchaseOrder.GetOrderByOrderNumber("PO10000").Rows);
        }

        [Fact]
        public void AllDataListsTotalsTaxAndBalance()
        {
            Save(Grid(1, 2, 100m, 2, 3, 12.5m), "PO10000", NotReceived);

            DataRow row = PurchaseOrder.GetAllData().Rows.Cast<DataRow>().Single();
            Assert.Equal("Acme", row["Name"]);
            // 2 × 100 + 3 × 12.5 = 237.5; 5 percent tax is 11.875, the sum is 249.375, and less
            // the 50 paid the balance is 199.375.
            Assert.Equal(237.5m, Convert.ToDecimal(row["Total"]));
            Assert.Equal(11.875m, Convert.ToDecimal(row["Total_Tax"]));
            Assert.Equal(249.375m, Convert.ToDecimal(row["Total_Sum"]));
            Assert.Equal(199.375m, Convert.ToDecimal(row["Balance"]));
        }

        [Fact]
        public void UpdateReplacesLinesAndReceivesOnlyWithARealDate()
        {
            Save(Grid(1, 5, 2m), "PO10000", NotReceived);

            Update(Grid(2, 3, 4m), NotReceived);
            Assert.Equal("Open", PurchaseOrder.GetOrderByOrderNumber("PO10000").Rows[0]["OrderStatus"]);
            // The open update swaps the Bolt line for Nut without moving any stock.
            Assert.Equal(20m, Stock(2));

            Assert.Equal(1, Update(Grid(2, 3, 4m), Received));
            Assert.Equal("Received", PurchaseOrder.GetOrderByOrderNumber("PO10000").Rows[0]["OrderStatus"]);
            DataRow line = PurchaseOrder.GetOrderQuantityByOrderNumber("PO10000").Rows.Cast<DataRow>().Single();
            Assert.Equal(2, Convert.ToInt32(line["ProductID"]));
            // Bolt stays at 10 because its line was replaced before anything was received, and Nut
            // rises by the 3 received to 23.
            Assert.Equal(10m, Stock(1));
            Assert.Equal(23m, Stock(2));

            // A row with an empty cell throws before the stored lines are touched.
            Assert.ThrowsAny<Exception>(() => Update(Grid(2, null, 4m), Received));
            Assert.Single(PurchaseOrder.GetOrderQuantityByOrderNumber("PO10000").Rows);
            // Receiving again takes the stored lines off stock before the grid's are added.
            Update(Grid(2, 1, 4m), Received);
            // 23 − 3 stored + 1 new = 21.
            Assert.Equal(21m, Stock(2));
            // With every line removed the subtotal counts as zero.
            Update(Grid(), Received);
            // 21 − 1 stored = 20; with no lines, subtotal and tax are 0, so the balance is 0 − 50
            // paid.
            Assert.Equal(20m, Stock(2));
            Assert.Equal(-50m, PurchaseOrder.GetBalanceByOrderNumber("PO10000"));
        }

        [Fact]
        public void OrderLoadsForEditing()
        {
            Save(Grid(1, 5, 2m, 2, 4, 3m), "PO10000", NotReceived);

            DataRow order = PurchaseOrder.GetOrderByOrderNumber("PO10000").Rows[0];
            Assert.Equal(1, Convert.ToInt32(order["VendorID"]));
            // The second address argument is stored as the shipping address.
            Assert.Equal("Ship St", order["ShippingAddress"]);
            Assert.Equal(2, PurchaseOrder.GetOrderQuantityByOrderNumber("PO10000").Rows.Count);
        }

        [Fact]
        public void PrintingLinesCarryProductNames()
        {
            Save(Grid(2, 4, 3m), "PO10000", NotReceived);

            DataRow line = PurchaseOrder.GetOrderQuantityForPrintingByOrderNumber("PO10000").Rows.Cast<DataRow>().Single();
            // The printing query adds the product name for product ID 2.
            Assert.Equal("Nut", line["ProductName"]);
            Assert.Equal(4, Convert.ToInt32(line["Quantity"]));
            Assert.Equal(3m, Convert.ToDecimal(line["UnitPrice"]));
        }

        [Fact]
        public void OrderNumberExistsOnceSaved()
        {
            Save(Grid(1, 5, 2m), "PO10000", NotReceived);
            Assert.True(PurchaseOrder.IsOrderNumberExist("PO10000"));
            Assert.False(PurchaseOrder.IsOrderNumberExist("PO10001"));
        }

        [Fact]
        public void OrderMoneyAddsTaxAndTakesOffWhatIsPaid()
        {
            Save(Grid(1, 2, 100m, 2, 3, 12.5m), "PO10000", NotReceived);

            Assert.Equal(237.5m, PurchaseOrder.GetSubTotalByOrderNumber("PO10000"));
            Assert.Equal(11.875m, PurchaseOrder.GetTaxByOrderNumber("PO10000"));
            Assert.Equal(249.375m, PurchaseOrder.GetTotalByOrderNumber("PO10000"));
            Assert.Equal(50m, PurchaseOrder.GetPaidAmountByOrderNumber("PO10000"));
            Assert.Equal(199.375m, PurchaseOrder.GetBalanceByOrderNumber("PO10000"));
        }
    }
}
