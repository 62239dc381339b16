/*
 * Holds one node of a bindable tree: identity values, a parent link by string id, display text and
 * image, a child list, and open and selected flags. The properties a view is expected to track
 * raise change notification through the base class's OnPropertyChanged under their own names.
 * UUID, ID, Type and RootNode are plain auto-properties that raise nothing. Children are held
 * directly in Items, so a tree can be walked through Items, while NodeID and ParentID can also
 * link nodes kept in a flat list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Newtonsoft.Json;
using PelriBex.Navitir.BaseUIV2;

namespace PelriBex.Navitir.BaseUIV2.Controls
{
    /// <summary>
    /// 业务单元树
    /// </summary>
    public class TreeItemModel : BaseModel
    {
        /// <summary>
        /// 主键
        /// </summary>
        public string UUID { get; set; }

        /// <summary>
        /// 业务单元ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 页面类型
        /// </summary>
        public ItemType Type { get; set; }

        /// <summary>
        /// 树节点Id
        /// </summary>
        private string nodeID;
        public string NodeID
        {
            get { return nodeID; }
            set
            {
                nodeID = value;
                // The string passed must match the property name exactly, or bindings to NodeID
                // stay stale. Every set notifies, even when the new value equals the old one.
                OnPropertyChanged("NodeID");
            }
        }

        /// <summary>
        /// 父级树节点
        /// </summary>
        private string parentID;
        public string ParentID
        {
            get { return parentID; }
            set
            {
                parentID = value;
                OnPropertyChanged("ParentID");
            }
        }

        /// <summary>
        /// 业务单元名称
        /// </summary>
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
        /// 图片
        /// </summary>
        private ImageSource image;
        /// <summary>
        /// Excluding the image keeps any JSON round trip of a node limited to text, numbers, flags
        /// and children, so a copied node comes back with a null Image.
        /// </summary>
        [JsonIgnore] // ComboBoxTreeExt 用 JsonUtil 复制树，抽象的 ImageSource 无法反序列化
        public ImageSource Image
        {
            get { return image; }
            set
            {
                image = value;
                OnPropertyChanged("Image");
            }
        }

        /// <summary>
        /// 树下的节点集合
        /// </summary>
        private List<TreeItemModel> items;
        /// <summary>
        /// Replacing the whole list raises a notification, but adding or removing children does
        /// not, because List&lt;T&gt; reports no changes of its own.
        /// </summary>
        public List<TreeItemModel> Items
        {
            get { return items; }
            set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// 节点是否打开
        /// </summary>
        private bool isOpen;
        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                isOpen = value;
                OnPropertyChanged("IsOpen");
            }
        }


        /// <summary>
        /// 节点是否选中
        /// </summary>
        private bool isSelect;
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                isSelect = value;
                OnPropertyChanged("IsSelect");
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public TreeItemModel()
        {
            // Starting with an empty list gives every fresh node, leaves included, a non-null
            // Items. Callers only meet null if they assign it themselves.
            this.Items = new List<TreeItemModel>();
        }

        /// <summary>
        /// 根节点
        /// </summary>
        public bool RootNode { get; set; }
    }
}
