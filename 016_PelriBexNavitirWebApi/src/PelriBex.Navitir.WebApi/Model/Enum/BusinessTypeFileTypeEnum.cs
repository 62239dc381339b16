/*
 * Both enums take default values from 0, so DC is 0, IR is 1 and TaskEx is 3.
 */
using System;
using System.Threading.Tasks;

namespace PelriBex.Navitir.WebApi.Model.Enum
{
    /// <summary>
    /// 图纸类型，0：DC图纸，1：IR图纸
    /// </summary>
    public enum FileImageType
    {
        DC, IR
    }

    /// <summary>
    /// 业务类型
    /// </summary>
    public enum BusinessType
    {
        Ledger, Task, Daily, TaskEx
    }
}
