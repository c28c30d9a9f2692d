/*
 * Reads and overwrites one product's stock figure in InventoryProducts, each call on its own
 * short-lived connection.
 */
using System.Data.SqlServerCe;
using System.Data;
using System.Configuration;

namespace ZalvoDor.App_Code
{
    /// <summary>
    /// Static data-access helpers for the stock of the InventoryProducts table. Each call opens its
    /// own connection from the "con" setting and closes it before returning.
    /// </summary>
    class InventoryProducts
    {
        #region Get Stock
        /// <summary>
        /// The stock comes back as object, so callers convert it, as the tests do with
        /// Convert.ToDecimal.
        /// </summary>
        internal static object GetStock(int ProductID)
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            SCmd.CommandText = "select Stock from InventoryProducts where ProductID=@ProductID";
            SCmd.Parameters.Add("@ProductID", SqlDbType.Int).Value = ProductID;
            SqlCeDataReader reader = SCmd.ExecuteReader();
            // Read's result is not checked, so an unknown ProductID throws on the Stock lookup
            // instead of returning a value.
            reader.Read();
            object Stock = reader["Stock"];
            SCon.Close();
            return Stock;
        }
        #endregion

        #region Update Stock
        /// <summary>
        /// Sets the stock to NewStock outright rather than adding to it, so a caller changes stock
        /// by reading it, computing the new figure and writing it back; the result is the count of
        /// rows changed, 0 for an unknown ProductID.
        /// </summary>
        internal static int UpdateStock(int ProductID, decimal NewStock)
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            SCmd.CommandText = "update InventoryProducts set Stock=@Stock where ProductID=@ProductID";
            SCmd.Parameters.Add("@Stock", SqlDbType.Decimal).Value = NewStock;
            SCmd.Parameters.Add("@ProductID", SqlDbType.Int).Value = ProductID;
            int result = SCmd.ExecuteNonQuery();
            SCon.Close();
            return result;
        }
        #endregion
    }
}
