/*
 * Tests sale orders through SaleOrder's static methods in the same way as the purchase tests, but
 * with freight and a shipper, and with delivered lines taken off stock rather than added. Each
 * test starts with customer 1, shipper 2, Bolt as product 1 with 50 in stock and Nut as product 2
 * with 20. A delivered order still gets the status "Received".
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ZalvoDor.App_Code;
using Xunit;

namespace ZalvoDor.Tests
{
    public class SaleOrderTests : Database
    {
        /// <summary>
        /// Saving or updating with this date leaves the order Open and stock unchanged.
        /// </summary>
        private static readonly DateTime NotDelivered = new DateTime(1977, 3, 3);
        private static readonly DateTime Delivered = new DateTime(2026, 3, 10);

        public SaleOrderTests()
        {
            ContactDetail.AddNewContact("Bolt Co", null, null, null, null, null, null, null, null, null, null, null, "Customer");
            ContactDetail.AddNewContact("Cart", null, null, null, null, null, null, null, null, null, null, null, "Shipper");
            AddProduct("Bolt", 50);
            AddProduct("Nut", 20);
        }

        private static int Save(DataGridView grid, string orderNo, DateTime receiveDate, string amountPaid = "50")
        {
            // The two trailing numbers are freight 10 and shipper ID 2; amountPaid can be replaced
            // to try text that is no number.
            return SaleOrder.SaveNewOrder(grid, 1, orderNo, new DateTime(2026, 3, 1), receiveDate, new DateTime(2026, 3, 9), "Bill St", "Ship St", "Card", "VAT", 5, amountPaid, 10, 2);
        }

        private static int Update(DataGridView grid, DateTime receiveDate)
        {
            // Update takes freight but no shipper, and always edits SO10000.
            return SaleOrder.UpdataData(grid, 1, "SO10000", new DateTime(2026, 3, 1), receiveDate, new DateTime(2026, 3, 9), "Bill St", "Ship St", "Card", "VAT", 5, "50", 10);
        }

        private static decimal Stock(int productId)
        {
            return Convert.ToDecimal(InventoryProducts.GetStock(productId));
        }

        [Fact]
        public void LastOrderNumberFollowsTheHighestId()
        {
            Assert.Equal("SO10000", SaleOrder.GetLastOrderNumber());
            Save(Grid(1, 1, 1m), "SO10000", NotDelivered);
            // The number handed out is the next free one, not the last one used.
            Assert.Equal("SO10001", SaleOrder.GetLastOrderNumber());
        }

        [Fact]
        public void SavedOrderIsOpenOrReceivedWithStockLowered()
        {
            Assert.Equal(1, Save(Grid(1, 8, 2m), "SO10000", NotDelivered));
            Assert.Equal("Open", SaleOrder.GetOrderByOrderNumber("SO10000").Rows[0]["OrderStatus"]);
            Assert.Equal(50m, Stock(1));

            Assert.Equal(1, Save(Grid(1, 8, 2m), "SO10001", Delivered));
            DataRow order = SaleOrder.GetOrderByOrderNumber("SO10001").Rows[0];
            Assert.Equal("Received", order["OrderStatus"]);
            Assert.Equal(2, Convert.ToInt32(order["ShipperID"]));
            // Only the delivered order moves stock: 50 − 8 = 42.
            Assert.Equal(42m, Stock(1));
        }

        [Fact]
        public void EmptyGridOrUnreadablePaymentSavesNothing()
        {
            Assert.Equal(0, Save(Grid(), "SO10000", Delivered));
            Assert.ThrowsAny<Exception>(() => Save(Grid(1, 8, 2m), "SO10001", Delivered, "fifty"));
            // The failed save left no order behind, since the next number is still SO10000, and it
            // took no stock.
            Assert.Equal("SO10000", SaleOrder.GetLastOrderNumber());
            Assert.Equal(50m, Stock(1));
        }

        [Fact]
        public void AllDataListsTotalsWithFreight()
        {
            Save(Grid(1, 2, 100m, 2, 3, 12.5m), "SO10000", NotDelivered);

            DataRow row = SaleOrder.GetAllData().Rows.Cast<DataRow>().Single();
            Assert.Equal("Bolt Co", row["Name"]);
            Assert.Equal(10m, Convert.ToDecimal(row["Freight"]));
            Assert.Equal(237.5m, Convert.ToDecimal(row["Total"]));
            Assert.Equal(11.875m, Convert.ToDecimal(row["Total_Tax"]));
            // The sale total adds freight: 237.5 + 11.875 + 10 = 259.375, and less the 50 paid the
            // balance is 209.375.
            Assert.Equal(259.375m, Convert.ToDecimal(row["Total_Sum"]));
            Assert.Equal(209.375m, Convert.ToDecimal(row["Balance"]));
        }

        [Fact]
        public void UpdateReplacesLinesAndDeliversOnlyWithARealDate()
        {
            Save(Grid(1, 8, 2m), "SO10000", NotDelivered);

            Update(Grid(2, 5, 4m), NotDelivered);
            Assert.Equal("Open", SaleOrder.GetOrderByOrderNumber("SO10000").Rows[0]["OrderStatus"]);
            // The open update replaces the Bolt line with Nut 5 and moves no stock.
            Assert.Equal(20m, Stock(2));

            Assert.Equal(1, Update(Grid(2, 5, 4m), Delivered));
            Assert.Equal("Received", SaleOrder.GetOrderByOrderNumber("SO10000").Rows[0]["OrderStatus"]);
            DataRow line = SaleOrder.GetOrderQuantityByOrderNumber("SO10000").Rows.Cast<DataRow>().Single();
            Assert.Equal(2, Convert.ToInt32(line["ProductID"]));
            Assert.Equal(50m, Stock(1));
            // Bolt keeps its 50 because its line was gone before delivery, and Nut loses the 5
            // delivered: 20 − 5 = 15.
            Assert.Equal(15m, Stock(2));

            // A row with an empty cell throws before the stored lines are touched.
            Assert.ThrowsAny<Exception>(() => Update(Grid(2, null, 4m), Delivered));
            Assert.Single(SaleOrder.GetOrderQuantityByOrderNumber("SO10000").Rows);
            // Delivering again gives the stored lines back to stock before the grid's are taken off.
            Update(Grid(2, 1, 4m), Delivered);
            // 15 + 5 stored − 1 new = 19.
            Assert.Equal(19m, Stock(2));
            // With every line removed the subtotal counts as zero.
            Update(Grid(), Delivered);
            Assert.Equal(20m, Stock(2));
            // 19 + 1 stored = 20; with no lines, subtotal and tax are 0 but the freight of 10
            // stays, so the balance is 10 − 50 = −40.
            Assert.Equal(-40m, SaleOrder.GetBalanceByOrderNumber("SO10000"));
        }

        [Fact]
        public void OrderLoadsForEditing()
        {
            Save(Grid(1, 8, 2m, 2, 4, 3m), "SO10000", NotDelivered);

            DataRow order = SaleOrder.GetOrderByOrderNumber("SO10000").Rows[0];
            // The customer comes back in the SalerID column.
            Assert.Equal(1, Convert.ToInt32(order["SalerID"]));
            Assert.Equal("Ship St", order["ShippingAddress"]);
            Assert.Equal(2, SaleOrder.GetOrderQuantityByOrderNumber("SO10000").Rows.Count);
        }

        [Fact]
        public void PrintingLinesCarryProductNames()
        {
            Save(Grid(2, 4, 3m), "SO10000", NotDelivered);

            DataRow line = SaleOrder.GetOrderQuantityForPrintingByOrderNumber("SO10000").Rows.Cast<DataRow>().Single();
            // The printing query adds the product name for product ID 2.
            Assert.Equal("Nut", line["ProductName"]);
            Assert.Equal(4, Convert.ToInt32(line["Quantity"]));
            Assert.Equal(3m, Convert.ToDecimal(line["UnitPrice"]));
        }

        [Fact]
        public void OrderNumberExistsOnceSaved()
        {
            Save(Grid(1, 8, 2m), "SO10000", NotDelivered);
            Assert.True(SaleOrder.IsOrderNumberExist("SO10000"));
            Assert.False(SaleOrder.IsOrderNumberExist("SO10001"));
        }

        [Fact]
        public void OrderMoneyAddsTaxAndFreight()
        {
            Save(Grid(1, 2, 100m, 2, 3, 12.5m), "SO10000", NotDelivered);

            Assert.Equal(237.5m, SaleOrder.GetSubTotalByOrderNumber("SO10000"));
            Assert.Equal(11.875m, SaleOrder.GetTaxByOrderNumber("SO10000"));
            Assert.Equal(10m, SaleOrder.GetFreightByOrderNumber("SO10000"));
            Assert.Equal(259.375m, SaleOrder.GetTotalByOrderNumber("SO10000"));
            Assert.Equal(50m, SaleOrder.GetPaidAmountByOrderNumber("SO10000"));
            Assert.Equal(209.375m, SaleOrder.GetBalanceByOrderNumber("SO10000"));
        }
    }
}
