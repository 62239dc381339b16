/*
 * Request to generate device QR codes for chosen inspection points of a ledger, written to an
 * export directory.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Ledger.Request
{
    /// <summary>
    /// 生成设备二维码请求
    /// </summary>
    public class GenerateDeviceQRCodeRequest
    {
        /// <summary>
        /// 台账
        /// </summary>
        public LedgerDTO LedgerDto { get; private set; }

        /// <summary>
        /// 导出路径
        /// </summary>
        public string ExportDirectory{  get; private set; }

        /// <summary>
        /// 点位集合
        /// </summary>
        public List<InspectionPointDTO> PointList { get; private set; }


        /// <summary>
        /// Stores the ledger, directory and point list as given; pointList is kept by reference,
        /// not copied.
        /// </summary>
        public GenerateDeviceQRCodeRequest(LedgerDTO ledgerDto, string exportDirectory, List<InspectionPointDTO> pointList)
        {
            LedgerDto = ledgerDto;
            ExportDirectory = exportDirectory;
            PointList = pointList;
        }
    }
}
