/*
 * Checks that TextBox.ValidateAsInt reads numbers with the thread's CurrentCulture, not its
 * CurrentUICulture. Under de-DE "." is the group separator, so "1.500" means 1500. Under en-US it
 * would be 1.5, which is not an integer.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Garvatec.Windows.UI.Tests
{
    public class FormExtensionsTests
    {
        [Fact]
        public void NumbersAreReadWithTheFormatCultureNotTheDisplayLanguage()
        {
            // Both cultures are saved so the finally block can put them back. Otherwise later code
            // on this thread would run under German formatting.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                using (var textBox = new TextBox { Text = "1.500" })
                {
                    int value;
                    // 1500 lies inside the range 1 to 10000, so only the parse can make this fail.
                    Assert.True(textBox.ValidateAsInt(1, 10000, out value));
                    Assert.Equal(1500, value);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
