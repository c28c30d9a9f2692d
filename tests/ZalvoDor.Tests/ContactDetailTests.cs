/*
 * Tests that contacts are stored, edited, looked up and listed by type through ContactDetail's
 * static methods. Each test expects its first contact to get ID 1, so it relies on starting from
 * empty tables.
 */
using System;
using System.Data;
using System.Linq;
using ZalvoDor.App_Code;
using Xunit;

namespace ZalvoDor.Tests
{
    public class ContactDetailTests : Database
    {
        [Fact]
        public void AddNewContactStoresNullFieldsAsEmptyText()
        {
            // The call returns the number of rows inserted, and the contact person, passed as
            // null, comes back as empty text rather than DBNull.
            Assert.Equal(1, ContactDetail.AddNewContact("Acme", null, "555", null, null, "a@acme.test", null, "Main 1", "Town", "Land", null, "123", "Vendor"));

            var row = ContactDetail.GetContactDetailByContactID(1).Rows[0];
            Assert.Equal("Acme", row["Name"]);
            Assert.Equal("", row["ContactPerson"]);
            Assert.Equal("Vendor", row["ContactType"]);
        }

        [Fact]
        public void EditContactChangesTheRowOrReturnsZeroForAnUnknownId()
        {
            ContactDetail.AddNewContact("Acme", null, null, null, null, null, null, null, null, null, null, null, "Vendor");

            Assert.Equal(1, ContactDetail.EditContact(1, "Acme Ltd", "Ann", null, null, null, null, null, null, null, null, null, null, "Customer"));
            // An unknown ID is no error: nothing matches and the call returns 0.
            Assert.Equal(0, ContactDetail.EditContact(7, "Nobody", null, null, null, null, null, null, null, null, null, null, null, "Vendor"));
            Assert.Equal("Acme Ltd", ContactDetail.GetContactNameByContactID(1));
            Assert.Equal("Customer", ContactDetail.GetContactDetailByContactID(1).Rows[0]["ContactType"]);
        }

        [Fact]
        public void LookUpFindsOneRowOrNone()
        {
            ContactDetail.AddNewContact("Acme", null, null, null, null, null, null, null, null, null, null, null, "Vendor");
            ContactDetail.AddNewContact("Bolt", null, null, null, null, null, null, null, null, null, null, null, "Customer");

            Assert.Equal("Bolt", ContactDetail.GetContactNameByContactID(2));
            Assert.Single(ContactDetail.GetContactDetailByContactID(2).Rows);
            // An unknown ID gives an empty table for the details, and empty text rather than null
            // for the name.
            Assert.Empty(ContactDetail.GetContactDetailByContactID(9).Rows);
            Assert.Equal("", ContactDetail.GetContactNameByContactID(9));
        }

        [Fact]
        public void ContactsAreListedByType()
        {
            ContactDetail.AddNewContact("Acme", null, null, null, null, null, null, null, null, null, null, null, "Vendor");
            ContactDetail.AddNewContact("Bolt", null, null, null, null, null, null, null, null, null, null, null, "Customer");
            ContactDetail.AddNewContact("Cart", null, null, null, null, null, null, null, null, null, null, null, "Shipper");
            ContactDetail.AddNewContact("Dune", null, null, null, null, null, null, null, null, null, null, null, "Vendor");

            // Assert.Equal compares arrays in order, so vendors must come back in the order they
            // were added, not merely both be present.
            Assert.Equal(new object[] { "Acme", "Dune" }, Names(ContactDetail.GetAllVendors()));
            Assert.Equal(new object[] { "Bolt" }, Names(ContactDetail.GetAllCustomers()));
            Assert.Equal(new object[] { "Cart" }, Names(ContactDetail.GetAllShippers()));
        }

        /// <summary>
        /// Names are kept as object so they compare with the object arrays in the assertions.
        /// </summary>
        private static object[] Names(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => r["Name"]).ToArray();
        }
    }
}
