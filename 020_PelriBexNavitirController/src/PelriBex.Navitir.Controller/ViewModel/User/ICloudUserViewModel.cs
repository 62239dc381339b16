/*
 * The cloud account view receives write-only account, company and capacity fields and the login
 * state, and asks OK/Cancel questions.
 */
namespace PelriBex.Navitir.Controller.ViewModel.User
{
    public interface ICloudUserViewModel
    {
        string Domain { set; }

        string UserCode { set; }

        string DueDate { set; }

        string CompanyName { set; }

        string Capacity { set; }

        string CapacityPoint { set; }

        int PbCapacity { set; }

        bool IsLogin { set; }
        bool AskOKCancel(string content);
    }
}
