/*
 * Maps ledger DTOs from the application layer to the JSON view models sent back to the web client.
 * Each DTO becomes one model, kept in input order.
 */
using PelriBex.Navitir.WebApp.Device.Ledger.ViewModel;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.WebApp.Device.Ledger.Converter
{
    public class LedgerConvert
    {
        /// <summary>
        /// 转换为台账列表模型
        /// </summary>
        /// <param name="ledgerInfoDTOs"></param>
        /// <returns></returns>
        public static List<LedgerInfoModel> ToLedgerInfoModelList(List<LedgerInfoDTO> ledgerInfoDTOs)
        {
            List<LedgerInfoModel> ledgerModelList = new List<LedgerInfoModel>();
            // A null input yields an empty list rather than null, so callers can iterate or
            // serialize the result without checking.
            if (ledgerInfoDTOs != null)
            {
                ledgerInfoDTOs.ForEach(ledger =>
                {
                    ledgerModelList.Add(ToLedgerInfoModel(ledger));
                });
            }
            return ledgerModelList;
        }

        private static LedgerInfoModel ToLedgerInfoModel(LedgerInfoDTO ledgerInfoDTO)
        {
            // Only one field is renamed: the DTO's ModifiedDate feeds ModifyDate. Counts and date
            // strings are copied as they are, with no formatting or defaults.
            return new LedgerInfoModel()
            {
                ID = ledgerInfoDTO.ID,
                Name = ledgerInfoDTO.Name,
                CreateDate = ledgerInfoDTO.CreateDate,
                ModifyDate = ledgerInfoDTO.ModifiedDate,
                InspectPointCount = ledgerInfoDTO.InspectPointCount,
                TemplateInspectPointCount = ledgerInfoDTO.TemplateInspectPointCount
            };
        }
    }
}
