/*
 * xUnit theories feed inline strings to AppEUIChecker.checkFormatAppEUI and expect a pass for 16
 * hex digits of either case, given bare or as eight pairs split by colons or by dashes.
 */
using Xunit;

namespace GWCustomAppGeneratorForSushiSensor.Tests
{
    public class AppEUICheckerTests
    {
        [Theory]
        [InlineData("AaBbCcDdEeFf0099")]
        [InlineData("00:11:22:33:44:55:66:77")]
        [InlineData("00-11-22-33-AA-bb-66-77")]
        public void checkFormatAppEUI_accepts_bare_colon_and_dash_forms(string appEUI)
        {
            Assert.True(AppEUIChecker.checkFormatAppEUI(appEUI));
        }

        /// <summary>
        /// Each case breaks one rule: a dash among colons, only fifteen digits, or a trailing G
        /// that is not hex.
        /// </summary>
        [Theory]
        [InlineData("00:11-22:33:44:55:66:77")]
        [InlineData("001122334455667")]
        [InlineData("001122334455667G")]
        public void checkFormatAppEUI_rejects_mixed_separators_wrong_length_and_non_hex(string appEUI)
        {
            Assert.False(AppEUIChecker.checkFormatAppEUI(appEUI));
        }
    }
}
