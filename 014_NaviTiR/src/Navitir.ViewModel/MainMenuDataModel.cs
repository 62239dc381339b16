/*
 * Defines a menu list model: MainMenuDataModel is a List of MenuData entries, each pairing a title
 * with a bitmap image.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Navitir.ViewModel
{
    public class MainMenuDataModel : List<MenuData>
    {
        public MainMenuDataModel()
        {
        }
    }
    public class MenuData
    {
        public string Title { get; set; }

        public BitmapSource ImageSource { get; set; }

    }
}
