using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The shops' SQLite database. It works on a copy of the shipped file in the persistent data folder,
/// made when there is none, and opens itself again when a query comes after CloseDB.
/// </summary>
public class Database : MonoBehaviour {
	public SqliteDataReader windowReader;
	public SqliteDataReader carReader;

	private string fileName = "DR.db";
	private SqliteConnection connection;

	public void OpenDB (string file) {
		fileName = file;
		string path = Path.Combine (Application.persistentDataPath, file);
		if (!File.Exists (path)) {
			File.Copy (Path.Combine (Application.streamingAssetsPath, file), path);
		}
		connection = new SqliteConnection ("Data Source=" + path);
		connection.Open ();
	}

	public SqliteDataReader BasicQuery (string query) {
		return Command (query).ExecuteReader ();
	}

	public void ExecuteSQL (string query) {
		Command (query).ExecuteNonQuery ();
	}

	public void CloseDB () {
		connection.Close ();
		connection = null;
	}

	SqliteCommand Command (string query) {
		if (connection == null) {
			OpenDB (fileName);
		}
		SqliteCommand command = connection.CreateCommand ();
		command.CommandText = query;
		return command;
	}
}
