/*
 * Holds the fixed relative Temp paths and the per-click component folder and script names that
 * every step shares.
 */
namespace GWCustomAppGeneratorForSushiSensor
{
    public class PathInfo
    {
        public const string TempDirectory = "Temp";
        public const string originalProgramPath = "Temp\\app-connect.py";
        public string ComponentDirectory { get; set; } = "";
        public string CustomAppName { get; set; } = "";
    }
}
