/*
 * Edits the name of one bay (a LocationDTO) in a ledger. LoadData puts the current name into the
 * view, Check validates the trimmed text the user typed, and Save writes it back onto the
 * LocationDTO. BindView must come before LoadData. Save does no validation of its own, so Check
 * has to pass first.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class BayEditController
    {
        private IEditBayViewModel view = null;

        private LedgerDTO ledgerDTO;
        private LocationDTO locationDTO;

        public BayEditController(LedgerDTO ledgerDTO,LocationDTO locationDTO){
            this.ledgerDTO=ledgerDTO;
            this.locationDTO=locationDTO;
        }

        public void BindView(IEditBayViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            EditBayVO bayVO = new EditBayVO();
            bayVO.BayName = locationDTO.Name;
            view.EditBay = bayVO;
        }

        public bool Check()
        {
            // Names whose length as measured by TextUtil.GetTextLength is over 32 are rejected
            // before the pattern test.
            if (TextUtil.GetTextLength(view.EditBay.BayName.Trim()) > 32)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaFormatError"));
                return false;
            }

            if (!Regex.IsMatch(view.EditBay.BayName.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,32}$", RegexOptions.IgnoreCase))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaFormatError"));
                return false;
            }


            // Keeping the bay's current name skips the duplicate test, so a bay never clashes with
            // itself. Other names are compared exactly, so case counts.
            if(locationDTO.Name != view.EditBay.BayName.Trim()&&ledgerDTO.LocationList.Any(p=>p.Name==view.EditBay.BayName.Trim())){
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaNameExist").Replace("{0}", view.EditBay.BayName.Trim()));
                return false;
            }


            return true;

        }

        public void Save()
        {
            locationDTO.Name = view.EditBay.BayName.Trim();
        }
    }
}
