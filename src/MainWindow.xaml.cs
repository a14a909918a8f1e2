/*
 * Drives the generator from the window's button. A click stores the component name in the shared
 * PathInfo, checks that the archive does not already exist, validates the form and resets the
 * working folders. It then runs extraction, script editing, Start and manifest building, and
 * archiving in that order, stopping silently after any step that has shown its own error. The
 * constructor fixes the current directory so relative paths resolve next to the executable.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using GWCustomAppGeneratorForSushiSensor.Properties;

namespace GWCustomAppGeneratorForSushiSensor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Shared with every step for the life of the window; its two properties are overwritten on
        /// each click.
        /// </summary>
        private PathInfo pathinfo = new PathInfo();

        public MainWindow()
        {
            InitializeComponent();
            var attribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
            Title = attribute.Title + " " + getVersion();
            // The zips, the XML data file, the licence folder, Temp and the output all use
            // relative paths, which now resolve against the executable's folder.
            Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        void AutoCreateCompornent()
        {
            if (!FileUnzip.originalFile(pathinfo))
            {
                return;
            }
            if (!ModifyMainProgram.Excute(pathinfo, this))
            {
                return;
            }
            if (!ModifyScriptManifest.excute(pathinfo, this))
            {
                return;
            }
            if (!CreateComponent.excute(pathinfo))
            {
                return;
            }
            MessageBox.Show("Success");
        }

        string getVersion()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            string result = "";
            if (version != null)
            {
                // Takes major.minor.build, so 2.1.5 becomes "R2.01.05": the first part gets an R
                // prefix and each later part a ".0" prefix, which turns 12 into ".012".
                string str = version.ToString(3);
                if (str != null && str.Length > 0)
                {
                    string[] strArray = str.Split('.');
                    if (strArray != null && strArray.Length != 0)
                    {
                        for (int i = 0; i < strArray.Length; ++i)
                        {
                            if (i > 0)
                            {
                                result += ".0";
                                result += strArray[i];
                            }
                            else
                            {
                                result += "R";
                                result += strArray[i];
                            }
                        }
                    }
                }
            }
            return result;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pathinfo.ComponentDirectory = ComponentName.Text;
                // The script is named after the component, e.g. MyApp gives MyApp.py inside the
                // MyApp folder.
                pathinfo.CustomAppName = pathinfo.ComponentDirectory + ".py";
                if (!CheckInput.existCompornent(pathinfo))
                {
                    return;
                }
                if (!CheckInput.excute(this))
                {
                    return;
                }
                if (!DirectoryClean.excute(pathinfo, this))
                {
                    return;
                }
                AutoCreateCompornent();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.Error);
            }
        }

        protected virtual void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled unless the user answers Yes.
            if (MessageBoxResult.Yes != System.Windows.MessageBox.Show(Properties.Resources.ExitConfirm, Properties.Resources.Confirmation, MessageBoxButton.YesNo, MessageBoxImage.Asterisk))
            {
                e.Cancel = true;
                return;
            }
        }
    }
}
