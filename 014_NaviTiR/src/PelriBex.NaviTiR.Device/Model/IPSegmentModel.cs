/*
 * Holds one IP segment row for binding: a position index, an ID, a creation date kept as text, a
 * remark and the segment string. Each setter stores the value and then raises a change
 * notification named after the property through the base view model, so a bound view refreshes.
 * The notification is raised on every set, even when the new value equals the old one.
 */
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Device.Model;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using System;

namespace PelriBex.NaviTiR.Device.Model {
    public class IPSegmentModel : BaseViewModel {

        private int index;

        public int Index {
            get { return index; }
            set {
                index = value;
                OnPropertyChanged("Index");
            }
        }

        private string id;

        public string ID {
            get { return id; }
            set {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        private string createDate;

        public string CreateDate {
            get { return createDate; }
            set {
                createDate = value;
                OnPropertyChanged("CreateDate");
            }
        }

        private string remark;

        public string Remark {
            get { return remark; }
            set {
                remark = value;
                OnPropertyChanged("Remark");
            }
        }

        private string ipSegment;

        public string IPSegment {
            get { return ipSegment; }
            set {
                ipSegment = value;
                OnPropertyChanged("IPSegment");
            }
        }
    }
}
