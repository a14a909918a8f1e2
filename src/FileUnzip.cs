/*
 * Pulls single files out of two zip archives expected in the current directory: the Python program
 * goes into Temp, and the SDK's template tar goes to a given path. Each method shows an error and
 * returns false on any failure.
 */
using System;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using GWCustomAppGeneratorForSushiSensor.Properties;

namespace GWCustomAppGeneratorForSushiSensor
{
    public class FileUnzip
    {
        public static bool originalFile(PathInfo pathinfo)
        {
            try
            {
                using (var zipArchive = ZipFile.OpenRead("lorawan-app-connect-master.zip"))
                {
                    // First throws when no entry name ends with app-connect.py (case-insensitive),
                    // which lands in the catch. With several matches, the first in archive order
                    // wins.
                    var entry = zipArchive.Entries.Where(e => e.FullName.EndsWith("app-connect.py", StringComparison.OrdinalIgnoreCase)).First();
                    // ExtractToFile without the overwrite flag fails if the target exists, so Temp
                    // must have been emptied first.
                    entry.ExtractToFile(PathInfo.originalProgramPath);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.MasterUnzipErr + "\n\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }

        public static bool manifestFile(string templatePath)
        {
            try
            {
                using (var zipArchive = ZipFile.OpenRead("custom-app-sdk-12-12-2017.zip"))
                {
                    var entry = zipArchive.Entries.Where(e => e.FullName.EndsWith("AppTarTemplate.tar", StringComparison.OrdinalIgnoreCase)).First();
                    entry.ExtractToFile(templatePath);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.SDKUnzipErr + "\n\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }
    }
}
