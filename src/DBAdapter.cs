/*
 * Opens a fresh connection to game.db for each use and makes sure both tables exist first, so no
 * separate setup step has to run before any read or write. The settings are a single row with id
 * 1: update writes the whole row with INSERT OR REPLACE, and get reads it back or returns null
 * while no row exists. Each caller disposes the connection it gets from getConnection.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The game's one SQLite database, in the folder Unity keeps such files. Its tables are created
/// when they are missing. Settings are one row.
/// </summary>
public class DBAdapter {

    public static SqliteConnection getConnection() {
        // Microsoft.Data.Sqlite's default mode creates the file if it is missing, and Open must
        // come before the command below can run.
        SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "game.db"));
        connection.Open();
        SqliteCommand command = connection.CreateCommand();
        // Both statements run from one command text. IF NOT EXISTS does nothing for a table that
        // already exists, so a column added here never reaches an existing table.
        command.CommandText =
            "CREATE TABLE IF NOT EXISTS settings (id INTEGER PRIMARY KEY, hardcore_mode INTEGER, allow_duplicates INTEGER, " +
            "enable_sound INTEGER, sprite_set INTEGER, unlocked_sprite_sets_num INTEGER, chosen_placeable_objects_num INTEGER, " +
            "min_placeable_objects_num INTEGER, max_placeable_objects_num INTEGER, chosen_slots_num INTEGER, " +
            "min_slots_num INTEGER, max_slots_num INTEGER);" +
            "CREATE TABLE IF NOT EXISTS rang_lista (id INTEGER PRIMARY KEY AUTOINCREMENT, nickname TEXT, score TEXT);";
        command.ExecuteNonQuery();
        return connection;
    }

    public static class SettingsDataDAOcustom {

        /// <summary>The saved settings, or null before the first save.</summary>
        public static Settings get() {
            // The using blocks close the reader and the connection on both returns, the null one
            // included.
            using (SqliteConnection connection = getConnection()) {
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = "SELECT hardcore_mode, allow_duplicates, enable_sound, sprite_set, unlocked_sprite_sets_num, " +
                    "chosen_placeable_objects_num, min_placeable_objects_num, max_placeable_objects_num, chosen_slots_num, " +
                    "min_slots_num, max_slots_num FROM settings WHERE id = 1";
                using (SqliteDataReader reader = command.ExecuteReader()) {
                    if (!reader.Read()) {
                        return null;
                    }
                    // Ordinals follow the SELECT list, not the table's column order. GetBoolean
                    // reads the 0 or 1 stored for each flag.
                    return new Settings {
                        HardcoreMode = reader.GetBoolean(0),
                        AllowDuplicates = reader.GetBoolean(1),
                        EnableSound = reader.GetBoolean(2),
                        SpriteSet = reader.GetInt32(3),
                        UnlockedSpriteSetsNum = reader.GetInt32(4),
                        ChosenPlaceableObjectsNum = reader.GetInt32(5),
                        MinPlaceableObjectsNum = reader.GetInt32(6),
                        MaxPlaceableObjectsNum = reader.GetInt32(7),
                        ChosenSlotsNum = reader.GetInt32(8),
                        MinSlotsNum = reader.GetInt32(9),
                        MaxSlotsNum = reader.GetInt32(10)
                    };
                }
            }
        }

        public static void update(Settings settings) {
            using (SqliteConnection connection = getConnection()) {
                SqliteCommand command = connection.CreateCommand();
                // VALUES is positional, so its order must match the columns of CREATE TABLE above.
                // The fixed id 1 makes each call replace the one row instead of adding a second.
                command.CommandText = "INSERT OR REPLACE INTO settings VALUES (1, @hardcore, @duplicates, @sound, @set, @unlocked, " +
                    "@chosenPlaceables, @minPlaceables, @maxPlaceables, @chosenSlots, @minSlots, @maxSlots)";
                // Booleans are bound as the integers 0 and 1, which get's GetBoolean reads back.
                command.Parameters.AddWithValue("@hardcore", settings.HardcoreMode);
                command.Parameters.AddWithValue("@duplicates", settings.AllowDuplicates);
                command.Parameters.AddWithValue("@sound", settings.EnableSound);
                command.Parameters.AddWithValue("@set", settings.SpriteSet);
                command.Parameters.AddWithValue("@unlocked", settings.UnlockedSpriteSetsNum);
                command.Parameters.AddWithValue("@chosenPlaceables", settings.ChosenPlaceableObjectsNum);
                command.Parameters.AddWithValue("@minPlaceables", settings.MinPlaceableObjectsNum);
                command.Parameters.AddWithValue("@maxPlaceables", settings.MaxPlaceableObjectsNum);
                command.Parameters.AddWithValue("@chosenSlots", settings.ChosenSlotsNum);
                command.Parameters.AddWithValue("@minSlots", settings.MinSlotsNum);
                command.Parameters.AddWithValue("@maxSlots", settings.MaxSlotsNum);
                command.ExecuteNonQuery();
            }
        }
    }
}
