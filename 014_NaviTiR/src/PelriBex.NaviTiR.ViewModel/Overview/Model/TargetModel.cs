/*
 * Summarises one target for a list. It holds a row index, a string ID and a name, one count per
 * defect level, a stored total, and the list of per-target detail entries. Each setter stores the
 * value and raises OnPropertyChanged with the literal property name.
 */
using PelriBex.NaviTiR.Base;
using System;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    public class TargetModel : BaseViewModel
    {
        private int index;

        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }

        private string id;

        public string ID
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("ID");
            }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        
        /// <summary>
        /// The five level counts are independent and accept any int, including negatives.
        /// </summary>
        private int emergencyDefectCount;

        public int EmergencyDefectCount
        {
            get { return emergencyDefectCount; }
            set
            {
                emergencyDefectCount = value;
                OnPropertyChanged("EmergencyDefectCount");
            }
        }
        private int criticalDefectCount;

        public int CriticalDefectCount
        {
            get { return criticalDefectCount; }
            set
            {
                criticalDefectCount = value;
                OnPropertyChanged("CriticalDefectCount");
            }
        }
        private int generalDefectCount;

        public int GeneralDefectCount
        {
            get { return generalDefectCount; }
            set
            {
                generalDefectCount = value;
                OnPropertyChanged("GeneralDefectCount");
            }
        }
        private int attentionCount;

        public int AttentionCount
        {
            get { return attentionCount; }
            set
            {
                attentionCount = value;
                OnPropertyChanged("AttentionCount");
            }
        }
        private int normalCount;

        public int NormalCount
        {
            get { return normalCount; }
            set
            {
                normalCount = value;
                OnPropertyChanged("NormalCount");
            }
        }

        /// <summary>
        /// SumCount is stored, not computed: nothing here adds the five level counts, so it shows
        /// whatever total was assigned and can differ from their sum; counts 1, 2, 0, 3, 4 with
        /// SumCount never set still show 0.
        /// </summary>
        private int sumCount;

        public int SumCount
        {
            get { return sumCount; }
            set
            {
                sumCount = value;
                OnPropertyChanged("SumCount");
            }
        }

        /// <summary>
        /// Only replacing the list raises a notification. Adding to or removing from the current
        /// List&lt;TargetDetailModel&gt; does not, because List&lt;T&gt; has no change events, so a
        /// bound view refreshes only when a new list is assigned.
        /// </summary>
        private List<TargetDetailModel> targetDetailVOs;

        public List<TargetDetailModel> TargetDetailVOs
        {
            get { return targetDetailVOs; }
            set
            {
                targetDetailVOs = value;
                OnPropertyChanged("TargetDetailVOs");
            }
        }
    }
}
