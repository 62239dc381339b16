namespace PelriBex.Navitir.Controller.VO.Ledger
{
    /// <summary>
    /// Explicit values 0–5.
    /// </summary>
    public enum EnumPortTemplateType
    {
        Own = 0, //自有模板
        UpDown = 1,//上下对称
        LeftRight = 2,//左右对称
        Four = 3,//四宫格
        SixV = 4,//六宫格 纵向排列
        SixH = 5,//六宫格 横向排列
    }
}
