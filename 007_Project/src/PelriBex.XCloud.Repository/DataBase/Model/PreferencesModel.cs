/*
 * Key-value row of PM_Preferences; DicKey is the mapped key for lookups.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class PreferencesModel : BaseModel
    {
        public String DicKey { get; set; }

        public String DicValue { get; set; }


    }
}
