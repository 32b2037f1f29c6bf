/*
 * Holds a user's name and contact details and derives a display name from them. The constructor
 * taking a username fills the fields through LoadFromAD, which asks
 * ActiveDirectory.GetUserProperties for five attributes and copies them across; if the lookup
 * fails, that constructor throws. The parameterless constructor leaves every field unset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public class belravelUserInfo
    {
        public string Username { get; set; }
        public string Displayname
        {
            get
            {
                // The display name falls back step by step. With neither name set, it is Username.
                // With only one name set, it is that name alone. With both set, Lastname A and
                // Firstname B give "A, B".
                if (string.IsNullOrEmpty(Lastname) && string.IsNullOrEmpty(Firstname))
                {
                    return Username;
                }
                else if (string.IsNullOrEmpty(Lastname))
                {
                    return Firstname;
                }
                else if (string.IsNullOrEmpty(Firstname))
                {
                    return Lastname;
                }
                else
                {
                    return Lastname + ", " + Firstname;
                }
            }
        }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Initials { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }

        public BindingList<belravelUserGroup> Groups { get; set; }



        /// <summary>
        /// belravelUserInfo
        /// </summary>
        public belravelUserInfo()
        {
            
        }

        /// <summary>
        /// belravelUserInfo
        /// </summary>
        public belravelUserInfo(string Username)
        {
            if (!this.LoadFromAD(Username))
            {
                throw new Exception("Error while lookup username '" + Username + "'");
            }
        }
        
        

        public bool LoadFromAD(string Username)
        {
            List<string> Properties = new List<string>();
            Properties.AddRange(new string[] { "givenName", "sn", "initials", "mail", "telephoneNumber" });

            try
            {
                // Any exception is caught and reported as false, including a key missing from the
                // returned dictionary. Fields assigned before the failure keep their new values.
                Dictionary<string, string> UserProperties = ActiveDirectory.GetUserProperties(Username, Properties);

                this.Firstname = UserProperties["givenName"];
                this.Lastname = UserProperties["sn"];
                this.Initials = UserProperties["initials"];
                this.Email = UserProperties["mail"];
                this.Phone = UserProperties["telephoneNumber"];

                return true;
            }
            catch (Exception)
            {
                
                return false;
            }
        }
    }
}
