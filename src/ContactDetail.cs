/*
 * Stores and reads rows of the Contacts table in a SQL Server Compact database, through static
 * methods that each open their own connection from the "con" connection string, run one command
 * and close it. Add and edit bind every text field as a parameter, putting an empty string in
 * place of null, and return the affected row count. The read methods load results into a
 * DataTable, either by ContactID or filtered on a fixed ContactType of Vendor, Customer or
 * Shipper, so those lists only find contacts saved with exactly those ContactType strings. No
 * state is kept between calls, so they can run in any order.
 */
using System.Linq;
using System.Data.SqlServerCe;
using System.Data;
using System.Configuration;

namespace ZalvoDor.App_Code
{
    class ContactDetail
    {
        #region Add New Contact
        /// <summary>
        /// The column list leaves out ContactID and the method hands back no ID, only
        /// ExecuteNonQuery's count of inserted rows, so a caller that needs the new contact's ID
        /// has to look it up separately.
        /// </summary>
        public static int AddNewContact(string Name, string ContactPerson, string Mobile, string Phone, string Fax, string Email, string Website, string Street, string City, string Country, string State, string PostalCode, string ContactType)
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            SCmd.CommandText = "insert into Contacts (Name,ContactPerson,Mobile,Phone,Fax,Email,Website,Street,City,Country,State,PostalCode,ContactType) values(@Name,@ContactPerson,@Mobile,@Phone,@Fax,@Email,@Website,@Street,@City,@Country,@State,@PostalCode,@ContactType)";
            // Null arguments are stored as empty strings rather than database NULL, so reads later
            // see "" for any field that was not supplied.
            SCmd.Parameters.AddWithValue("@Name", Name ?? string.Empty);
            SCmd.Parameters.AddWithValue("@ContactPerson", ContactPerson ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Mobile", Mobile ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Phone", Phone ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Fax", Fax ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Email", Email ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Website", Website ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Street", Street ?? string.Empty);
            SCmd.Parameters.AddWithValue("@City", City ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Country", Country ?? string.Empty);
            SCmd.Parameters.AddWithValue("@State", State ?? string.Empty);
            SCmd.Parameters.AddWithValue("@PostalCode", PostalCode ?? string.Empty);
            SCmd.Parameters.AddWithValue("@ContactType", ContactType ?? string.Empty);
            int result = SCmd.ExecuteNonQuery();
            SCon.Close();
            return result;
        }
        #endregion

        #region Edit Contact
        /// <summary>
        /// Overwrites all thirteen text columns of the row with this ContactID and returns the
        /// number of rows changed, which is 0 when no row has that ID.
        /// </summary>
        public static int EditContact(int ContactID, string Name, string ContactPerson, string Mobile, string Phone, string Fax, string Email, string Website, string Street, string City, string Country, string State, string PostalCode, string ContactType)
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            // ContactID is an int, so it is written into the SQL text as its digits; for example
            // 42 gives "where ContactID=42".
            SCmd.CommandText = "update Contacts set Name=@Name,ContactPerson=@ContactPerson,Mobile=@Mobile,Phone=@Phone,Fax=@Fax,Email=@Email,Website=@Website,Street=@Street,City=@City,Country=@Country,State=@State,PostalCode=@PostalCode,ContactType=@ContactType where ContactID=" + ContactID + "";
            // A caller must pass every field, even unchanged ones, because a null here becomes an
            // empty string and replaces the stored value.
            SCmd.Parameters.AddWithValue("@Name", Name ?? string.Empty);
            SCmd.Parameters.AddWithValue("@ContactPerson", ContactPerson ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Mobile", Mobile ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Phone", Phone ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Fax", Fax ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Email", Email ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Website", Website ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Street", Street ?? string.Empty);
            SCmd.Parameters.AddWithValue("@City", City ?? string.Empty);
            SCmd.Parameters.AddWithValue("@Country", Country ?? string.Empty);
            SCmd.Parameters.AddWithValue("@State", State ?? string.Empty);
            SCmd.Parameters.AddWithValue("@PostalCode", PostalCode ?? string.Empty);
            SCmd.Parameters.AddWithValue("@ContactType", ContactType ?? string.Empty);
            int result = SCmd.ExecuteNonQuery();
            SCon.Close();
            return result;
        }
        #endregion

        #region Get Contact Detail By ContactID
        /// <summary>
        /// Returns every column of the matching row; the table has zero rows when the ID does not
        /// exist, so callers must check Rows.Count before reading Rows[0].
        /// </summary>
        internal static DataTable GetContactDetailByContactID(int ContactID)
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            SCmd.CommandText = "select * from Contacts where ContactID=" + ContactID + "";
            SqlCeDataReader reader = SCmd.ExecuteReader();
            DataTable dt = new DataTable();
            // Load reads the reader to its end while the connection is still open; it has to come
            // before the Close on the next line.
            dt.Load(reader);
            SCon.Close();
            return dt;

        } 
        #endregion

        /// <summary>
        /// Only rows whose ContactType equals the string "Vendor" are returned; a contact saved
        /// through AddNewContact with any other ContactType value does not appear here.
        /// </summary>
        internal static DataTable GetAllVendors()
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            SCmd.CommandText = "select * from Contacts where ContactType='Vendor'";
            SqlCeDataReader reader = SCmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(reader);
            SCon.Close();
            return dt;
        }

        /// <summary>
        /// Same query shape as the vendor list, filtered on the ContactType string "Customer".
        /// </summary>
        internal static DataTable GetAllCustomers()
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            SCmd.CommandText = "select * from Contacts where ContactType='Customer'";
            SqlCeDataReader reader = SCmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(reader);
            SCon.Close();
            return dt;
        }

        /// <summary>
        /// Same query shape as the vendor list, filtered on the ContactType string "Shipper".
        /// </summary>
        internal static DataTable GetAllShippers()
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            SCmd.CommandText = "select * from Contacts where ContactType='Shipper'";
            SqlCeDataReader reader = SCmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(reader);
            SCon.Close();
            return dt;
        }

        #region Get Contact Name By ContactID
        /// <summary>
        /// Reads a single column through a data reader instead of filling a DataTable, and returns
        /// it as a plain string.
        /// </summary>
        internal static string GetContactNameByContactID(int ContactID)
        {
            string con = ConfigurationManager.ConnectionStrings["con"].ToString();
            SqlCeConnection SCon = new SqlCeConnection();
            SCon.ConnectionString = con;
            SCon.Open();
            SqlCeCommand SCmd = SCon.CreateCommand();
            SCmd.CommandText = "select Name from Contacts where ContactID=" + ContactID;
            SqlCeDataReader reader = SCmd.ExecuteReader();
            // When no row has this ContactID the name is empty. Only the first matching row is
            // used.
            string ContactName = reader.Read() ? reader["Name"].ToString() : string.Empty;
            // The name has already been copied into a string, so it stays valid after the
            // connection is closed.
            SCon.Close();
            return ContactName;

        } 
        #endregion
    }
}
