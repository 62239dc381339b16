namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    using Newtonsoft.Json;
}
