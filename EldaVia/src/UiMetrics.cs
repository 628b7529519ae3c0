/*
 * Holds named records of position, size, topmost and taskbar flags and a GridProps string, and
 * moves them between a MetricsDict in memory and the SQLite table itemMetrics. ReadMetricsDict
 * builds a MetricsDict from every row, creating the database and tables first when the file is
 * missing. Callers then read entries with GetMetric or GetFormLocationFromMetrics and record
 * changes with SetMetric. SaveMetricsDict writes every entry back, trying an insert first and
 * falling back to an update matched on name. Reading and saving share DbManage.cnMainConnection:
 * each opens it when needed and closes it in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EldaVia
{
    /// <summary>
    /// One named record of bounds and flags. Every constructor except the parameterless one sets
    /// all eight properties, and GridProps defaults to an empty string where no value is passed.
    /// </summary>
    public class UiMetric
    {
        internal string Name { get; set; }
        internal int Left { get; set; }
        internal int Top { get; set; }
        internal int Width { get; set; }
        internal int Height { get; set; }
        internal bool Topmost { get; set; }
        internal bool InTaskbar { get; set; }
        internal string GridProps { get; set; }
        /// <summary>
        /// Each get builds a new Point from Left and Top, so changing the returned struct does not
        /// touch the record. Assign the whole Location to move it.
        /// </summary>
        internal Point Location
        {
            get => new(Left, Top);
            set
            {
                Left = value.X;
                Top = value.Y;
            }
        }
        /// <summary>
        /// Like Location, each get builds a new Size from Width and Height, and the setter copies
        /// both values back.
        /// </summary>
        internal Size Size
        {
            get => new(Width, Height);
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }
        /// <summary>
        /// Leaves every property at its type default, so Name and GridProps stay null until they
        /// are assigned, as ReadMetricsDict does for each row.
        /// </summary>
        public UiMetric()
        {
        }

        public UiMetric(string p_name, string p_gridProps)
        {
            Name = p_name;
            Left = 0;
            Top = 0;
            Width = 0;
            Height = 0;
            Topmost = false;
            InTaskbar = false;
            GridProps = p_gridProps;
        }
        public UiMetric(string p_name, int p_left, int p_top, int p_width, int p_height, bool p_topmost, bool p_inTaskbar)
        {
            Name = p_name;
            Left = p_left;
            Top = p_top;
            Width = p_width;
            Height = p_height;
            Topmost = p_topmost;
            InTaskbar = p_inTaskbar;
            GridProps = "";
        }
        public UiMetric(string p_name, int p_left, int p_top, int p_width, int p_height, bool p_topmost, bool p_inTaskbar, string p_gridProps)
        {
            Name = p_name;
            Left = p_left;
            Top = p_top;
            Width = p_width;
            Height = p_height;
            Topmost = p_topmost;
            InTaskbar = p_inTaskbar;
            GridProps = p_gridProps;
        }
        public UiMetric(string p_name, Point p_location, Size p_size, bool p_topmost, bool p_inTaskbar)
        {
            Name = p_name;
            Left = p_location.X;
            Top = p_location.Y;
            Width = p_size.Width;
            Height = p_size.Height;
            Topmost = p_topmost;
            InTaskbar = p_inTaskbar;
            GridProps = "";
        }
        public UiMetric(string p_name, Point p_location, Size p_size, bool p_topmost, bool p_inTaskbar, string p_gridProps)
        {
            Name = p_name;
            Left = p_location.X;
            Top = p_location.Y;
            Width = p_size.Width;
            Height = p_size.Height;
            Topmost = p_topmost;
            InTaskbar = p_inTaskbar;
            GridProps = p_gridProps;
        }
        public UiMetric(string p_name, int p_left, int p_top, Size p_size, bool p_topmost, bool p_inTaskbar)
        {
            Name = p_name;
            Left = p_left;
            Top = p_top;
            Width = p_size.Width;
            Height = p_size.Height;
            Topmost = p_topmost;
            InTaskbar = p_inTaskbar;
            GridProps = "";
        }
        public UiMetric(string p_name, int p_left, int p_top, Size p_size, bool p_topmost, bool p_inTaskbar, string p_gridProps)
        {
            Name = p_name;
            Left = p_left;
            Top = p_top;
            Width = p_size.Width;
            Height = p_size.Height;
            Topmost = p_topmost;
            InTaskbar = p_inTaskbar;
            GridProps = p_gridProps;
        }
        /// <summary>
        /// Copies the form's current bounds and flags, taking Name from the form itself. GridProps
        /// is always empty here.
        /// </summary>
        public UiMetric(Form p_form)
        {
            Name = p_form.Name;
            Left = p_form.Left;
            Top = p_form.Top;
            Width = p_form.Width;
            Height = p_form.Height;
            Topmost = p_form.TopMost;
            InTaskbar = p_form.ShowInTaskbar;
            GridProps = "";
        }
    }

    /// <summary>
    /// The dictionary entries hold UiMetric values under their names, typed as object, so readers
    /// cast them back. ObjectInstance and Metrics are separate properties: the constructors set
    /// them but add no dictionary entry.
    /// </summary>
    public class MetricsDict : Dictionary<string, object>
    {
        public string ObjectInstance { get; set; }
        public UiMetric Metrics { get; set; }

        public MetricsDict()
        {
            ObjectInstance = "";
            Metrics = new UiMetric();
        }

        public MetricsDict(string p_key, UiMetric p_metrics)
        {
            ObjectInstance = p_key;
            Metrics = p_metrics;
        }
        public MetricsDict(string p_key, int p_left, int p_top, int p_width, int p_height, bool p_topmost, bool p_inTaskbar, string p_gridProps)
        {
            ObjectInstance = p_key;
            Metrics = new UiMetric(p_key, p_left, p_top, p_width, p_height, p_topmost, p_inTaskbar, p_gridProps);
        }
        /// <summary>
        /// All AddKeyWithValues overloads use Dictionary.Add, which throws ArgumentException if the
        /// key already exists. Use SetValue to overwrite an entry.
        /// </summary>
        public void AddKeyWithValues(string p_key, int p_left, int p_top, int p_width, int p_height, bool p_topmost, bool p_inTaskbar, string p_gridProps)
        {
            Add(p_key, new UiMetric(p_key, p_left, p_top, p_width, p_height, p_topmost, p_inTaskbar, p_gridProps));
        }
        public void AddKeyWithValues(string p_key, UiMetric p_metrics)
        {
            Add(p_key, p_metrics);
        }
        public void AddKeyWithValues(string p_key, Point p_point, Size p_size, bool p_topmost, bool p_inTaskbar, string p_gridProps)
        {
            Add(p_key, new UiMetric(p_key, p_point.X, p_point.Y, p_size.Width, p_size.Height, p_topmost, p_inTaskbar, p_gridProps));
        }
        /// <summary>
        /// The record's Name is p_key rather than the form's Name. SetMetric(MetricsDict, Form)
        /// instead keys by the form's Name.
        /// </summary>
        public void AddKeyWithValues(string p_key, Form p_form)
        {
            Add(p_key, new UiMetric(p_key, p_form.Left, p_form.Top, p_form.Width, p_form.Height, p_form.TopMost, p_form.ShowInTaskbar, ""));
        }
        /// <summary>
        /// The indexer replaces an existing entry or adds a new one, so SetValue does not fail on a
        /// duplicate key.
        /// </summary>
        public void SetValue(string p_key, UiMetric p_metrics)
        {
            this[p_key] = p_metrics;
        }
        public void SetValue(string p_key, Point p_location, Size p_size, bool p_topmost, bool p_inTaskbar, string p_gridProps)
        {
            this[p_key] = new UiMetric(p_key, p_location, p_size, p_topmost, p_inTaskbar, p_gridProps);
        }

    }

    internal class UiMetrics
    {
        /// <summary>
        /// These three values are captured from Program once, when the type is first initialized.
        /// The methods below read Program.DatabaseFile and DbManage.cnMainConnection directly.
        /// </summary>
        public static string exeDir = Program.StartupFolder;
        public static string dbFile = Program.DatabaseFile;
        public static string dbConnString = "Data Source=" + Program.DatabaseFile + ";Version=3;";

        /// <summary>
        /// Returns an empty MetricsDict when the table has no rows or when an exception is caught.
        /// If the failure happens partway through, the rows read before it stay in the result.
        /// </summary>
        internal static MetricsDict ReadMetricsDict()
        {
            // A missing file makes the code create the database and all tables before querying, so
            // the SELECT has a table to read on first run.
            if (!System.IO.File.Exists(Program.DatabaseFile))
            {
                DbManage.CreateDatabase();
                DbManage.CreateAllTables();
            }

            MetricsDict lstUiMetrics = [];
            UiMetric rowMetric;

            System.Data.SQLite.SQLiteCommand cmdSqlite = new(DbManage.cnMainConnection);
            cmdSqlite.CommandText = "SELECT * FROM itemMetrics;";

            try
            {
                // The connection is shared. It is opened only if it is not already open, but the
                // finally block below closes it in every case, even when a caller had it open.
                if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Open)
                {
                    DbManage.cnMainConnection.Open();
                }

                using (cmdSqlite)
                {
                    using System.Data.SQLite.SQLiteDataReader reader = cmdSqlite.ExecuteReader();

                    if (reader.HasRows)
                    {
                        while (reader.Read())
                        {
                            // Each column is read as object and converted. For example, a stored
                            // topmost of 1 becomes true through Convert.ToBoolean.
                            rowMetric = new UiMetric();
                            rowMetric.Name = (string)reader.GetFieldValue<object>("name");
                            rowMetric.Left = Convert.ToInt32(reader.GetFieldValue<object>("left"));
                            rowMetric.Top = Convert.ToInt32(reader.GetFieldValue<object>("top"));
                            rowMetric.Width = Convert.ToInt32(reader.GetFieldValue<object>("width"));
                            rowMetric.Height = Convert.ToInt32(reader.GetFieldValue<object>("height"));
                            rowMetric.Topmost = Convert.ToBoolean(reader.GetFieldValue<object>("topmost"));
                            rowMetric.InTaskbar = Convert.ToBoolean(reader.GetFieldValue<object>("inTaskbar"));
                            rowMetric.GridProps = Convert.ToString(reader.GetFieldValue<object>("gridProps"));
                            // Add throws on a second row with the same name. The catch below then
                            // ends reading, so later rows are skipped.
                            lstUiMetrics.Add(rowMetric.Name, rowMetric);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception type is caught here. The text goes to QuaneLio.InfoBox.Display
                // and the method still returns what was collected.
                QuaneLio.InfoBox.Display(ex.ToString(), "uim60");
            }
            finally
            {
                if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Closed)
                {
                    DbManage.cnMainConnection.Close();
                }
            }
            return lstUiMetrics;
        }
        /// <summary>
        /// Upserts every entry. A null dictionary is reported and nothing is written.
        /// </summary>
        internal static void SaveMetricsDict(MetricsDict p_objectMetrics)
        {
            if (p_objectMetrics == null)
            {
                QuaneLio.InfoBox.Display("no metrics file", "uim63");
                return;
            }

            using System.Data.SQLite.SQLiteCommand cmdSqliteInsert = new(DbManage.cnMainConnection);

            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@name"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@left"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@top"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@width"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@height"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@topmost"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@inTaskbar"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@gridProps"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@columnOrder"));

            using System.Data.SQLite.SQLiteCommand cmdSqliteUpdate = new(DbManage.cnMainConnection);

            cmdSqliteUpdate.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@name"));
            cmdSqliteUpdate.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@left"));
            cmdSqliteUpdate.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@top"));
            cmdSqliteUpdate.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@width"));
            cmdSqliteUpdate.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@height"));
            cmdSqliteUpdate.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@topmost"));
            cmdSqliteUpdate.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@inTaskbar"));
            cmdSqliteUpdate.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@gridProps"));
            cmdSqliteInsert.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@columnOrder"));

            try
            {
                if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Open)
                {
                    DbManage.cnMainConnection.Open();
                }
                foreach (KeyValuePair<string, object> kvp in p_objectMetrics)
                {
                    // The as cast yields null for a value that is not a UiMetric, and reading
                    // metric.Name then throws NullReferenceException. That exception is not caught
                    // by the SQLiteException handler, though finally still closes the connection.
                    var metric = kvp.Value as UiMetric;
                    cmdSqliteInsert.Parameters["@name"].Value = metric.Name;
                    cmdSqliteInsert.Parameters["@left"].Value = metric.Left;
                    cmdSqliteInsert.Parameters["@top"].Value = metric.Top;
                    cmdSqliteInsert.Parameters["@width"].Value = metric.Width;
                    cmdSqliteInsert.Parameters["@height"].Value = metric.Height;
                    cmdSqliteInsert.Parameters["@topmost"].Value = metric.Topmost;
                    cmdSqliteInsert.Parameters["@inTaskbar"].Value = metric.InTaskbar;
                    cmdSqliteInsert.Parameters["@gridProps"].Value = metric.GridProps;

                    cmdSqliteInsert.CommandText = "INSERT OR IGNORE INTO itemMetrics (name, left, top, width, height, topmost, inTaskbar, gridProps) " +
                                          "VALUES (@name, @left, @top, @width, @height, @topmost, @inTaskbar, @gridProps) ;";

                    // INSERT OR IGNORE reports 0 affected rows when SQLite skips the row because
                    // of a constraint conflict. That 0 is the signal to run the UPDATE instead.
                    int recordsInserted = cmdSqliteInsert.ExecuteNonQuery();

                    if (recordsInserted == 0)
                    {
                        cmdSqliteUpdate.Parameters["@name"].Value = metric.Name;
                        cmdSqliteUpdate.Parameters["@left"].Value = metric.Left;
                        cmdSqliteUpdate.Parameters["@top"].Value = metric.Top;
                        cmdSqliteUpdate.Parameters["@width"].Value = metric.Width;
                        cmdSqliteUpdate.Parameters["@height"].Value = metric.Height;
                        cmdSqliteUpdate.Parameters["@topmost"].Value = metric.Topmost;
                        cmdSqliteUpdate.Parameters["@inTaskbar"].Value = metric.InTaskbar;
                        cmdSqliteUpdate.Parameters["@gridProps"].Value = metric.GridProps;
                        // The UPDATE matches on name and rewrites every column, including setting
                        // name to the value it already has.
                        cmdSqliteUpdate.CommandText = "UPDATE itemMetrics SET name = @name, left = @left, top = @top, width = @width, height = @height, " +
                                            "topmost = @topmost, inTaskbar = @inTaskbar, gridProps = @gridProps WHERE name = @name;";
                        cmdSqliteUpdate.ExecuteNonQuery();
                    }
                }
            }
            catch (System.Data.SQLite.SQLiteException ex)
            {
                QuaneLio.InfoBox.Display(ex.ToString(), "Error uim116");
            }
            finally
            {
                if (DbManage.cnMainConnection.State != System.Data.ConnectionState.Closed)
                {
                    DbManage.cnMainConnection.Close();
                }
            }
        }
        /// <summary>
        /// When the key is missing, the default is stored and returned. When the collection is
        /// null, SetMetric reports the problem and the default is still returned.
        /// </summary>
        public static UiMetric GetMetric(MetricsDict p_metricsCollection, string p_key, UiMetric p_defaultMetric)
        {
            if (p_metricsCollection == null)
            {
                SetMetric(p_metricsCollection, p_defaultMetric);
                return p_defaultMetric;
            }

            if (!p_metricsCollection.ContainsKey(p_key))
            {
                SetMetric(p_metricsCollection, p_defaultMetric);
                return p_defaultMetric;
            }

            // storedMetric is the object held in the dictionary, so the adjusted Location is
            // written into the stored entry as well. Its Location becomes whatever
            // General.KeepOnScreen returns for the stored location and size.
            UiMetric storedMetric = (UiMetric)p_metricsCollection[p_key];
            storedMetric.Location = General.KeepOnScreen(storedMetric.Location, storedMetric.Size);
            return storedMetric;
        }
        /// <summary>
        /// Falls back to (100, 100) for a null collection or a missing key. Unlike GetMetric, the
        /// stored location is returned without passing through General.KeepOnScreen.
        /// </summary>
        public static Point GetFormLocationFromMetrics(MetricsDict p_metricsCollection, string p_key)
        {
            if (p_metricsCollection == null)
            {
                return new Point(100, 100);
            }

            if (!p_metricsCollection.ContainsKey(p_key))
            {
                return new Point(100, 100);
            }

            return ((UiMetric)p_metricsCollection[p_key]).Location;
        }
        /// <summary>
        /// Keys by p_metric.Name. The location goes through General.KeepOnScreen only when an entry
        /// with that name already exists, so a first-time record is stored as given.
        /// </summary>
        internal static void SetMetric(MetricsDict p_metricsCollection, UiMetric p_metric)
        {
            if (p_metricsCollection == null)
            {
                QuaneLio.InfoBox.Display("Cannot save form location", "uim140");
                return;
            }

            if (p_metricsCollection.ContainsKey(p_metric.Name))
            {
                p_metric.Location = General.KeepOnScreen(p_metric.Location, p_metric.Size);
                p_metricsCollection[p_metric.Name] = p_metric;
            }
            else
            {
                // Add is reached only when ContainsKey was false, so it cannot throw for a
                // duplicate key here.
                p_metricsCollection.AddKeyWithValues(p_metric.Name, p_metric);
            }
        }
        /// <summary>
        /// When the form's Name is already a key, the form itself is moved to the location
        /// General.KeepOnScreen returns. The snapshot is taken after that, so it records the
        /// adjusted position.
        /// </summary>
        internal static void SetMetric(MetricsDict p_metricsCollection, Form p_form)
        {
            if (p_metricsCollection == null)
            {
                QuaneLio.InfoBox.Display("Cannot save form location", "uim140");
                return;
            }

            if (p_metricsCollection.ContainsKey(p_form.Name))
            {
                p_form.Location = General.KeepOnScreen(p_form.Location, p_form.Size);
                p_metricsCollection[p_form.Name] = new UiMetric(p_form);
            }
            else
            {
                p_metricsCollection.AddKeyWithValues(p_form.Name, new UiMetric(p_form));
            }
        }
    }
    /// <summary>
    /// A plain record pairing a browser id and name with a file path. It has no behaviour beyond
    /// its two constructors.
    /// </summary>
    public class WebBrowser
    {
        public int BrowserId { get; set; }
        public string BrowserName { get; set; }
        public string FilePath { get; set; }
        public WebBrowser()
        {

        }
        public WebBrowser(int p_browserId, string p_browserName, string p_filePath)
        {
            BrowserId = p_browserId;
            BrowserName = p_browserName;
            FilePath = p_filePath;
        }
    }
}
