/*
 * Holds the outcome of importing one ledger onto a device: the device model and serial number, the
 * ledger's ID and name, its modification date as text, a result message, and counts for each
 * result level from emergency down to normal.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class DeviceImportLedgerVO
    {
        /// <summary>
        /// Sets all five counters to zero; int properties already default to zero, so these
        /// assignments only make the starting state explicit.
        /// </summary>
        public DeviceImportLedgerVO()
        {
            EmergencyDefectCount = 0;
            CriticalDefectCount = 0;
            GeneralDefectCount = 0;
            AttentionCount = 0;
            NormalCount = 0;
        }

        public string DeviceModel
        {
            get;
            set;
        }

        public string DeviceSerinumber
        {
            get;
            set;
        }

        public string ID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string ModifiedDate
        {
            get;
            set;
        }

        /// <summary>
        /// Free text describing the import outcome; this class keeps no success flag of its own,
        /// unlike DeviceImportResultVO.
        /// </summary>
        public string ResultMessage
        {
            get;
            set;
        }

        /// <summary>
        /// 紧急缺陷统计
        /// </summary>
        public int EmergencyDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 严重缺陷统计
        /// </summary>
        public int CriticalDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 一般缺陷统计
        /// </summary>
        public int GeneralDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 关注缺陷统计
        /// </summary>
        public int AttentionCount
        {
            get;
            set;
        }

        /// <summary>
        /// 正常统计
        /// </summary>
        public int NormalCount
        {
            get;
            set;
        }
    }
}
