using System.Windows;

namespace GWCustomAppGeneratorForSushiSensor
{
    public partial class App : Application
    {
    }
}
