using System.Data.SQLite;

namespace EldaVia.Tests;

public class StartTests
{
    [Fact]
    public void Start_on_a_fresh_data_folder_makes_the_database_its_tables_and_the_settings_row()
    {
        AppStart.Ensure();

        string dataFolder = Path.Combine(Environment.GetEnvironmentVariable("LOCALAPPDATA"), "EldaVia");
        Assert.True(Directory.Exists(dataFolder));
        Assert.True(File.Exists(Path.Combine(dataFolder, "EldaVia.db")));

        var tables = new List<string>();
        using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(dataFolder, "EldaVia.db") + ";Version=3;"))
        {
            connection.Open();
            using var reader = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table';", connection).ExecuteReader();
            while (reader.Read()) tables.Add(reader.GetString(0));
        }
        Assert.Subset(new HashSet<string>(tables), new HashSet<string> { "linkz", "linkzXtags", "tags", "ribbonSettings", "browsers", "itemMetrics", "settings" });

        // the basket's load made the settings row, which reads back
        Settings.BasketSize = 0;
        Assert.True(Settings.ReadSettingsFromDb());
        Assert.Equal(48, Settings.BasketSize);
        Assert.Equal(1, DbManage.GetRowCount("settings"));
        // a name joined to the start folder names a file in it (datafolder.txt is looked for so)
        Assert.True(File.Exists(Program.StartupFolder + Path.GetFileName(Application.ExecutablePath)));
    }

    [Fact]
    public void An_upgrade_that_cannot_add_a_column_keeps_the_old_build_so_it_is_tried_again()
    {
        AppStart.Ensure();
        Upgrade();      // a method of its own: DbManage's fields are made only after the start, not when this one is compiled
    }

    private static void Upgrade()
    {
        string oldDb = Path.Combine(Path.GetTempPath(), "old-" + Guid.NewGuid().ToString("N") + ".db");
        SQLiteConnection main = DbManage.cnMainConnection;
        DbManage.cnMainConnection = new SQLiteConnection("Data Source=" + oldDb + ";Version=3;");
        try
        {
            // an older database whose browsers table has no filePath yet: SQLite cannot add that UNIQUE column
            DbManage.OpenMainConnection("test");
            new SQLiteCommand("CREATE TABLE settings (userId INTEGER NOT NULL UNIQUE DEFAULT 0, currentBuild VARCHAR NOT NULL DEFAULT '2000-01-01 00:00:00');" +
                "INSERT INTO settings (userId) VALUES (0); CREATE TABLE browsers (browserId INTEGER PRIMARY KEY AUTOINCREMENT, browserName VARCHAR NOT NULL DEFAULT '');",
                DbManage.cnMainConnection).ExecuteNonQuery();
            DbManage.CloseMainConnection(true, "test");
            using var closer = AppStart.CloseMessages(200);      // the upgrade's error messages are modal

            Assert.False(DbStructure.UpdateDbStructure("2099-01-01 00:00:00"));
            Assert.Equal("2000-01-01 00:00:00", DbStructure.GetOldAppBuild());
        }
        finally
        {
            DbManage.CloseMainConnection(true, "test");
            DbManage.cnMainConnection = main;
        }
    }
}
