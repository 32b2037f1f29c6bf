using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Holds the address list of one belravelHead. Every address added through this class gets its
    /// Parent pointed here.
    /// </summary>
    [ComVisible(true)]
    public class belravelAddressData
    {
        /// <summary>
        /// Hier können Sie einen Link zur übergeordneten belravelHead Klasse festlegen
        /// </summary>
        public belravelHead ParentHead { get; set; }

        /// <summary>
        /// Der Link soll auch COM-sichtbar gelten
        /// </summary>
        public belravelHead Parent { get { return ParentHead; } set { ParentHead = value; } }
        


        /// <summary>
        /// belravelAddressData
        /// </summary>
        public belravelAddressData()
        {
            
        }

        /// <summary>
        /// belravelAddressData
        /// </summary>
        /// <param name="ParentHead"></param>
        public belravelAddressData(belravelHead ParentHead)
        {
            this.ParentHead = ParentHead;
        }



        /// <summary>
        /// Löscht das Objekt im Eltern-Objekt
        /// </summary>
        public void Delete()
        {
            // Requires ParentHead. An instance built with the parameterless constructor throws a
            // NullReferenceException here until a parent is assigned.
            ParentHead.ClearAddressData();
        }

        /// <summary>
        /// Clont das aktuelle Objekt und gibt das Ergebnis zurück
        /// </summary>
        /// <returns>Das geclonte Objekt</returns>
        public belravelAddressData Clone()
        {
            // The clone has no ParentHead, so Delete on it fails until one is set.
            belravelAddressData CloneObject = new belravelAddressData();

            foreach (belravelAddress item in this.Addresses)
            {
                // Each address is cloned and re-parented to the copy, so the two objects share no
                // address instances.
                CloneObject.AddAddress(item.Clone());
            }

           
            return CloneObject;
        }





        private BindingList<belravelAddress> _Addresses;
        /// <summary>
        /// Zugriff auf alle enthalteten Objekte vom Typ belravelAddress
        /// </summary>
        public BindingList<belravelAddress> Addresses
        {
            get
            {
                // The list is created on first read, so this getter never returns null.
                if (this._Addresses == null)
                {
                    this.ClearAddresses();
                }

                return this._Addresses;
            }
        }
        /// <summary>
        /// Zugriff auf alle enthaltenen Objekte vom Typ belravelAddress, für den COM-Zugriff
        /// </summary>
        public ArrayList AddressesCOM
        {
            get
            {
                // This is a snapshot copy: adding to or removing from the returned list does not
                // change Addresses.
                ArrayList returnCol = new ArrayList(); 
                returnCol.AddRange(this.Addresses);
                return returnCol;
            }
        }
        /// <summary>
        /// Adresse hinzufügen
        /// </summary>
        /// <returns>Das hinzugefügte Objekt</returns>
        public belravelAddress AddAddress()
        {
            return this.AddAddress(new belravelAddress());
        }
        /// <summary>
        /// Adresse hinzufügen
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public belravelAddress AddAddress(belravelAddressTypes Type)
        {
            belravelAddress Address = this.AddAddress();
            Address.Type = Type;
            return Address;
        }

        /// <summary>
        /// Adresse hinzufügen
        /// </summary>
        /// <returns>Das hinzugefügte Objekt</returns>
        public belravelAddress AddAddress(belravelAddress Address)
        {
            // Parent is set before Add, so ListChanged handlers already see the link.
            Address.Parent = this;

            this.Addresses.Add(Address);
            
            return Address;
        }
        /// <summary>
        /// Adresse entfernen
        /// </summary>
        /// <returns>Das entfernte Objekt</returns>
        public belravelAddress RemoveAddress(belravelAddress Address)
        {
            // Parent is cleared even when the address was not in the list; Remove then changes
            // nothing.
            Address.Parent = null;

            this.Addresses.Remove(Address);

            return Address;
        }
        /// <summary>
        /// Alle Adresse ersetzen
        /// </summary>
        /// <returns></returns>
        public BindingList<belravelAddress> SetAddresses(BindingList<belravelAddress> Addresses)
        {
            // A null list throws here before _Addresses is touched. The given list itself becomes
            // the backing list; it is not copied.
            foreach (belravelAddress Address in Addresses)
            {
                Address.Parent = this;
            }
            this._Addresses = Addresses;
            return _Addresses;
        }
        /// <summary>
        /// Alle Adresse entfernen
        /// </summary>
        /// <returns></returns>
        public BindingList<belravelAddress> ClearAddresses()
        {
            // This replaces the list instead of clearing it, so code still holding the old list
            // keeps seeing its items.
            this._Addresses = new BindingList<belravelAddress>();
            return _Addresses;
        }
    }
}
