/*
 * Builds the customised Python program from the extracted app-connect.py. An edit list is loaded
 * from SushiCustomAppModifyData.xml, and two generated Add items carrying the form's AppEUI,
 * credentials and URL are appended to it. Each Item is applied to the program text in document
 * order, and the result is written into the component folder as the .py file. Edits are plain text
 * substitutions keyed on a marker line, each wrapped in a timestamped comment block.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using GWCustomAppGeneratorForSushiSensor.Properties;

namespace GWCustomAppGeneratorForSushiSensor
{
    public class ModifyMainProgram
    {
        public static bool Excute(PathInfo pathinfo, MainWindow mw)
        {
            // This read is outside any try, so a missing Temp file throws up to the button
            // handler's catch.
            string original = ReadProgramText();
            XElement xml = ReadModifyXML(mw);
            if(xml==null)
            {
                return false;
            }
            if(!CreateCustomAppProgram(original, xml, pathinfo))
            {
                return false;
            }
            return true;
        }

        static string ReadProgramText()
        {
            string text = "";
            using (StreamReader reader = new StreamReader(PathInfo.originalProgramPath))
            {
                text = reader.ReadToEnd();
            }
            return text;
        }

        static XElement ReadModifyXML(MainWindow mw)
        {
            string appEUI = AppEUIChecker.formatAppEUI(mw.AppEUI.Text);

            // The four-space indentation matches the marker line, so these assignments land in the
            // same Python block right after default_app is parsed.
            string code =
                "    default_app[\"enabled\"] = True\n" +
                "    default_app[\"options\"][\"apikey\"] = \"\"\n" +
                "    default_app[\"options\"][\"check_hostname\"] = False\n" +
                "    default_app[\"options\"][\"client_cert\"] = \"\"\n" +
                "    default_app[\"options\"][\"server_cert\"] = \"\"\n";
            code += "    default_app[\"eui\"] = \"" + appEUI + "\"\n";
            // Only double quotes are escaped for the Python literal; backslashes were already
            // refused by CheckInput.
            code += "    default_app[\"options\"][\"password\"] = \"" + mw.Password.Text.Replace("\"", "\\\"") + "\"\n";
            code += "    default_app[\"options\"][\"username\"] = \"" + mw.UserName.Text.Replace("\"", "\\\"") + "\"\n";
            code += "    default_app[\"url\"] = \"" + mw.ServerAddress.Text.Replace("\"", "\\\"") + "\"\n";
            string codeBasicAuthorization = "";
            if (mw.BasicAuthorizationCheck.IsChecked == true)
            {
                // The value is Base64 of user:password in ASCII, e.g. user a with password b gives
                // "YTpi"; when the box is unchecked the script gets None instead.
                string text = mw.UserName.Text + ":" + mw.Password.Text;
                text = Convert.ToBase64String(Encoding.GetEncoding("ASCII").GetBytes(text));
                codeBasicAuthorization += "userAndPass = \"" + text + "\"\n";
            }
            else
            {
                codeBasicAuthorization += "userAndPass = None\n";
            }
            try
            {
                // Generated items are appended after the file's own items, so they are applied
                // last.
                XElement result = XElement.Load("SushiCustomAppModifyData.xml");
                XElement item = new XElement("Item",
                                new XElement("Type", "Add"),
                                new XElement("Comment", "Default App overwrite"),
                                new XElement("Mark", "    default_app = json.loads(output)"),
                                new XElement("Lines", code)
                                );
                result.Add(item);
                item = new XElement("Item",
                                new XElement("Type", "Add"),
                                new XElement("Comment", "Basic Auth setting"),
                                new XElement("Mark", "downlink_query_interval = 30"),
                                new XElement("Lines", codeBasicAuthorization)
                                );
                result.Add(item);
                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.XMLReadErr + "\n\n" + e.Message, Resources.Error);
                return null;
            }
        }

        static bool CreateCustomAppProgram(string original, XElement xml, PathInfo pathinfo)
        {
            foreach (XElement item in xml.Elements("Item"))
            {
                // An Item without a Type element throws here. An unknown Type stops the method
                // before anything is written.
                switch (item.Element("Type").Value)
                {
                    case "Add":
                        original = AddCustomApp(original, item);
                        break;
                    case "Replacement":
                        original = ReplaceCustomApp(original, item);
                        break;
                    default:
                        MessageBox.Show(Resources.XMLErr, Resources.Error);
                        return false;
                }
            }
            try
            {
                // Writes MyApp\MyApp.py for component MyApp; the folder exists because
                // DirectoryClean recreated it.
                using (StreamWriter writer = new StreamWriter(pathinfo.ComponentDirectory+"\\"+pathinfo.CustomAppName))
                {
                    writer.Write(original);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Resources.ProgramWriteErr + "\n\n" + e.Message, Resources.Error);
                return false;
            }
            return true;
        }

        static string AddCustomApp(string original, XElement item)
        {
            string comment = item.Element("Comment").Value;
            string originalText = item.Element("Mark").Value;
            string replacedText = 
                originalText + 
                "\n\n# Modified by GW Custom App Generator for Sushi Sensor on " + DateTime.Now.ToString() + 
                "\n#Comment : " + comment + "\n# Add Code\n" + item.Element("Lines").Value + "\n# End Midify\n";
            // String.Replace changes every occurrence of the marker and does nothing, without
            // error, when the marker is absent. The marker stays in place, with the new lines
            // after it.
            original = original.Replace(originalText, replacedText);
            return original;
        }

        static string ReplaceCustomApp(string original, XElement item)
        {
            string comment = item.Element("Comment").Value;
            string originalText = item.Element("Mark").Value;
            // Turns each line of the marker into a Python comment, so "a\nb" becomes "#a\n#b". The
            // replaced code survives only as these comments, followed by the new lines.
            string commentedText = originalText.Replace("\n", "\n#").Insert(0, "#");
            string replacedText =
                "\n# Modified by GW Custom App Generator for Sushi Sensor on " + DateTime.Now.ToString() +
                "\n#Comment : " + comment + "\n# Original Code\n" + commentedText + "\n\n# Modify Code\n" + item.Element("Lines").Value + "\n# End Midify\n";
            original = original.Replace(originalText, replacedText);
            return original;
        }
    }
}
