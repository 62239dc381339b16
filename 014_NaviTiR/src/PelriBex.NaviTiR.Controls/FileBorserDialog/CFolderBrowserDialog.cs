/*
 * Wraps the Windows Forms folder picker. Title and the current DirectoryPath seed the dialog, and
 * DirectoryPath is overwritten only when the user confirms.
 */
using System.Windows;
using System.Windows.Forms;

namespace PelriBex.NaviTiR.Controls.FileBorserDialog
{
    /// <summary>
    /// 文件夹选择对话框
    /// </summary>
    public class CFolderBrowserDialog
    {
        /// <summary>
        /// 选中的文件夹路径
        /// </summary>
        public string DirectoryPath { get; set; }

        /// <summary>
        /// 对话框标题
        /// </summary>
        public string Title { get; set; }

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// 显示对话框，确定时DirectoryPath为选中的文件夹
        /// </summary>
        /// <param name="owner">所有者窗口，可为空</param>
        public DialogResult ShowDialog(Window owner)
        {
            // The using block disposes the picker after each call, so every ShowDialog call gets a
            // fresh one.
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = Title;
                dialog.SelectedPath = DirectoryPath;
                DialogResult result = dialog.ShowDialog();
                // On Cancel or any other result, DirectoryPath keeps its previous value.
                if (result == DialogResult.OK)
                {
                    DirectoryPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
