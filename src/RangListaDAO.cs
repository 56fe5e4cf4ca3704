/*
 * Stores and reads rank list entries. Each call opens its own connection through
 * DBAdapter.getConnection, which also creates the table if needed, and new rows get increasing ids
 * from AUTOINCREMENT.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

/// <summary>
/// The rank list ("rang lista") in DBAdapter's database.
/// </summary>
public class RangListaDAO {

    public void add(Rang rang) {
        using (SqliteConnection connection = DBAdapter.getConnection()) {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = "INSERT INTO rang_lista (nickname, score) VALUES (@nickname, @score)";
            command.Parameters.AddWithValue("@nickname", rang.Nickname);
            command.Parameters.AddWithValue("@score", rang.Score);
            command.ExecuteNonQuery();
        }
    }

    /// <summary>The best n entries, highest score first. Scores are compared as numbers.</summary>
    public List<Rang> getFirstN(int n) {
        List<Rang> rangLista = new List<Rang>();
        using (SqliteConnection connection = DBAdapter.getConnection()) {
            SqliteCommand command = connection.CreateCommand();
            // Without the CAST, the text scores would sort "900" above "1000". Equal scores keep
            // the order they were added in, and in SQLite a negative n returns every row.
            command.CommandText = "SELECT nickname, score FROM rang_lista ORDER BY CAST(score AS INTEGER) DESC, id LIMIT @n";
            command.Parameters.AddWithValue("@n", n);
            using (SqliteDataReader reader = command.ExecuteReader()) {
                while (reader.Read()) {
                    rangLista.Add(new Rang(reader.GetString(0), reader.GetString(1)));
                }
            }
        }
        return rangLista;
    }
}
