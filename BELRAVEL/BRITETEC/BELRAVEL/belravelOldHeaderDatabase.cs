/*
 * Gives access to an old SQLite address database that sits at a fixed path next to the user's
 * roaming application data folder. Callers can test whether the file exists, move it aside under a
 * numbered .old name, or read every row of its address table into address objects that carry one
 * contact each. ReadAddresses opens a fresh unpooled connection on each call and closes it before
 * returning, so the file is not held open between calls and can be renamed afterwards.
 */
using Devart.Data.SQLite;
using System;
using System.Collections.Generic;
using System.IO;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
  public static class belravelOldHeaderDatabase
  {
    /// <summary>
    /// GetParent goes one level above the roaming application data folder, so the file lives beside
    /// that folder, not inside it. The path is computed once, when the class is first used.
    /// </summary>
    private static string strFullFileName = Directory.GetParent(
      Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
    ).FullName + @"\VitraPlugin\address.db";

    /// <summary>
    /// Returns true if database file exists
    /// </summary>
    /// <returns></returns>
    public static bool Exists()
    {
      return File.Exists(belravelOldHeaderDatabase.strFullFileName);
    }

    /// <summary>
    /// Renames existing database file so that the plugin can create a new one
    /// </summary>
    /// <returns></returns>
    public static bool Delete()
    {
      // Any failure, such as a missing source file or a file still in use, is turned into false
      // instead of an exception.
      try
      {
        // Find unused file version index
        int intIndex = 1;
        // Probes address.db.old1, .old2 and so on. For example, if .old1 and .old2 already exist,
        // the loop stops at 3 and the file becomes address.db.old3.
        while (File.Exists(belravelOldHeaderDatabase.strFullFileName + ".old" + intIndex))
          intIndex++;
        // Rename old database
        File.Move(belravelOldHeaderDatabase.strFullFileName, belravelOldHeaderDatabase.strFullFileName + ".old" + intIndex);
        // Signalize success
        return true;
      }
      catch
      {
        // Signalize failure
        return false;
      }
    }

    /// <summary>
    /// Returns a list of addresses
    /// </summary>
    /// <returns></returns>
    public static List<belravelAddress> ReadAddresses()
    {
      // Allocate return variable
      List<belravelAddress> oReturn = new List<belravelAddress>();
      // A missing file yields an empty list instead of an error.
      if (File.Exists(belravelOldHeaderDatabase.strFullFileName))
      {
        // Open conection
        SQLiteConnection oConn = new SQLiteConnection(
          @"Data Source=""" + belravelOldHeaderDatabase.strFullFileName + @""";Pooling=False;"
        );
        // The connection is opened outside the try block, so a failure to open propagates to the
        // caller. Because the connection string turns pooling off, Close in the finally block
        // releases the file.
        oConn.Open();
        // The reader is declared before the try block so that the finally block can close it even
        // when the query throws.
        SQLiteDataReader oReader = null;
        try
        {
          // Read all addresses
          string strSQL = "SELECT * FROM address";
          SQLiteCommand oCmd = new SQLiteCommand(strSQL, oConn);
          oReader = oCmd.ExecuteReader();
          if (oReader.HasRows == true)
          {
            while (oReader.Read() == true)
            {
              // Create a new address
              belravelAddress oAddress = new belravelAddress(belravelAddressTypes.SO);
              // Each row becomes one SO-type address, added to the result before its fields are
              // filled.
              oReturn.Add(oAddress);
              // Every address gets exactly one SU-type contact, which receives the contact name
              // and communication columns.
              belravelContact oContact = oAddress.AddContact(belravelContactTypes.SU);

              // Columns are matched by name, not by position, so column order does not matter and
              // unrecognised columns are ignored.
              for (int I = 0; I < oReader.FieldCount; I++)
              {
                // Null columns are skipped, leaving the matching property at whatever the
                // constructor set.
                if (oReader.IsDBNull(I))
                  continue;
                switch (oReader.GetName(I))
                {
                  case "customernumber":
                    oAddress.AddressNumber = oReader.GetString(I);
                    break;
                  case "company":
                    oAddress.Name1 = oReader.GetString(I);
                    break;
                  case "organization":
                    oAddress.Name2 = oReader.GetString(I);
                    break;
                  case "street":
                    oAddress.Street = oReader.GetString(I);
                    break;
                  case "streetnumber":
                    oAddress.StreetNo = oReader.GetString(I);
                    break;
                  case "pccity":
                    oAddress.PostalCode = oReader.GetString(I);
                    break;
                  case "city":
                    oAddress.Location = oReader.GetString(I);
                    break;
                  case "pcpostbox":
                    oAddress.PostalCodePOBox = oReader.GetString(I);
                    break;
                  case "postbox":
                    oAddress.POBox = oReader.GetString(I);
                    break;
                  case "country":
                    oAddress.CountryCode = oReader.GetString(I);
                    break;
                  case "countycode":
                    oAddress.CountyCode = oReader.GetString(I);
                    break;
                  case "contacttitle":
                    oContact.Title = oReader.GetString(I);
                    break;
                  case "contactfirstname":
                    oContact.Firstname = oReader.GetString(I);
                    break;
                  case "contactlastname":
                    oContact.Lastname = oReader.GetString(I);
                    break;
                  // Empty strings add no communication entry. For example, a row with a blank fax
                  // column produces a contact with no FAX entry, while a non-empty phone column
                  // still adds a TEL entry.
                  case "phone":
                    string strTel = oReader.GetString(I);
                    if (strTel != null && strTel.Equals(String.Empty) == false)
                      oContact.AddCommunication(belravelComTypes.TEL, strTel);
                    break;
                  case "mobile":
                    string strMob = oReader.GetString(I);
                    if (strMob != null && strMob.Equals(String.Empty) == false)
                      oContact.AddCommunication(belravelComTypes.MOB, strMob);
                    break;
                  case "fax":
                    string strFax = oReader.GetString(I);
                    if (strFax != null && strFax.Equals(String.Empty) == false)
                      oContact.AddCommunication(belravelComTypes.FAX, strFax);
                    break;
                  case "email":
                    string strEmail = oReader.GetString(I);
                    if (strEmail != null && strEmail.Equals(String.Empty) == false)
                      oContact.AddCommunication(belravelComTypes.EMA, strEmail);
                    break;
                }
              }
            }
          }
        }
        finally
        {
          // Clean up
          if (oReader != null)
            oReader.Close();
          // Both the reader and the connection are closed explicitly here, because neither is
          // wrapped in a using block.
          oConn.Close();
        }
      }

      // Return value
      return oReturn;
    }
  }
}
