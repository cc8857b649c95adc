/*
 * A language is only its locale code; Languages holds three fixed ones, and ResourceManager loads
 * the string file named by that code.
 */
namespace Assets.IOToolkit.Resources.Data
{
    public class Language
    {
        public Language(string locale)
        {
            Locale = locale;
        }

        public string Locale { get; private set; }
    }

    public static class Languages
    {
        public static readonly Language English = new Language("en");
        public static readonly Language Portuguese = new Language("pt");
        public static readonly Language Spanish = new Language("es");
    }
}
