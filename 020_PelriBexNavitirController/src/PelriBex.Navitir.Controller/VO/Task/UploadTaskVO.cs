/*
 * Extends TaskVO with an upload's success flag, error message and status text.
 */
namespace PelriBex.Navitir.Controller.VO.Task
{
    public class UploadTaskVO : TaskVO
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public string Status { get; set; }
    }
}
