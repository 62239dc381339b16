/*
 * Pairs a service URL with its start status and a content string.
 */
namespace PelriBex.Navitir.Controller.VO.Service
{
    public class ServiceUrlVO
    {
        public string Url { get; set; }
        public StartStatus StartStatus { get; set; }
        public string Content { get; set; }
    }
}
