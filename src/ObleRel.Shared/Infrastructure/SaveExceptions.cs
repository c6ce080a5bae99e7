/*
 * Appends error reports to Exceptions.txt inside a log folder, creating that folder on demand.
 * Each entry opens with the four-part build string from VersionCheck and closes with a dashed
 * separator line, so entries can be told apart. Both overloads open the file in append mode and
 * dispose the writer at the end of each call.
 */
using System;
using System.IO;

namespace ObleRel.Shared.Infrastructure
{
    public class SaveExceptions
    {
        /// <summary>
        /// Default folder; the setter replaces it, and the getter creates whichever folder is
        /// current at that moment.
        /// </summary>
        private static string saveExceptionPath = @"C:\ObleRel";

        public static string SaveExceptionPath
        {
            get
            {
                // Checked on every read, so a folder removed while running is recreated before the
                // next write.
                if (!Directory.Exists(saveExceptionPath))
                {
                    Directory.CreateDirectory(saveExceptionPath);
                }
                return SaveExceptions.saveExceptionPath;
            }
            set { SaveExceptions.saveExceptionPath = value; }
        }

        /// <summary>
        /// place is written on its own line, which stays blank when the argument is omitted.
        /// </summary>
        public static void SaveToLog(Exception ex, string place = "")
        {
            var saveToLog = Path.Combine(SaveExceptionPath, "Exceptions.txt");
            using (var streamWriter = new StreamWriter(saveToLog, true))
            {
                streamWriter.WriteLine(VersionCheck.GetFullBuild);
                streamWriter.WriteLine(place);
                // The timestamp comes from DateTime.Now, so it is local time.
                streamWriter.WriteLine("Message :" + ex.Message + "<br/>" + Environment.NewLine + "StackTrace :" + ex.StackTrace + Environment.NewLine + "Date :" + DateTime.Now);
                streamWriter.WriteLine(Environment.NewLine + "-----------------------------------------------------------------------------" + Environment.NewLine);
            }
        }
        public static void SaveToLog(string errorText)
        {
            var saveToLog = Path.Combine(SaveExceptionPath, "Exceptions.txt");
            using (var streamWriter = new StreamWriter(saveToLog, true))
            {
                streamWriter.WriteLine(VersionCheck.GetFullBuild);
                streamWriter.WriteLine("Message :" + errorText + Environment.NewLine + "Date :" + DateTime.Now);
                streamWriter.WriteLine(Environment.NewLine + "-----------------------------------------------------------------------------" + Environment.NewLine);
            }
        }
    }
}
