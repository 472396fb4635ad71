using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SelroLor.Datanorm.Satz;

namespace SelroLor.Datanorm
{
    internal class DataNormParseException : Exception
    {
        public DataNormParseException(string pErrorMessage)
            : base(pErrorMessage)
        { }
    }

    public static class DataNormParser
    {
        /// <summary>
        /// Code page 850 is used for both reading and writing, so exported files round-trip through
        /// the parser. .NET serves the code pages only through their provider.
        /// </summary>
        internal static Encoding encoding = CodePagesEncodingProvider.Instance.GetEncoding(850);

        public static IEnumerable<DataNormSatz> ParseFiles(string pFolderPath)
        {
            // Article files named DATANORM.* and product-group files *.WRG are read from the same
            // folder.
            var lFiles = Directory.GetFiles(pFolderPath, "DATANORM.*").ToList();
            lFiles.AddRange(Directory.GetFiles(pFolderPath, "*.WRG").Except(lFiles));

            // daten sind sogar für 4-5000 artikel sehr schnell verfügbar (<200 ms)
            // erst ab ca. 440,000 artikel (100 MB datei, 6 sec) .AsParallel() bringt eine verbesserung.
            return lFiles.AsParallel().SelectMany(ParseFile).ToList();
        }

        /// <summary>
        /// A file missing between listing and reading yields nothing instead of throwing. Each file
        /// gets its own row parser.
        /// </summary>
        private static IEnumerable<DataNormSatz> ParseFile(string pFilePath)
        {
            if (File.Exists(pFilePath))
            {
                var lLines = File.ReadLines(pFilePath, encoding);
                var lDataNormParser = new DataNormRowParser();
                foreach (var lLine in lLines)
                {
                    var lParserResult = lDataNormParser.ParseLine(lLine);
                    if (lParserResult != null)
                    {
                        yield return lParserResult;
                    }
                }
            }
        }
    }
}
