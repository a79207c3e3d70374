/*
 * Checks three helpers from CustomFunctions: a reversible encoding of file paths, writing and
 * reading a data set as a compressed file, and a sort key that orders names by the numbers in
 * them. Each test builds its own input and shares no state with the others. Only the data set test
 * touches the disk, in a uniquely named temp file that it deletes afterwards.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using CustomFunctions;
using Xunit;

namespace Muso.Tests
{
    public class CustomFunctionsTests
    {
        /// <summary>
        /// A small typed data set, standing for the program's own.
        /// </summary>
        public class SmallDB : DataSet
        {
            public SmallDB()
            {
                DataSetName = "SmallDB";
                DataTable t = Tables.Add("Track");
                t.Columns.Add("FullPath", typeof(string));
                t.Columns.Add("Duration", typeof(TimeSpan));
            }
        }

        [Fact]
        public void SQEncodeAndSQDecodeRoundTripAPath()
        {
            // The path holds spaces, a colon and non-ASCII letters; each must be gone from the
            // encoded form yet come back on decoding.
            string path = @"C:\My Music\Björk: Homogenic\01 Jóga.flac";

            string encoded = myFormatting.SQEncode(path);

            Assert.DoesNotContain(" ", encoded);
            Assert.DoesNotContain(":", encoded);
            Assert.DoesNotContain("ö", encoded);
            Assert.Equal(path, myFormatting.SQDecode(encoded));
        }

        [Fact]
        public void CompressedDatasetReadsBackAsItsTypedClass()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            try
            {
                SmallDB db = new SmallDB();
                // Two hundred rows of near-identical text give the compression something to work
                // on for the size check below.
                for (int i = 0; i < 200; i++)
                {
                    db.Tables["Track"].Rows.Add("/music/Album/" + i + " Track.flac", TimeSpan.FromSeconds(i));
                }

                Datasets.WriteCompressedDataset(db, file);
                DataSet back = Datasets.ReadCompressedDataset(file);

                byte[] bytes = File.ReadAllBytes(file);
                // 0x1f 0x8b are the gzip magic bytes, so the file is gzip and not plain XML.
                Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { bytes[0], bytes[1] });
                StringWriter xml = new StringWriter();
                db.WriteXml(xml);
                Assert.True(bytes.Length < xml.ToString().Length / 4);
                // IsType needs the exact type, so reading must rebuild a SmallDB, not a bare
                // DataSet.
                SmallDB typed = Assert.IsType<SmallDB>(back);
                Assert.Equal(200, typed.Tables["Track"].Rows.Count);
                Assert.Equal("/music/Album/7 Track.flac", typed.Tables["Track"].Rows[7]["FullPath"]);
                Assert.Equal(TimeSpan.FromSeconds(7), typed.Tables["Track"].Rows[7]["Duration"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AlphaNumericSortKeyOrdersNumbersByValue()
        {
            SortedList list = new SortedList();
            list.Add(GenericFunctions.AlphaNumericSortKey("Track 10.jpg"), "Track 10.jpg");
            list.Add(GenericFunctions.AlphaNumericSortKey("Track 2.jpg"), "Track 2.jpg");

            // An ordinal string order would put "Track 10" first, since '1' sorts before '2'; the
            // key must compare 2 and 10 as numbers.
            Assert.Equal("Track 2.jpg", list.GetByIndex(0));
            Assert.Equal("Track 10.jpg", list.GetByIndex(1));
        }

        [Fact]
        public void AlphaNumericSortKeyKeepsZeroPaddedNamesApart()
        {
            // Equal keys would make SortedList.Add throw on the second name, so "02" and "2" need
            // distinct keys.
            Assert.NotEqual(GenericFunctions.AlphaNumericSortKey("Track 02.jpg"), GenericFunctions.AlphaNumericSortKey("Track 2.jpg"));
        }
    }
}
