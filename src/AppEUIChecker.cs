/*
 * Validates and normalises an AppEUI written as 16 hex digits. CheckInput calls the check on the
 * raw field before anything is built, and ModifyMainProgram later calls the formatter to get the
 * lowercase, hyphen-separated form that goes into the Python script.
 */
using System.Text.RegularExpressions;
using System.Windows;
using GWCustomAppGeneratorForSushiSensor.Properties;

namespace GWCustomAppGeneratorForSushiSensor
{
    public class AppEUIChecker
    {
        public static bool checkFormatAppEUI(string appEUI)
        {
            // Accepts three spellings of the same 16 hex digits: bare, colon-separated pairs or
            // hyphen-separated pairs, with letters in either case.
            string pattern = "^[0-9a-fA-F]{16}$";
            if (Regex.IsMatch(appEUI, pattern))
            {
                return true;
            }
            pattern = "^[0-9a-fA-F]{2}:[0-9a-fA-F]{2}:[0-9a-fA-F]{2}:[0-9a-fA-F]{2}:[0-9a-fA-F]{2}:[0-9a-fA-F]{2}:[0-9a-fA-F]{2}:[0-9a-fA-F]{2}$";
            if (Regex.IsMatch(appEUI, pattern))
            {
                return true;
            }
            pattern = "^[0-9a-fA-F]{2}-[0-9a-fA-F]{2}-[0-9a-fA-F]{2}-[0-9a-fA-F]{2}-[0-9a-fA-F]{2}-[0-9a-fA-F]{2}-[0-9a-fA-F]{2}-[0-9a-fA-F]{2}$";
            if (Regex.IsMatch(appEUI, pattern))
            {
                return true;
            }
            return false;
        }

        public static string formatAppEUI(string appEUI)
        {
            appEUI = appEUI.Replace(":", "-");
            if (appEUI.Length == 16)
            {
                // Inserts a hyphen after every two characters except at the end, so
                // 0011AABB22CC33DD becomes 00-11-AA-BB-22-CC-33-DD before lowercasing.
                appEUI = Regex.Replace(appEUI, "(?<=\\G.{2})(?!$)", "-");
            }
            appEUI = appEUI.ToLower();
            string pattern = "^[0-9a-f]{2}-[0-9a-f]{2}-[0-9a-f]{2}-[0-9a-f]{2}-[0-9a-f]{2}-[0-9a-f]{2}-[0-9a-f]{2}-[0-9a-f]{2}$";
            // A failed final check only shows a message, and the string is still returned and
            // used.
            if (!Regex.IsMatch(appEUI, pattern))
            {
                MessageBox.Show(Resources.APPEUIError+"Debug", Resources.Error);
            }
            return appEUI;
        }
    }
}
