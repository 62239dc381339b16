/*
 * Distinguishes the two node kinds in the ledger device tree, bay (location) nodes and device
 * nodes, each with a Chinese label.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Ledger.ValObject;

namespace NORVAVAN.PdmIR.Application.Ledger.Request
{
    /// <summary>
    /// 设备树中设备类型
    /// </summary>
    public enum LedgerType
    {
        [Description("间隔")]
        Location,
        [Description("设备")]
        Device
    }
}
