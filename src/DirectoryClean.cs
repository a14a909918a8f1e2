/*
 * Empties the Temp working folder and the component output folder by deleting and recreating them.
 * Later steps extract and copy files without overwriting, which throws when a target already
 * exists, so this must run before each generation.
 */
using System;
using System.IO;
using System.Windows;
using GWCustomAppGeneratorForSushiSensor.Properties;

namespace GWCustomAppGeneratorForSushiSensor
{
    public class DirectoryClean
    {
        public static bool excute(PathInfo pathinfo, MainWindow mw)
        {
            try
            {
                // Deletion is recursive and removes everything left from a previous run.
                if (Directory.Exists(PathInfo.TempDirectory))
                {
                    Directory.Delete(PathInfo.TempDirectory, true);
                }
                Directory.CreateDirectory(PathInfo.TempDirectory);
                if (Directory.Exists(pathinfo.ComponentDirectory))
                {
                    Directory.Delete(pathinfo.ComponentDirectory, true);
                }
                Directory.CreateDirectory(pathinfo.ComponentDirectory);
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format(Resources.DelFolderErr, pathinfo.ComponentDirectory) + "\n\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }
    }
}
