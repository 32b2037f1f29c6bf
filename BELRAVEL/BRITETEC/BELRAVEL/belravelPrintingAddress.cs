/*
 * Represents one address of a given type in the print data and owns its list of contacts. Add,
 * Remove and Set keep each contact's Parent pointing at the address that holds it, which a
 * contact's Delete relies on. The list is created on first read and is also offered as an
 * ArrayList copy for COM callers. Clone copies the type and every contact through the contact's
 * own Clone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    [ComVisible(true)]
    public class belravelPrintingAddress
    {
        #region CORE

        public belravelPrintingAddressData ParentPrintingAddressesData { get; set; }

        public belravelPrintingAddressData Parent
        {
            get { return this.ParentPrintingAddressesData; }
            set { this.ParentPrintingAddressesData = value; }
        }

        public belravelPrintingAddress() { }
        public belravelPrintingAddress(belravelPrintingAddressData ParentPrintingAddressesData)
        {
            this.ParentPrintingAddressesData = ParentPrintingAddressesData;
        }
        /// <summary>
        /// Sets only the type; the parent stays null until the address is added to an address data.
        /// </summary>
        public belravelPrintingAddress(belravelAddressTypes AddressType)
        {
            this.AddressType = AddressType;
        }

        public void Delete()
        {
            // Throws NullReferenceException when no parent is set.
            this.ParentPrintingAddressesData.RemovePrintingAddress(this);
        }

        public belravelPrintingAddress Clone()
        {
            // The copy keeps the type and gets cloned contacts whose Parent is the copy, but it
            // has no parent itself.
            belravelPrintingAddress Clone = new belravelPrintingAddress(this.AddressType);
            foreach (belravelPrintingContact Contact in this.PrintingContacts)
            {
                Clone.AddPrintingContact(Contact.Clone());
            }
            return Clone;
        }
        #endregion

        #region PrintingContacts
        private List<belravelPrintingContact> _PrintingContacts;
        public List<belravelPrintingContact> PrintingContacts
        {
            get
            {
                if (this._PrintingContacts == null)
                {
                    this.ClearPrintingContacts();
                }
                return this._PrintingContacts;
            }
        }

        /// <summary>
        /// Builds a new ArrayList on every read, so adding to or removing from it leaves
        /// PrintingContacts unchanged, while the contact objects are shared.
        /// </summary>
        public ArrayList PrintingContactsCOM
        {
            get
            {
                ArrayList COMArray = new ArrayList();
                COMArray.AddRange(this.PrintingContacts);
                return COMArray;
            }
        }
        public belravelPrintingContact AddPrintingContact(belravelPrintingContact PrintingContact)
        {
            // There is no duplicate check, so adding the same contact twice lists it twice.
            PrintingContact.Parent = this;
            this.PrintingContacts.Add(PrintingContact);
            return PrintingContact;
        }
        /// <summary>
        /// Anlegen einer Teildatenkategorie
        /// </summary>
        public belravelPrintingContact AddPrintingContact(belravelContactTypes ContactType)
        {
            belravelPrintingContact PrintingContact = new belravelPrintingContact();
            PrintingContact.ContactType = ContactType;
            return this.AddPrintingContact(PrintingContact);
        }
        public belravelPrintingContact RemovePrintingContact(belravelPrintingContact PrintingContact)
        {
            // Parent is cleared even when the contact is not in the list, and Remove drops only
            // the first occurrence.
            PrintingContact.Parent = null;
            this.PrintingContacts.Remove(PrintingContact);
            return PrintingContact;
        }
        public List<belravelPrintingContact> SetPrintingContacts(List<belravelPrintingContact> PrintingContacts)
        {
            foreach (belravelPrintingContact PrintingContact in PrintingContacts)
            {
                PrintingContact.Parent = this;
            }
            // The caller's list is adopted by reference, and contacts of the replaced list keep
            // their Parent.
            this._PrintingContacts = PrintingContacts;
            return this._PrintingContacts;
        }
        public List<belravelPrintingContact> ClearPrintingContacts()
        {
            this._PrintingContacts = new List<belravelPrintingContact>();
            return this._PrintingContacts;
        }
        #endregion

        #region AddressType

        public belravelAddressTypes AddressType { get; set; }

        #endregion
    }
}
