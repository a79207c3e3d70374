/*
 * Mirrors the application's Properties.Settings into a per-user XML file in the shared folder's
 * xml subfolder, and loads it back at start-up. Setup creates the folder and may upgrade the
 * native settings. It then fills the settings from the XML through ReadSettings and hooks
 * SettingsSaving, so each save also runs WriteSettings. WriteSettings stores simple values as name
 * and text pairs in a "musoProperty" table, grid columns in "gridProperty", and the bookmark and
 * equivalence data as table copies. ReadSettings looks up the same table names and parses each
 * value back by its property's type name, and read and write failures are caught and logged.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Specialized;
using CustomFunctions;
using MP3db;
using muso = MP3db.MyMusic;


namespace Muso
{
    public class MusoSettings
    {
        /// <summary>
        /// The trailing separator matters because pxmlFile is built by plain concatenation: for
        /// user name "u" it becomes the xml folder path followed by "u_Settings.xml". Both values
        /// are computed once, when the class is first used.
        /// </summary>
        private static string xmlFolder = Path.Combine(muso.SharedMusoFolder, @"xml\");
        private static string pxmlFile = string.Format("{0}{1}_Settings.xml", xmlFolder, Environment.UserName);

        public static void Setup()
        {
            LogDebug.WriteLine("/// MusoSettings Setup");


            //-- perhaps create data folder
            if (!Directory.Exists(xmlFolder))
            {
                // Created before ReadSettings so that a first-run WriteSettings has a folder to
                // write the file into.
                Directory.CreateDirectory(xmlFolder);
            }

            //-- get high level settings
            try
            {
                // The flag is saved as false after upgrading, so earlier-version values are pulled
                // across only once per new version. Not under Mono, whose Upgrade blanks every
                // string setting when there is no earlier version.
                if (Properties.Settings.Default.UpgradeSettings && Type.GetType("Mono.Runtime") == null)
                {
                    LogDebug.WriteLine("/// . Upgrade native Settings");
                    Properties.Settings.Default.Upgrade();
                    Properties.Settings.Default.UpgradeSettings = false;
                    Properties.Settings.Default.Save();
                    LogDebug.WriteLine("/// . Upgraded native Settings");
                }
            }
            catch (Exception ex)
            {
                // A failed upgrade is only logged, and the XML values are still loaded next. They
                // replace the native values for every property the file lists.
                LogDebug.WriteLine("/// . Exception in upgrading navive settings " + ex.Message);
            }



            //---- Populate from xml
            ReadSettings();
            // From here on each Save of the native settings also rewrites the XML file. The
            // first-run write inside ReadSettings calls WriteSettings directly instead.
            Properties.Settings.Default.SettingsSaving += Default_SettingsSaving;
        }

        private static void Default_SettingsSaving(object sender, CancelEventArgs e)
        {
            LogDebug.WriteLine("/// MusoSettings Default_SettingsSaving");
            // The event's cancel flag is left alone, so the native save goes ahead once the XML
            // has been written.
            WriteSettings();
        }

        private static void ReadSettings()
        {
            // Counts the entries applied, for the log only. The catch below also logs it, so a
            // partial read shows how far it got.
            int iCount = 0;
            LogDebug.WriteLine("/// --------------------------------------------------------------------");
            LogDebug.WriteLine("/// MusoSettings ReadSettings");
            try
            {
                if (File.Exists(pxmlFile))
                {
                    LogDebug.WriteLine("/// . read from xml");
                    var ds = new DataSet();
                    ds.ReadXml(pxmlFile);

                    var s = Properties.Settings.Default;
                    // If the file has no "musoProperty" table, this lookup throws and the outer
                    // catch logs it. The grid, bookmark and equivalence tables are then not read
                    // either.
                    foreach (DataRow drRow in ds.Tables["musoProperty"].Rows)
                    {
                        try
                        {
                            var property = drRow["p"].ToString();
                            var val = drRow["v"].ToString();
                            // A row for a property no longer defined in the settings is skipped
                            // and not counted.
                            if (s.Properties[property] == null)
                            {
                                LogDebug.WriteLine("/// . Property {0} in xml no longer exists: skip", property);
                                continue;
                            }
                            var sp = s.Properties[property];

                            // Types are matched by their short name, and each value is parsed from
                            // the text form WriteSettings produced. For example, a Boolean written
                            // as "True" parses back to true.
                            if (sp.PropertyType.Name == "String")
                            {
                                s[property] = val;
                            }
                            else if (sp.PropertyType.Name == "Int32")
                            {
                                s[property] = Int32.Parse(val);
                            }
                            else if (sp.PropertyType.Name == "Boolean")
                            {
                                s[property] = bool.Parse(val);
                            }
                            else if (sp.PropertyType.Name == "Point")
                            {
                                // Point and Size are stored as two comma-separated integers, so
                                // "10,20" becomes Point(10, 20) here.
                                var parts = val.Split(',');
                                s[property] = new Point(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]));
                            }
                            else if (sp.PropertyType.Name == "Size")
                            {
                                var parts = val.Split(',');
                                s[property] = new Size(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]));
                            }
                            else if (sp.PropertyType.Name == "Decimal")
                            {
                                s[property] = Decimal.Parse(val);
                            }
                            else if (sp.PropertyType.Name == "Char")
                            {
                                s[property] = char.Parse(val);
                            }
                            else
                            {
                                LogDebug.WriteLine("/// . Skipped Unhandled type {0} {1}", property, sp.PropertyType.Name);
                                // Cancels the increment below so an unhandled type is not counted
                                // as read.
                                iCount--;
                            }
                            iCount++;
                        }
                        catch (Exception ex)
                        {
                            // A value that fails to parse loses only its own row, which is not
                            // counted, and the loop goes on with the next property.
                            LogDebug.WriteLine("/// . Exception reading property: {0}", ex.Message);
                        }
                    }

                    // Handle special tables: DataGridViewForm control and mru tables
                    try
                    {
                        if (ds.Tables["gridProperty"] != null)
                        {
                            // Each "owvc" row becomes one string of the column collection, in file
                            // order, and the collection replaces the whole setting.
                            var col = new StringCollection();
                            foreach (DataRow drRow in ds.Tables["gridProperty"].Rows)
                            {
                                col.Add(drRow["owvc"].ToString());

                            }
                            s["DataGridViewFormColumns"] = col;
                            iCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogDebug.WriteLine("/// . Exception reading gridcolumn collection: {0}", ex.Message);
                    }

                    if (ds.Tables["Bookmark"] != null)
                    {
                        var bdb = new BookmarkDB();
                        // Merging into a fresh typed table replaces the setting rather than adding
                        // to it. With MissingSchemaAction.Ignore, columns in the file that the
                        // typed table lacks are dropped.
                        bdb.Bookmark.Merge(ds.Tables["Bookmark"], true, MissingSchemaAction.Ignore);
                        s["mru"] = bdb;
                        iCount++;
                    }
                    if (ds.Tables["Equivalence"] != null)
                    {
                        var eq = new Equivalences();
                        eq.Equivalence.Merge(ds.Tables["Equivalence"], true, MissingSchemaAction.Ignore);
                        s["EquivalencePaths"] = eq;
                        iCount++;
                    }
                    // Both equivalence settings use the same table type, so this one is told apart
                    // by the table name "HQEquivalences" that WriteSettings gives its copy.
                    if (ds.Tables["HQEquivalences"] != null)
                    {
                        var eq = new Equivalences();
                        eq.Equivalence.Merge(ds.Tables["HQEquivalences"], true, MissingSchemaAction.Ignore);
                        s["HQEquivalencePaths"] = eq;
                        iCount++;
                    }


                    LogDebug.WriteLine("/// . read {0} settings", iCount);
                }
                else
                {
                    // If file doesnt exist write current settings
                    LogDebug.WriteLine("/// . Initiate First time Write:");
                    // On first run the current values, defaults included, are written out to
                    // create the file.
                    WriteSettings();
                    
                }
            }
            catch (Exception ex)
            {
                // Settings assigned before the failure stay assigned, and the rest keep their
                // native values.
                LogDebug.WriteLine("/// . exception reading settings: " + ex.Message);
                LogDebug.WriteLine("/// . read {0} settings", iCount);
            }
            LogDebug.WriteLine("/// --------------------------------------------------------------------");
        }

        private static void WriteSettings()
        {
            // Counts written entries for the log, including one for each separately added table.
            int iCount = 0;
            try
            {
                LogDebug.WriteLine("/// --------------------------------------------------------------------");
                LogDebug.WriteLine("/// MusoSettings.WriteSettings");

                var set = Properties.Settings.Default;

                // Note that if properties are added to the settings the datatypes need defining here
                var props = new DataTable("musoProperty");
                // Every value is stored as text, and ReadSettings converts it back by the
                // property's type.
                props.Columns.Add("p", Type.GetType("System.String"));
                props.Columns.Add("v", Type.GetType("System.String"));



                var gridProps = new DataTable("gridProperty");
                gridProps.Columns.Add("owvc", Type.GetType("System.String"));

                // Copy tables: if these are not copied, then wait handle and cross thread exceptions
                var mruBookmarks = Properties.Settings.Default.mru.Bookmark.Copy();
                // A null equivalence setting is replaced by an empty table of the same type, so
                // there is still a table to add to the DataSet below.
                var equivalences = Properties.Settings.Default.EquivalencePaths==null? new Equivalences().Equivalence.Copy() : Properties.Settings.Default.EquivalencePaths.Equivalence.Copy();
                var hqEquivalences = Properties.Settings.Default.HQEquivalencePaths == null ? new Equivalences().Equivalence.Copy() : Properties.Settings.Default.HQEquivalencePaths.Equivalence.Copy();

                // Both copies come from the same table type, and a DataSet cannot hold two tables
                // with the same name. The new name is also the one ReadSettings looks for.
                hqEquivalences.TableName = @"HQEquivalences";

                // Convert primitive types
                foreach (SettingsProperty property in set.Properties)
                {
                    try
                    {
                        // Instead handled separately, see below
                        if (property.Name == "DataGridViewFormColumns")
                        {
                            foreach (var sCol in Properties.Settings.Default.DataGridViewFormColumns)
                            {
                                gridProps.Rows.Add(sCol);
                            }
                            iCount++;
                        }
                        // Instead handled separately, see below
                        else if (property.Name == "EquivalencePaths" || property.Name == "mru")
                        {
                        }
                            //---- General
                        else if (property.PropertyType.Name == "Point")
                        {
                            // Written as "X,Y", the form that ReadSettings splits back apart.
                            var pt = (Point) set[property.Name];
                            props.Rows.Add(property.Name, pt.X + "," + pt.Y);
                            iCount++;
                        }
                        else if (property.PropertyType.Name == "Size")
                        {
                            var sz = (Size) set[property.Name];
                            props.Rows.Add(property.Name, sz.Width + "," + sz.Height);
                            iCount++;
                        }
                        else
                        {
                            // Everything else is stored through ToString, and a null value is
                            // written as an empty string.
                            props.Rows.Add(property.Name, set[property.Name] == null ? "" : set[property.Name].ToString());
                            iCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogDebug.WriteLine("/// . {0} write exception: {1}", property.Name, ex.Message);
                    }
                }

                // The table names become element names in the XML, which is how ReadSettings finds
                // each table again.
                var ds = new DataSet("MusoSettings") {Tables = {props, gridProps, mruBookmarks}};
                iCount++;
                ds.Tables.Add(equivalences);
                iCount++;
                ds.Tables.Add(hqEquivalences);
                iCount++;
                // WriteXml replaces the file's contents. No schema is written, so ReadSettings
                // infers the columns from the data.
                ds.WriteXml(pxmlFile);
            }
            catch (Exception ex)
            {
                // Any failure before WriteXml leaves the existing file as it was. The logged count
                // then shows how many entries had been prepared.
                LogDebug.WriteLine("/// . write exception {0}", ex.Message);
            }

            LogDebug.WriteLine("/// . wrote {0} settings", iCount);
            LogDebug.WriteLine("/// --------------------------------------------------------------------");
        }
    }
}
