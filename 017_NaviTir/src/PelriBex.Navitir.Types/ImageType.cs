/*
 * Image kinds numbered from 1, so the default value 0 matches none of the named members.
 */
namespace PelriBex.Navitir.Types
{
    public enum ImageType
    {
        IRImage = 1,
        DCImage = 2,
        PictureInPicture = 3, //画中画
        Mix = 4 //混合
    }
}
