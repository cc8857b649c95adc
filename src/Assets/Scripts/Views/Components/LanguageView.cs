/*
 * Button target that passes the Locale set on this component to LanguageController.SetLanguage.
 */
using Assets.IOToolkit.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Services;

namespace Assets.Scripts.Views.Components
{
    public class LanguageView : IoView
    {
        public string Locale;
        public void ChangeLanguage()
        {
            GetService<LanguageController>().SetLanguage(Locale);
        }
    }
}
