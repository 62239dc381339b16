/*
 * Turns an object into a tree of DataItem nodes by reflection and answers bookmark-name lookups
 * against that tree. The constructor runs LoadDataItem once, keeping properties that carry
 * BookMarkAttribute and naming each node by its Discretion. Simple values keep their value. Lists
 * become a "[list]" node whose DataItems are one nameless row per element. Other objects become a
 * node holding their attributed properties; LoadNoDataItem and GetDataItemsByItemRow build these
 * by calling each other recursively. The GetDataItemByName overloads strip table and image flags
 * from a bookmark name, split it on '_' and walk the tree, picking a row at each list.
 */
using PelriBex.XCloud.Report.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PelriBex.XCloud.Report.WordUtils
{
    /// <summary>
    /// 报告数据文档对象
    /// </summary>
    public class DataExtract
    {
        /// <summary>
        /// 数据项
        /// </summary>
        List<DataItem> dataItems;

        /// <summary>
        /// data must not be null, since LoadDataItem calls GetType on it, and the dataItems field
        /// every lookup reads is set only there.
        /// </summary>
        public DataExtract(object data)
        {
            // 加载数据项
            LoadDataItem(data);
        }

        /// <summary>
        /// 加载数据项
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private List<DataItem> LoadDataItem(object data)
        {
            // The list is rebuilt on each call and is also the returned value.
            dataItems = new List<DataItem>();
            var dataProperties = data.GetType().GetProperties();
            foreach (var prop in dataProperties)
            {
                // Properties without BookMarkAttribute are not exported at this level; when
                // several are found, only the first is read.
                object[] arrs = prop.GetCustomAttributes(typeof(BookMarkAttribute), true);
                if (arrs.Length == 0)
                {
                    continue;
                }
                BookMarkAttribute bookMark = arrs[0] as BookMarkAttribute;
                if( bookMark== null)
                {
                    continue;
                }

                // Lists are recognised by a type name containing "List", such as List`1. The cast
                // to IEnumerable<object> gives null for elements of a value type, such as
                // List<int>, and a null list adds no node at all.
                if (prop.PropertyType.Name.Contains("List"))
                {
                    var item = new DataItem();
                    item.Name = bookMark.Discretion;
                    item.Value = "[list]";

                    // 列表子集
                    var listSub = prop.GetValue(data, null) as IEnumerable<object>;
                    if (listSub != null)
                    {
                        GetDataItemsByItemRow(listSub, item);

                        // 将列表追加到父项
                        dataItems.Add(item);
                    }
                }
                else if (prop.PropertyType.Name.ToLower() == typeof(string).Name.ToLower()
                    || prop.PropertyType.Name.ToLower() == typeof(DateTime).Name.ToLower()
                    || prop.PropertyType.Name.ToLower() == typeof(Int32).Name.ToLower()
                    || prop.PropertyType.Name.ToLower() == typeof(int).Name.ToLower()
                    || prop.PropertyType.Name.ToLower() == typeof(Double).Name.ToLower()
                    || prop.PropertyType.Name.ToLower() == typeof(float).Name.ToLower()
                    || prop.PropertyType.Name.ToLower() == typeof(decimal).Name.ToLower())
                { 
                        // The names compared are String, DateTime, Int32, Double, Single and
                        // Decimal; int and Int32 are the same type. A nullable such as int? has
                        // the type name Nullable`1, so it goes to the else branch, where
                        // LoadNoDataItem still stores its value.
                        var item = new DataItem();
                        item.Name = bookMark.Discretion;
                        item.Value = prop.GetValue(data, null);

                        dataItems.Add(item);
                }
                else
                {
                    // Everything else, such as enums, nullables and other classes, goes through
                    // LoadNoDataItem. The node is added even if that leaves it with neither Value
                    // nor DataItems, as happens for a null object.
                    var item = new DataItem();
                    item.Name = bookMark.Discretion;


                    LoadNoDataItem(prop, data, item);
                    dataItems.Add(item);
                }
            }
            return dataItems;
        }
         
        /// <summary>
        /// 按数据每行排序获取列表数据
        /// </summary>
        /// <param name="listVal"></param>
        /// <param name="dataItem"></param>
        private void GetDataItemsByItemRow(IEnumerable<object> listVal, DataItem dataItem)
        { 
            // A null or empty list returns before DataItems is created, so the list node keeps
            // DataItems null.
            if (listVal == null || listVal.ToList().Count <= 0)
            {
                return;
            }
            
            if(dataItem.DataItems == null)
            {
                dataItem.DataItems = new List<DataItem>();
            }

            // 行对象集合
            var rowList = new List<DataItem>(); 

            foreach (var listItem in listVal)
            {
                // An element whose type has no public properties adds no row.
                if (listItem.GetType().GetProperties().Length == 0)
                {
                    continue;
                }

                // 定义行对象集合
                var rowItems = new List<DataItem>();

                // Unlike at the top level, every public property of a row element becomes a cell,
                // attributed or not; without the attribute its Name stays null, so no lookup by
                // name reaches it.
                foreach (var itemProp in listItem.GetType().GetProperties())
                {
                    // 定义行对象
                    var itemTemp = new DataItem();

                    // A nested list gets its name and the "[list]" value only when the property is
                    // attributed, but its rows are filled in either case.
                    if (itemProp.PropertyType.Name.Contains("List"))
                    {
                        var listProp = itemProp.GetValue(listItem, null) as IEnumerable<object>;

                        var listObj = itemProp.GetCustomAttributes(typeof(BookMarkAttribute), true);
                        if (listObj.Length > 0)
                        {
                            if (listObj[0] is BookMarkAttribute listAtt)
                            {
                                itemTemp.Name = listAtt.Discretion;
                                itemTemp.Value = "[list]";
                            }
                        }

                        GetDataItemsByItemRow(listProp, itemTemp);
                    }
                    else
                    {
                        var itemObj = itemProp.GetCustomAttributes(typeof(BookMarkAttribute), true);
                        if (itemObj.Length > 0)
                        {
                            if (itemObj[0] is BookMarkAttribute itemAtt)
                            {
                                itemTemp.Name = itemAtt.Discretion;
                            }
                        }
                        LoadNoDataItem(itemProp, listItem, itemTemp);
                    }
                    rowItems.Add(itemTemp);
                }

                // Row nodes have neither Name nor Value, so lookups reach them only by index, as
                // in DataItems[rowIndex].
                rowList.Add(new DataItem { DataItems = rowItems });
            }
             
            // Rows are appended after any DataItems the node already has.
            dataItem.DataItems.AddRange(rowList);
        }

        /// <summary>
        /// 加载非列表数据
        /// </summary>
        /// <param name="itemProp"></param>
        /// <param name="itemVal"></param>
        /// <param name="itemTemp"></param>
        private void LoadNoDataItem(PropertyInfo itemProp, object itemVal, DataItem itemTemp)
        { 
            // The leaf test widens LoadDataItem's name list to any primitive, such as bool or
            // long, any enum and any Nullable<T>. These store the raw value, which is null for an
            // empty nullable.
            if ( itemProp.PropertyType.Name.ToLower() == typeof(string).Name.ToLower()
                    || itemProp.PropertyType.Name.ToLower() == typeof(DateTime).Name.ToLower()
                    || itemProp.PropertyType.Name.ToLower() == typeof(Int32).Name.ToLower()
                    || itemProp.PropertyType.Name.ToLower() == typeof(int).Name.ToLower()
                    || itemProp.PropertyType.Name.ToLower() == typeof(Double).Name.ToLower()
                    || itemProp.PropertyType.Name.ToLower() == typeof(float).Name.ToLower()
                    || itemProp.PropertyType.Name.ToLower() == typeof(decimal).Name.ToLower()
                    || itemProp.PropertyType.IsPrimitive
                    || itemProp.PropertyType.IsEnum
                    || Nullable.GetUnderlyingType(itemProp.PropertyType) != null)
            {
                itemTemp.Value = itemProp.GetValue(itemVal, null);
                return ;
            } 
            // For other types the property's object is expanded into child nodes; a null object
            // leaves the item with no Value and no DataItems.
            var obj = itemProp.GetValue(itemVal, null);
            if (obj != null)
            {
                if (itemTemp.DataItems == null)
                {
                    itemTemp.DataItems = new List<DataItem>();
                }

                // Only attributed properties of the nested object become children. Lists become
                // "[list]" nodes as at the top level, and everything else recurses.
                foreach (var propList in obj.GetType().GetProperties())
                {
                    var listObj1 = propList.GetCustomAttributes(typeof(BookMarkAttribute), true);
                    if (listObj1.Length > 0)
                    {
                        if (listObj1[0] is BookMarkAttribute listAtt1)
                        { 
                            if (propList.PropertyType.Name.Contains("List"))
                            {
                                var item = new DataItem();
                                item.Name = listAtt1.Discretion;
                                item.Value = "[list]";

                                // 列表子集
                                var listSub = propList.GetValue(obj, null) as IEnumerable<object>;
                                if (listSub != null)
                                {
                                    GetDataItemsByItemRow(listSub, item);

                                    // 将列表追加到父项
                                    itemTemp.DataItems.Add(item);
                                }
                            }
                            else
                            {
                                var item = new DataItem();
                                item.Name = listAtt1.Discretion;
                                LoadNoDataItem(propList, obj, item);
                                itemTemp.DataItems.Add(item); 
                            }
                        }
                    }
                    else
                    {
                        continue;
                    }
                }

            }
        }
         
        /// <summary>
        /// 获取数据项
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fullName"></param>
        /// <param name="pageName"></param>
        /// <param name="pageRowIndex"></param>
        /// <param name="rowCellName"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public DataItem GetDataItemByName(string tableName, string fullName, string pageName, int pageRowIndex, string rowCellName, int rowIndex)
        {
            // isPage depends on tableName, not fullName: only a table whose name contains
            // "tb_tbrow_ypage_" lets pageRowIndex choose a row.
            bool isPage = tableName.Contains(PdmIRConsts.TableRowYPageFlag);
            
             
            // After the four flags are removed, the rest is split on '_': "tb_row_Points_Temp"
            // becomes "Points_Temp" and then ["Points","Temp"]. Because of the split, a node whose
            // name contains '_' cannot be reached.
            fullName = fullName.Replace(PdmIRConsts.TableRowYPageFlag, "");
            fullName = fullName.Replace(PdmIRConsts.TableRowNPageFlag, "");
            fullName = fullName.Replace(PdmIRConsts.RowFlag, "");
            fullName = fullName.Replace(PdmIRConsts.RowIMGFlag, "");
            string[] names = fullName.Split(new char[] { '_' });
            if (names.Length == 0)
            {
                return null;
            }
             
            // 获取根对象
            DataItem rootDataItem = null;
            // The loop has no break, so when several top-level nodes share names[0], the last one
            // wins.
            for (int i = 0; i < dataItems.Count; i++)
            {
                if (dataItems[i].Name == names[0])
                {
                    rootDataItem = dataItems[i]; 
                }
            }
            if (rootDataItem == null)
            {
                return null;
            }

            // 获取子集对象
            for (int i = 1; i < names.Length; i++)
            {
                if (rootDataItem != null)
                {  

                    // Whenever the current node is a list, a row is chosen before the next segment
                    // is looked up inside it.
                    if (rootDataItem.Value != null && rootDataItem.Value.ToString() == "[list]")
                    {
                        // For the paged list, row pageRowIndex is used if it exists. Otherwise the
                        // walk stays on the list node, and the next segment is then sought among
                        // nameless rows, which gives null.
                        if (rootDataItem.Name == pageName && isPage)
                        {
                            if (rootDataItem.DataItems != null &&rootDataItem.DataItems.Count>pageRowIndex)
                            {
                                rootDataItem = rootDataItem.DataItems[pageRowIndex];
                            } 
                        }
                        else if(rootDataItem.Name==rowCellName)
                        {
                            // For the list named rowCellName, row rowIndex is used, or row 0 when
                            // rowIndex is past the end; with two rows, rowIndex 5 reads row 0.
                            if (rootDataItem.DataItems!= null&& rootDataItem.DataItems.Count > 0)
                            {
                                if (rootDataItem.DataItems.Count >rowIndex)
                                {
                                    rootDataItem = rootDataItem.DataItems[rowIndex];
                                }
                                else
                                {
                                    rootDataItem = rootDataItem.DataItems[0];
                                }
                            }
                        }
                        else
                        {
                            // Any other list reads its first row.
                            if (rootDataItem.DataItems!= null && rootDataItem.DataItems.Count > 0)
                            {
                                rootDataItem = rootDataItem.DataItems[0];
                            }
                        }
                    }
                    
                    // Looks up the next segment among the chosen node's children; a null result
                    // makes the next pass return null.
                    rootDataItem = GetDataItemByName( names[i], rootDataItem, rowIndex);
                }
                else
                {
                    return null;
                }
            }

            return rootDataItem;
        }


        /// <summary>
        /// 获取数据项
        /// </summary>
        /// <param name="fullName"></param>
        /// <param name="rowIndex"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public DataItem GetDataItemByName(string fullName, int rowIndex, string name = "")
        {
            // Works like the overload above, except that it strips "IMG_" instead of "tb_rowIMG_",
            // has no paging, and picks rows using rowIndex and the optional list name.
            fullName = fullName.Replace(PdmIRConsts.TableRowYPageFlag, "");
            fullName = fullName.Replace(PdmIRConsts.TableRowNPageFlag, "");
            fullName = fullName.Replace(PdmIRConsts.RowFlag, "");
            fullName = fullName.Replace(PdmIRConsts.ImageFlag, "");
            string[] names = fullName.Split(new char[] { '_' });
            if (names.Length == 0)
            {
                return null;
            }

            // 获取根对象
            DataItem rootDataItem = null;
            // As above, the last top-level node named names[0] wins.
            for (int i = 0; i < dataItems.Count; i++)
            {
                if (dataItems[i].Name == names[0])
                {
                    rootDataItem = dataItems[i];
                }
            }
            if (rootDataItem == null)
            {
                return null;
            }

            // 获取子集对象
            for (int i = 1; i < names.Length; i++)
            {
                // A node without children ends the walk early and is returned as it is, even if
                // segments remain; "Title_X", where Title is a plain value, returns Title.
                if (rootDataItem != null && rootDataItem.DataItems != null)
                {
                    if (rootDataItem.Value != null && rootDataItem.Value.ToString()== "[list]")
                    {
                        // When name is given, row rowIndex is used if the previous segment equals
                        // name and that row exists; otherwise row 0 is used.
                        if( !string.IsNullOrEmpty(name))
                        {
                            if(names[i-1]== name && rootDataItem.DataItems.Count > rowIndex)
                            {
                                rootDataItem = rootDataItem.DataItems[rowIndex];
                            }
                            else
                            {
                                rootDataItem = rootDataItem.DataItems[0];
                            }
                        }
                        else if(rootDataItem.DataItems.Count > (i-1) && rootDataItem.DataItems.Count > rowIndex && rootDataItem.Name == names[i - 1])
                        {
                            // Without name, row rowIndex is used when the list has more than
                            // rowIndex rows and more than i-1 rows, and its name equals the
                            // previous segment.
                            rootDataItem = rootDataItem.DataItems[rowIndex];
                        }
                        else if( (i+1) == names.Length)
                        {
                            // If this list comes right before the last segment and rowIndex is
                            // past the end, null is returned rather than falling back to row 0.
                            if (rootDataItem.DataItems.Count <= rowIndex)
                            {
                                return null;
                            }
                            rootDataItem = rootDataItem.DataItems[rowIndex];
                        }
                        else
                        {
                            // Otherwise the first row is used.
                            rootDataItem = rootDataItem.DataItems[0];
                        }
                    }

                    rootDataItem = GetDataItemByName(names[i], rootDataItem, rowIndex);
                }
                else
                {
                    return rootDataItem;
                }
            }

            return rootDataItem;
        }

        /// <summary>
        /// 获取数据项
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="dataItem"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public DataItem GetDataItemByName(string fieldName, DataItem dataItem, int rowIndex)
        {
            List<DataItem> Items;
            // A null dataItem searches the top-level list; otherwise only the node's direct
            // children are searched. The first node with a matching name is returned, unlike the
            // root search in the other overloads, which keeps the last; rowIndex is not used.
            if (dataItem == null)
            {
                Items = dataItems;
            }
            else
            {
                Items = dataItem.DataItems;
            }
             
            if (Items != null)
            {
                foreach (DataItem item in Items)
                {
                    if (item.Name == fieldName)
                    {
                        return item;
                    }
                }
            }
            // null when no child has that name or the node has no children.
            return null;
        }
        
    }
}
