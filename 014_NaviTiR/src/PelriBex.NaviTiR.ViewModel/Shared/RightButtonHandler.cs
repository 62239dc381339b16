using System.Windows.Controls;

namespace PelriBex.NaviTiR.ViewModel.Shared {
    /// <summary>
    /// 定义当鼠标进行右击事件时响应的参数类型
    /// </summary>
    /// <param name="treeViewItem">对象</param>
    public delegate void RightButtonHandler(TreeViewItem treeViewItem);
}
