/*
 * Builds a ResourceDictionary for a view by choosing that view's language XAML file from the
 * current thread's UI culture. Spanish (es-ES) gets the file with an .es suffix, and every other
 * culture gets the plain file.
 */
using System.Threading;
using System.Windows;
using System;

namespace Evolution.ApplicationLayer.Culture
{
    public static class CultureManager
    {
        public static ResourceDictionary GetViewDictionary(string _viewName)
        {
            ResourceDictionary _viewDictionary = new ResourceDictionary();

            // The culture name is matched exactly, so a name such as "es-MX" falls to the default
            // branch and gets the plain file.
            switch(Thread.CurrentThread.CurrentUICulture.ToString())
            {
                case "en-US":
                    _viewDictionary.Source = new Uri(@".\Resources\Languages\" + _viewName + ".xaml", UriKind.Relative);
                    break;
                case "es-ES":
                    _viewDictionary.Source = new Uri(@".\Resources\Languages\" + _viewName + ".es.xaml", UriKind.Relative);
                    break;
                default:
                    _viewDictionary.Source = new Uri(@".\Resources\Languages\" + _viewName + ".xaml", UriKind.Relative);
                    break;
            }

            return _viewDictionary;
        }
    }
}
