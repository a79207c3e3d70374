using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace CustomFunctions
{
    public static class Datasets
    {
        /// <summary>
        /// Writes the data set GZip-compressed: its type name, then its XML with the schema.
        /// </summary>
        public static void WriteCompressedDataset(DataSet ds, string path)
        {
            using (FileStream fs = File.Create(path))
            using (GZipStream zip = new GZipStream(fs, CompressionMode.Compress))
            {
                using (BinaryWriter bw = new BinaryWriter(zip, Encoding.UTF8, true))
                {
                    bw.Write(ds.GetType().AssemblyQualifiedName);
                }
                ds.WriteXml(zip, XmlWriteMode.WriteSchema);
            }
        }

        /// <summary>
        /// Reads a file written by WriteCompressedDataset into a new data set of the type it was
        /// written from, e.g. a typed data set.
        /// </summary>
        public static DataSet ReadCompressedDataset(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (GZipStream zip = new GZipStream(fs, CompressionMode.Decompress))
            {
                string typeName;
                using (BinaryReader br = new BinaryReader(zip, Encoding.UTF8, true))
                {
                    typeName = br.ReadString();
                }
                DataSet ds = (DataSet)Activator.CreateInstance(Type.GetType(typeName, true));
                // A typed data set has its tables already, and a second schema would clash with them.
                ds.ReadXml(zip, (ds.Tables.Count > 0) ? XmlReadMode.IgnoreSchema : XmlReadMode.ReadSchema);
                return ds;
            }
        }

        /// <summary>
        /// Writes each table with its row count to the log, and with rows true every row's values.
        /// </summary>
        public static void DumpDataSet(DataSet ds, string label, bool rows)
        {
            LogDebug.WriteLine("DataSet {0} ({1}): {2} tables", label, ds.DataSetName, ds.Tables.Count);
            foreach (DataTable table in ds.Tables)
            {
                LogDebug.WriteLine(". {0}: {1} rows", table.TableName, table.Rows.Count);
                if (!rows) { continue; }
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        LogDebug.WriteLine(". . (deleted)");
                        continue;
                    }
                    LogDebug.WriteLine(". . " + string.Join(" | ", Array.ConvertAll(row.ItemArray, v => Convert.ToString(v))));
                }
            }
        }
    }
}
