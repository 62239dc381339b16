/*
 * Collects the three inputs for adding equipment: the bay it belongs to, its name and its number,
 * all as plain strings with no checks here.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class AddEquipmentVO
    {
        /// <summary>
        /// 间隔
        /// </summary>
        public string Bay
        {
            get;
            set;
        }

        /// <summary>
        /// 设备名
        /// </summary>
        public string EquipmentName
        {
            get;
            set;
        }

        /// <summary>
        /// 设备编号
        /// </summary>
        public string EquipmentNo
        {
            get;
            set;
        }
    }
}
