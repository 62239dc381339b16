/*
 * Carries the chosen tree node to handlers of a tree-selection event; the property stays settable
 * after construction.
 */
using PelriBex.Navitir.BaseUIV2;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    /// <summary>
    /// 树菜单选中的事件参数
    /// </summary>
    public class TreeSelectParm : System.EventArgs
    {
        public TreeSelectParm(TreeItemModel treeItemModel)
        {
            this.TreeItemModel = treeItemModel;
        }

        public TreeItemModel TreeItemModel { get; set; }
    }
}
