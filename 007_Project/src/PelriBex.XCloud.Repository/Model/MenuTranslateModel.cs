/*
 * Pairs a menu ID with its Chinese and English text; the parameterless constructor leaves all
 * three at their defaults so they can be filled one property at a time.
 */
namespace PelriBex.XCloud.Repository.Model
{
    public class MenuTranslateModel
    {
        public MenuTranslateModel()
        {
        }

        public MenuTranslateModel(int id, string chinese, string english)
        {
            MenuID = id;
            Chinese = chinese;
            English = english;
        }

        public int MenuID { get; set; }

        public string English { get; set; }

        public string Chinese { get; set; }
    }
}
