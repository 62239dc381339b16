/*
 * Declares an empty abstract base with only a protected constructor.
 */
namespace PelriBex.XCloud.Report.Base
{
    public abstract class BaseModel
    {
        protected BaseModel() { }
    }
}
