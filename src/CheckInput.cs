/*
 * Validates the main window's form fields before any files are generated. The public entry runs
 * the server address, credential, AppEUI and name checks in that order and stops at the first
 * failure. Every check shows its own error dialog, so callers only need the boolean. A separate
 * check refuses to proceed when the output archive for the chosen name already exists. The shared
 * ASCII test also shows its own message, which is why its callers return false without a second
 * dialog.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

using GWCustomAppGeneratorForSushiSensor.Properties;

namespace GWCustomAppGeneratorForSushiSensor
{
    public class CheckInput
    {
        public static bool excute(MainWindow mw)
        {
            if (!checkServerAddress(mw))
            {
                return false;
            }
            if (!checkBasicAuthorization(mw))
            {
                return false;
            }
            if (!checkAppEUI(mw))
            {
                return false;
            }
            if (!checkName(mw))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empty text, backslashes, spaces and non-ASCII text are rejected before the pattern test.
        /// The address is later pasted into a Python string literal where only double quotes are
        /// escaped.
        /// </summary>
        static bool checkServerAddress(MainWindow mw)
        {
            if (string.IsNullOrEmpty(mw.ServerAddress.Text))
            {
                MessageBox.Show(Resources.checkServerAddressSpaceErr, Resources.Error);
                return false;
            }
            if (mw.ServerAddress.Text.Contains("\\"))
            {
                MessageBox.Show(Resources.checkServerAddressBackslashErr, Resources.Error);
                return false;
            }
            if (mw.ServerAddress.Text.Contains(" "))
            {
                MessageBox.Show(Resources.checkServerAddressSpaceErr, Resources.Error);
                return false;
            }
            if (!checkASCII(mw.ServerAddress.Text))
            {
                return false;
            }
            Regex regex = new Regex(@"((http|https)://)(([a-zA-Z0-9\._-]+\.[a-zA-Z]{2,6})|([0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}))(:[0-9]{1,4})*(/[a-zA-Z0-9\&%_\./-~-]*)?");
            if (!regex.Match(mw.ServerAddress.Text).Success)
            {
                MessageBox.Show(Resources.checkServerAddressFormatErr, Resources.Error);
                return false;
            }
            return true;
        }

        static bool checkBasicAuthorization(MainWindow mw)
        {
            if (!checkASCII(mw.UserName.Text))
            {
                return false;
            }
            if (!checkASCII(mw.Password.Text))
            {
                return false;
            }
            // IsChecked is a nullable bool, and null is reported as an error rather than treated
            // as unchecked.
            if (mw.BasicAuthorizationCheck.IsChecked == null)
            {
                MessageBox.Show("BasicAuthorizationCheck is null", Resources.Error);
                return false;
            }
            // Empty credentials are refused only when basic authorization is enabled.
            if (mw.BasicAuthorizationCheck.IsChecked == true)
            {
                if (mw.UserName.Text == "")
                {
                    MessageBox.Show(Resources.UserNameNull, Resources.Error);
                    return false;
                }
                if (mw.Password.Text == "")
                {
                    MessageBox.Show(Resources.PasswordNull, Resources.Error);
                    return false;
                }
            }
            // Backslashes are refused in both fields whether or not the box is ticked, since both
            // values are written into Python string literals.
            if (mw.UserName.Text.Contains("\\") || mw.Password.Text.Contains("\\"))
            {
                MessageBox.Show(Resources.UserPasswordBackslash, Resources.Error);
                return false;
            }
            return true;
        }

        static bool checkAppEUI(MainWindow mw)
        {
            if (!AppEUIChecker.checkFormatAppEUI(mw.AppEUI.Text))
            {
                MessageBox.Show(Resources.APPEUIError, Resources.Error);
                return false;
            }
            return true;
        }

        static bool checkName(MainWindow mw)
        {
            // The name becomes the folder, the .py script, the archive name and manifest values,
            // so it is kept to at most 32 letters, digits, underscores or hyphens.
            if (mw.ComponentName.Text.Length > 32)
            {
                MessageBox.Show(Resources.NameLongError, Resources.Error);
                return false;
            }
            if (mw.ComponentName.Text.Contains(" "))
            {
                MessageBox.Show(Resources.checkNameSpaceErr, Resources.Error);
                return false;
            }
            if (!checkASCII(mw.ComponentName.Text))
            {
                return false;
            }
            string pattern = "[^0-9a-zA-Z_-]";
            if (Regex.IsMatch(mw.ComponentName.Text, pattern))
            {
                MessageBox.Show(Resources.NameIlligalError, Resources.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false after a message when &lt;name&gt;.tar.gz already exists in the current
        /// directory; true means the name is free.
        /// </summary>
        public static bool existCompornent(PathInfo pathinfo)
        {
            if (System.IO.File.Exists(pathinfo.ComponentDirectory + ".tar.gz"))
            {
                MessageBox.Show(Resources.ExistsFile, Resources.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Round-trips the text through ASCII, which turns each non-ASCII character into '?', so
        /// "café" comes back as "caf?" and fails the comparison.
        /// </summary>
        static bool checkASCII(string text)
        {
            byte[] bArray = System.Text.Encoding.ASCII.GetBytes(text);
            string str = System.Text.Encoding.ASCII.GetString(bArray);
            bool isEqual = text.Equals(str);
            if (!isEqual)
            {
                MessageBox.Show(Resources.ASCIIError, Resources.Error);
            }
            return isEqual;
        }
    }
}
