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
    }
}
