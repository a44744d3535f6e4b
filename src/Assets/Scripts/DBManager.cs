/*
 * Reads and writes game save progress in the MySQL table game_saves. The connection string comes
 * from the GAME_DB_CONNECTION environment variable and falls back to a built-in template. Each
 * query method opens a fresh connection when the current one is not Open, then runs a
 * parameterized command inside using blocks that dispose both the command and the connection. The
 * player's own row is keyed by a random id kept in PlayerPrefs: SaveProgress writes to that row,
 * and GetSave picks a random row belonging to someone else.
 */
using System;
using System.IO;
using UnityEngine;
using MySql.Data.MySqlClient;

namespace Assets.Scripts {
    public class DBManager {
        private string _connectionString = Environment.GetEnvironmentVariable("GAME_DB_CONNECTION") ??
            "Server=YOUR_DB_SERVER;Database=YOUR_DATABASE;Uid=YOUR_DB_USER;Pwd=YOUR_DB_PASSWORD;";
        /// <summary>
        /// Seconds each command may run, applied to every command before it executes.
        /// </summary>
        private int _commandTimeOut = 30;
        public MySqlConnection _connection;
        MySqlCommand cmd;
        MySqlDataReader rdr;
        MySqlError er;

        public DBManager() {
            _connection = new MySqlConnection(_connectionString);
        }

        public void Connect() {
            // Only IOException is swallowed; other failures from Open propagate to the caller.
            try { _connection.Open(); } catch (IOException){}
        }

        public void Disconnect() {
            if (_connection != null) {
                // Compares the state's name as text; any state other than Closed is closed before
                // disposal.
                if (_connection.State.ToString() != "Closed") {
                    _connection.Close();
                }
                _connection.Dispose();
            }
        }

        public string GetSaveById(int id) {
            string query = string.Empty;
            string progress = string.Empty;

            try {
                query = "select progress from game_saves where save_id = @saveId";
                // The using block below disposes the connection after each query, so later calls
                // find it not Open and build a new one here.
                if (_connection.State.ToString() != "Open") {
                    (_connection = new MySqlConnection(_connectionString)).Open();
                }

                using (_connection) { using (cmd = new MySqlCommand(query, _connection)) {
                    cmd.CommandTimeout = _commandTimeOut;
                    cmd.Parameters.AddWithValue("@saveId", id);
                    rdr = cmd.ExecuteReader();

                    // With several matching rows the last one read wins; no match leaves the empty
                    // string.
                    if (rdr.HasRows) { while (rdr.Read()) {
                        progress = rdr["progress"].ToString();
                    }}
                    rdr.Dispose();
                }}
                return progress;
            }

            catch (IOException) { return progress; }
        }

        public string GetSave() {
            // Fetched first so the player's own save is excluded from the random pick.
            int currentPlayerSaveId = GetPlayerSaveId();

            string query = string.Empty;
            string progress = string.Empty;

            try {
                // Limits rows to a bundle_version_code of at most 25 and lets the server pick one
                // at random; returns an empty string when no other save qualifies.
                query =
                    "select progress from game_saves where save_id <> @saveId" + 
                    " and bundle_version_code <= " + 25 + 
                    " ORDER BY RAND() limit 1";

                if (_connection.State.ToString() != "Open") {
                    (_connection = new MySqlConnection(_connectionString)).Open();
                }

                using (_connection) { using (cmd = new MySqlCommand(query, _connection)) {
                    cmd.CommandTimeout = _commandTimeOut;
                    cmd.Parameters.AddWithValue("@saveId", currentPlayerSaveId);
                    rdr = cmd.ExecuteReader();

                    if (rdr.HasRows) { while (rdr.Read()) {
                        progress = rdr["progress"].ToString();
                    }}
                    rdr.Dispose();
                }}
                return progress;
            }

            catch (IOException) { return progress; }
        }

        public void SaveProgress(int amountLivedDays, string progress) {
            int playerId = GetPlayerSaveId();

            string query = string.Empty;
            string hasRowQuery = string.Empty;

            bool hasRow = false;

            try {
                if (_connection.State.ToString() != "Open") {
                    (_connection = new MySqlConnection(_connectionString)).Open();
                }

                // count(*) always yields one row, so hasRow is true exactly when the player
                // already has a save.
                hasRowQuery = "select count(*) has_row from game_saves where save_id = @saveId";

                using (_connection) { using (cmd = new MySqlCommand(hasRowQuery, _connection)) {
                    cmd.CommandTimeout = _commandTimeOut;
                    cmd.Parameters.AddWithValue("@saveId", playerId);

                    rdr = cmd.ExecuteReader();

                    if (rdr.HasRows) {
                        while (rdr.Read()) {
                            hasRow = int.Parse(rdr["has_row"].ToString()) != 0 ? true : false;
                        }
                    }
                    rdr.Dispose();
                }}

                // Needed because the using block above disposed the connection used for the count.
                if (_connection.State.ToString() != "Open") {
                    (_connection = new MySqlConnection(_connectionString)).Open();
                }

                // Chooses insert for a first save and update afterward; both write 25 as
                // bundle_version_code.
                if (!hasRow) {
                    query = "insert into game_saves (amount_lived_days, progress, save_id, save_time, bundle_version_code) values (" +
                            "@amountLivedDays, @progress, @saveId, @saveTime, " +
                            25 + ")";
                }
                else {
                    query = "update game_saves set amount_lived_days = @amountLivedDays, " +
                            "progress = @progress , " +
                            "save_time = @saveTime, " +
                            "bundle_version_code = " + 25 + " " +
                            "where save_id = @saveId";
                }

                using (_connection) { using (cmd = new MySqlCommand(query, _connection)) {
                    cmd.CommandTimeout = _commandTimeOut;
                    cmd.Parameters.AddWithValue("@amountLivedDays", amountLivedDays);
                    cmd.Parameters.AddWithValue("@progress", progress);
                    cmd.Parameters.AddWithValue("@saveId", playerId);
                    // Save time is the local time, formatted as text.
                    cmd.Parameters.AddWithValue("@saveTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    // The reader is opened only to run the write and is disposed at once.
                    rdr = cmd.ExecuteReader();
                    rdr.Dispose();
                }}
            }

            catch (IOException) { }
        }

        /// <summary>
        /// Creates the player's id on first use: 0 means none yet, so a random value from 1 to
        /// Int32.MaxValue - 1 is stored and read back.
        /// </summary>
        private int GetPlayerSaveId() {
            int playerId = PlayerPrefs.GetInt("PlayerSaveId", 0);
            if (playerId == 0) {
                PlayerPrefs.SetInt("PlayerSaveId", UnityEngine.Random.Range(1, Int32.MaxValue));
                playerId = PlayerPrefs.GetInt("PlayerSaveId", 0);
            }
            return playerId;
        }
    }
}
