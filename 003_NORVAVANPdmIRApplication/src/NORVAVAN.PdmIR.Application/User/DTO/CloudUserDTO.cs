/*
 * Flat view of a cloud account's domain information, copied field by field from a cloud user's
 * DomainInfo by the user assembler. It holds company and contact details, a numeric status,
 * creation and expiry dates as strings, storage capacity and used capacity, and host and port.
 */
namespace NORVAVAN.PdmIR.Application.User.DTO
{
    public class CloudUserDTO
    {
        public string Domain
        {
            get;
            set;
        }

        public string CompanyName
        {
            get;
            set;
        }

        public string Contact
        {
            get;
            set;
        }

        public string Mail
        {
            get;
            set;
        }

        public string Phone
        {
            get;
            set;
        }

        public int Status
        {
            get;
            set;
        }

        public string CreateDate
        {
            get;
            set;
        }

        public float Capacity
        {
            get;
            set;
        }

        public float UsedCapacity
        {
            get;
            set;
        }

        public string ExpireDate
        {
            get;
            set;
        }

        public string Host
        {
            get;
            set;
        }

        public int Port
        {
            get;
            set;
        }
    }
}
