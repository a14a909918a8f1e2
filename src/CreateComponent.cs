/*
 * Packs the top-level files of the component directory into a gzip-compressed tar that is named
 * after that directory and placed beside it. It runs last in the generation sequence, after the
 * script, Start, manifest, Install, licence and status files have been written there.
 */
using System;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using System.Linq;
using System.IO;
using System.Windows;
using GWCustomAppGeneratorForSushiSensor.Properties;

namespace GWCustomAppGeneratorForSushiSensor
{
    public class CreateComponent
    {
        public static bool excute(PathInfo pathinfo)
        {
            string archivePath = pathinfo.ComponentDirectory + ".tar.gz";
            try
            {
                using (Stream outStream = new FileStream(archivePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (GZipOutputStream gzipStream = new GZipOutputStream(outStream))
                    {
                        // Level 1 favours speed over size on SharpZipLib's 0 to 9 scale.
                        gzipStream.SetLevel(1);
                        using (TarArchive tarStream = TarArchive.CreateOutputTarArchive(gzipStream))
                        {
                            // Only files directly in the directory are added, and each entry name
                            // is cut to the bare file name so the archive has no folder prefix.
                            Directory.EnumerateFiles(pathinfo.ComponentDirectory).ToList()
                                .ForEach(x =>
                                {
                                    TarEntry tarEntry = TarEntry.CreateEntryFromFile(x);
                                    tarEntry.Name = Path.GetFileName(x);
                                    tarStream.WriteEntry(tarEntry, false);
                                });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A partial archive would make every retry fail the existing-archive check.
                if (File.Exists(archivePath))
                {
                    File.Delete(archivePath);
                }
                MessageBox.Show(Resources.CreateComponentErr + "\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }
    }
}
