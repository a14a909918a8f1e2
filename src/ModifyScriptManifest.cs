/*
 * Produces the package files that sit beside the Python program. The SDK's AppTarTemplate.tar is
 * pulled from its zip into Temp and untarred. The template Start script and manifest.json are then
 * rewritten with the component name and saved into the component folder, and Install, both licence
 * texts and a fresh status.json are added there. The steps run in this fixed order because each
 * later one reads what an earlier one extracted, and the first failure shows its message and ends
 * the sequence.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using ICSharpCode.SharpZipLib.Tar;
using GWCustomAppGeneratorForSushiSensor.Properties;

namespace GWCustomAppGeneratorForSushiSensor
{
    public class ModifyScriptManifest
    {
        /// <summary>
        /// Compile-time constants under Temp: Temp\AppTarTemplate.tar and its extraction folder
        /// Temp\AppTarTemplate.
        /// </summary>
        const string templateTarPath = PathInfo.TempDirectory + "\\" + "AppTarTemplate.tar";
        const string templateDirectory = PathInfo.TempDirectory + "\\" + "AppTarTemplate";

        public static bool excute(PathInfo pathinfo, MainWindow mw)
        {
            if(!FileUnzip.manifestFile(templateTarPath))
            {
                return false;
            }
            if(!templateArchive())
            {
                return false;
            }
            if(!modifyStartScript(pathinfo))
            {
                return false;
            }
            if(!modifyManifest(pathinfo, mw))
            {
                return false;
            }
            try
            {
                // File.Copy without overwrite throws if the target exists, which is why the
                // component folder is emptied beforehand. A failure in createStatusFile is also
                // reported with the copy error message.
                File.Copy(templateDirectory + "\\" + "Install", pathinfo.ComponentDirectory + "\\" + "Install");
                // The licence texts come from a CustomAppLicense folder relative to the
                // executable's directory.
                File.Copy("CustomAppLicense\\LICENSE_EN.txt", pathinfo.ComponentDirectory + "\\LICENSE_EN.txt");
                File.Copy("CustomAppLicense\\LICENSE_JP.txt", pathinfo.ComponentDirectory + "\\LICENSE_JP.txt");
                createStatusFile(pathinfo);
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.CopyInstallErr + "\n\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }

        static bool templateArchive()
        {
            try
            {
                using (FileStream fs = File.OpenRead(templateTarPath))
                {
                    using (TarArchive tarArchive = TarArchive.CreateInputTarArchive(fs))
                    {
                        tarArchive.ExtractContents(templateDirectory);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.TemplateUnzipErr + "\n\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }

        static bool modifyStartScript(PathInfo pathinfo)
        {
            string text = "";
            try
            {
                using (StreamReader reader = new StreamReader(templateDirectory + "\\" + "Start"))
                {
                    text = reader.ReadToEnd();
                }
                // Each Replace needs an exact text match, including the \n line endings in the
                // patterns; a template that differs leaves that line unchanged without error.
                text = text.Replace("NAME=\"YOUR-APP-NAME\"", "NAME=\"" + pathinfo.ComponentDirectory + "\"");
                // DAEMON becomes the bare script name, e.g. MyApp.py, instead of the
                // $APP_DIR-based path.
                text = text.Replace("DAEMON=\"$APP_DIR/YOUR-APP-NAME\"", "DAEMON=\"" + pathinfo.CustomAppName + "\"");
                text = text.Replace("DAEMON_ARGS=\"--SOME-ARGUMENT\"\n", "");
                // Dropping the trailing backslash ends the start command's line continuation. This
                // is needed because the following line holding -- "$DAEMON_ARGS" is removed next.
                text = text.Replace("--startas \"$DAEMON\" \\", "--startas \"$DAEMON\"");
                text = text.Replace("                      -- \"$DAEMON_ARGS\"\n", "");
                using (StreamWriter writer = new StreamWriter(pathinfo.ComponentDirectory + "\\" + "Start"))
                {
                    writer.Write(text);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.WriteStartErr + "\n\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }

        static bool modifyManifest(PathInfo pathinfo, MainWindow mw)
        {
            try
            {
                string text = "";
                using (StreamReader reader = new StreamReader(templateDirectory + "\\" + "manifest.json"))
                {
                    text = reader.ReadToEnd();
                }
                // Values go into JSON strings without escaping; CheckInput's name rules allow only
                // letters, digits, underscores and hyphens, so none need it.
                text = text.Replace("\"AppName\": \"Application Name\"", "\"AppName\": \"" + mw.ComponentName.Text + "\"");
                text = text.Replace("\"AppVersion\": \"Application Version\"", "\"AppVersion\": \"2.01.01\"");
                text = text.Replace("\"AppDescription\": \"Descpription to be displayed on DeviceHQ\"", "\"AppDescription\": \"" + pathinfo.ComponentDirectory + "\"");
                text = text.Replace("\"AppVersionNotes\":\"Any applicable notes for this version of the app.\"", "\"AppVersionNotes\":\"" + pathinfo.ComponentDirectory + "\"");
                using (StreamWriter writer = new StreamWriter(pathinfo.ComponentDirectory + "\\" + "manifest.json"))
                {
                    writer.Write(text);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.WriteManifestErr + "\n\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }

        static void createStatusFile(PathInfo pathinfo)
        {
            using (FileStream stream = File.Create(pathinfo.ComponentDirectory + "\\status.json"))
            {
                // The initial status has pid 0 and a fixed description, written as UTF-8 bytes.
                Byte[] file = new UTF8Encoding().GetBytes("{\"pid\": 0,\"AppInfo\": \"Custom App for Sushi Sensor\"}");
                stream.Write(file, 0, file.Length);
            }
        }
    }
}
