#region Using
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Devart.Data.SQLite;
#endregion

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
  public static class belravelOldHeaderDatabase
  {
    static string strFullFileName = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).FullName + @"\VitraPlugin\" + "address.db";

    public static bool Exists()
    {
      return File.Exists(strFullFileName);
    }

    public static bool Delete()
    {
      try
      {
        int rename_count = 1;
        while(File.Exists(strFullFileName + ".old" + rename_count))
        {
          rename_count++;
        }
        File.Move(strFullFileName, strFullFileName + ".old" + rename_count);
        return true;
      }
      catch { return false; }
    }

    public static List<belravelAddress> ReadAddresses()
    {
      List<belravelAddress> ret = new List<belravelAddress>();
      if (File.Exists(strFullFileName) == true)
      {
        SQLiteConnection SQLiteConnection = new SQLiteConnection("Data Source=\"" + strFullFileName + "\";Pooling=False;");
        SQLiteConnection.Open();
        string SQL = "SELECT * FROM address";
        SQLiteCommand SQLiteCommand = new SQLiteCommand(SQL, SQLiteConnection);
        SQLiteDataReader reader = SQLiteCommand.ExecuteReader();
        if (reader.HasRows == true)
        {
          while (reader.Read())
          {
            var curraddr = new belravelAddress(belravelAddressTypes.SO);
            ret.Add(curraddr);
            var curcon = curraddr.AddContact(belravelContactTypes.SU);
            for(int i = 0; i < reader.FieldCount; i++)
            {
              switch (reader.GetName(i))
              {
                case "customernumber":
                  curraddr.AddressNumber = reader.GetString(i);
                  break;
                case "company":
                  curraddr.Name1 = reader.GetString(i);
                  break;
                case "organization":
                  curraddr.Name2 = reader.GetString(i);
                  break;
                case "street":
                  curraddr.Street = reader.GetString(i);
                  break;
                case "streetnumber":
                  curraddr.StreetNo = reader.GetString(i);
                  break;
                case "pccity":
                  curraddr.PostalCode = reader.GetString(i);
                  break;
                case "city":
                  curraddr.Location = reader.GetString(i);
                  break;
                case "pcpostbox":
                  curraddr.PostalCodePOBox = reader.GetString(i);
                  break;
                case "postbox":
                  curraddr.POBox = reader.GetString(i);
                  break;
                case "country":
                  curraddr.CountryCode = reader.GetString(i);
                  break;
                case "countycode":
                  curraddr.CountyCode = reader.GetString(i);
                  break;
                case "contacttitle":
                  curcon.Title = reader.GetString(i);
                  break;
                case "contactfirstname":
                  curcon.Firstname = reader.GetString(i);
                  break;
                case "contactlastname":
                  curcon.Lastname = reader.GetString(i);
                  break;
                case "phone":
                  var phone = reader.GetString(i);
                  if ((phone != null) && (phone.Equals(string.Empty) == false))
                  {
                    curcon.AddCommunication(belravelComTypes.TEL, phone);
                  }
                  break;
                case "mobile":
                  var mobile = reader.GetString(i);
                  if ((mobile != null) && (mobile.Equals(string.Empty) == false))
                  {
                    curcon.AddCommunication(belravelComTypes.MOB, mobile);
                  }
                  break;
                case "fax":
                  var fax = reader.GetString(i);
                  if ((fax != null) && (fax.Equals(string.Empty) == false))
                  {
                    curcon.AddCommunication(belravelComTypes.FAX, fax);
                  }
                  break;
                case "email":
                  var email = reader.GetString(i);
                  if ((email != null) && (email.Equals(string.Empty) == false))
                  {
                    curcon.AddCommunication(belravelComTypes.EMA, email);
                  }
                  break;
              }
            }
          }
        }
        reader.Close();
        SQLiteConnection.Close();
      }
      return ret;
    }
  }
}
