/*
 * Represents a node of a tree menu. The display text, parent UUID, name, icon, child list and
 * expanded state each raise a change notice when assigned. UUID, ID, Type and RootNode are plain
 * auto-properties that do not raise notices. The constructor gives every node an empty child list,
 * so Items is null only if null is assigned to it.
 */
using System;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    using PelriBex.NaviTiR.Base;
    using System.Windows.Media;

    public class TreeNodeModel : BaseViewModel
    {
        /// <summary>
        /// These auto-properties raise no notice, so changing them after binding does not refresh
        /// the view.
        /// </summary>
        public string UUID { get; set; }
        public int ID { get; set; }
        public NoteType Type { get; set; }
        //树形菜单显示的内容
        private string nodeID;
        public string NodeID
        {
            get { return nodeID; }
            set
            {
                nodeID = value;
                OnPropertyChanged("NodeID");
            }
        }
        //父节点UUID
        private string parentID;
        /// <summary>
        /// Holds the parent's UUID as plain text. Nothing here links it to any node's Items.
        /// </summary>
        public string ParentID
        {
            get { return parentID; }
            set
            {
                parentID = value;
                OnPropertyChanged("ParentID");
            }
        }
        //名称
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
        //树形菜单节点的左侧图片
        private ImageSource image;
        public ImageSource Image
        {
            get { return image; }
            set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }
        //子集
        private List<TreeNodeModel> items;
        /// <summary>
        /// 子集
        /// </summary>
        public List<TreeNodeModel> Items
        {
            // Items is a List, not an observable collection. Adding to it in place raises no
            // notice; only assigning a new list through the setter does.
            get
            {
                return items;
            }
            set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }
        private bool isOpen;

        /// <summary>
        /// 子节点展开
        /// </summary>
        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                isOpen = value;
                OnPropertyChanged("IsOpen");
            }
        }
        public TreeNodeModel()
        {
            // Goes through the setter, so the first Items notice is raised during construction.
            Items = new List<TreeNodeModel>();
        }
        /// <summary>
        /// 是否为根节点
        /// </summary>
        public bool RootNode { get; set; }
    }
}
