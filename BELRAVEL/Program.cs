/*
 * Opens a fixed SQLite database file, turns on foreign key enforcement for this connection, and
 * reads the AddressID of the most recently modified address of type "OW".
 */
using System;
using Devart.Data.SQLite;

using Torrilix.Utilities.BRITETEC.BELRAVEL;

namespace Torrilix.Utilities {
    class Program {
        static void Main(string[] args) {

            string connectionString = "Data Source=\"C:\\Documents and Settings\\user_a\\Application Data\\torrilix\\BELRAVEL\\database.db3\";";

            SQLiteConnection connection = new SQLiteConnection(connectionString);
            connection.Open();

            SQLiteCommand foreignKeysCommand = new SQLiteCommand("PRAGMA foreign_keys = ON", connection);
            foreignKeysCommand.ExecuteNonQuery();
                
            connection.Open();

            SQLiteCommand selectOWCommand = new SQLiteCommand("SELECT AddressID FROM Addresses WHERE Type = :type ORDER BY ModifiedOn DESC LIMIT 1", connection);
            selectOWCommand.Parameters.AddWithValue("type", "OW");
            object scalar = selectOWCommand.ExecuteScalar();
            // ExecuteScalar gives null when no row matches, which leaves id null.
            int? id = scalar == null ? (int?)null : Convert.ToInt32(scalar);

        }



    }
}
