/*
 * Creates item type libraries and types in the active design file, attaches their items to
 * elements, and reads or writes the string properties of those items. ItemTypeCreate builds a
 * library and type with string properties and writes the library. AppendItemTypeToElement calls it
 * when the type is missing, then applies the item to an element. The static ItemTypeAttach chains
 * these steps: it ensures the type exists with ID and Length, attaches the item, then sets each
 * value through the ElementId overload, which finds the element again in the active model. Every
 * change to an element is queued with ScheduleChanges and then saved with ReplaceInModel.
 */
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;
using Bentley.MstnPlatformNET;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TELREBEX.Util
{
    /// <summary>
    /// Holds no fields, so the instance and static methods differ only in how they are called.
    /// </summary>
    public class ItemTypeUtil
    {
        // Appends the item type to the element.
        public void AppendItemTypeToElement(Element element, string itemLibName, string itemTypeName)
        {
            // 如果不存在 ItemTypeLibrary, 创建一个新的.
            ItemTypeLibrary itemTypeLib = ItemTypeLibrary.FindByName(itemLibName, Session.Instance.GetActiveDgnFile());
            // A library or type created here gets only the default properties InstallationID and
            // InnerInstallationID, because no property names are passed on.
            if (null == itemTypeLib || null == itemTypeLib.GetItemTypeByName(itemTypeName))
                itemTypeLib = ItemTypeCreate(itemLibName, itemTypeName);

            // After the branch above, the library holds the type, either found or just created, so
            // this lookup is expected to return it.
            ItemType itemType = itemTypeLib.GetItemTypeByName(itemTypeName);

            // 创建一个新的CustomItemHost对象.
            CustomItemHost customItemHost = new CustomItemHost(element, true);

            // 检查是否已经存在相应的实例, 返回的IDgnECInstance对象允许编辑 CustomItem 属性.
            IDgnECInstance itemInstance = customItemHost.GetCustomItem(itemLibName, itemTypeName);
            // An item already on the element is reused, so a second call does not apply the item
            // again.
            if (null == itemInstance)
            {
                // Add a new instance of the CustomItem to the element. This returns an object with which you can edit the CustomItem's properties.
                itemInstance = customItemHost.ApplyCustomItem(itemType);
            }

            // 标记实例是只读的.
            itemInstance.IsReadOnly = true;
            // ScheduleChanges only queues the instance changes on the element; ReplaceInModel
            // below writes the element, with those changes, back into its model.
            itemInstance.ScheduleChanges(element);

            // Save changes to element instance
            element.ReplaceInModel(element);
        }

        public static ItemTypeLibrary ItemTypeCreate(string itemLibName, string itemTypeName, params string[] propertys)
        {
            // Works on the active design file; the library is reused when found and created only
            // when absent.
            DgnFile file = Session.Instance.GetActiveDgnFile();
            //1. 创建一个新的ItemType库文件(如果还没有).
            ItemTypeLibrary itemTypeLib = ItemTypeLibrary.FindByName(itemLibName, file);
            if (null == itemTypeLib)
            {
                itemTypeLib = ItemTypeLibrary.Create(itemLibName, file);
            }

            //2. 在这个库文件中, 创建一个新的ItemType类型.
            itemTypeLib.AddItemType(itemTypeName);

            //3. 得到刚建的这个对象
            ItemType itemType = itemTypeLib.GetItemTypeByName(itemTypeName);

            //4. 添加默认属性
            if (propertys.Length == 0)
            {
                // With no names given, InstallationID defaults to "-1" and InnerInstallationID to
                // the empty string, both typed as strings.
                CustomProperty prop = itemType.AddProperty("InstallationID", true);
                prop.Type = CustomProperty.TypeKind.String;
                prop.DefaultValue = "-1";

                CustomProperty prop1 = itemType.AddProperty("InnerInstallationID", true);
                prop1.Type = CustomProperty.TypeKind.String;
                prop1.DefaultValue = string.Empty;
            }
            else
            {
                // Each passed name becomes a string property with an empty default; for { "ID",
                // "Length" } that gives exactly two properties, ID and Length.
                for (int index = 0; index < propertys.Length; index++)
                {
                    CustomProperty prop = itemType.AddProperty(propertys[index], true);
                    prop.Type = CustomProperty.TypeKind.String;
                    prop.DefaultValue = ""; // initialized to empty string
                }
            }

            //5. 写入文件
            itemTypeLib.Write();

            // The library has already been written, so callers can look up the new type in the
            // returned library straight away.
            return itemTypeLib;
        }

        public void ItemTypePropertyCreate(string itemLibName, string itemTypeName, string sPropertyName, string sPropertyValue)
        {
            DgnFile file = Session.Instance.GetActiveDgnFile();
            ItemTypeLibrary itemTypeLib = ItemTypeLibrary.FindByName(itemLibName, file);
            if (null == itemTypeLib)
                return;

            ItemType itemType = itemTypeLib.GetItemTypeByName(itemTypeName);
            CustomProperty existing = itemType.GetPropertyByName(sPropertyName);
            // The type is left as it is only when the property exists and IncrementPriority
            // returns true; a missing property or a false result leads to adding a string property
            // whose default is the given value.
            bool bRet = null != existing && existing.IncrementPriority();

            if (bRet == false)
            {
                // The library is written only on this branch, so the IncrementPriority path saves
                // nothing here.
                CustomProperty prop1 = itemType.AddProperty(sPropertyName, false);
                prop1.Type = CustomProperty.TypeKind.String;
                prop1.DefaultValue = sPropertyValue;

                //5. 写入文件
                itemTypeLib.Write();
            }
        }

        /// <summary>
        /// The type is created, in a new library if need be, only when it is missing. ID and
        /// Length are both stored as text. length.ToString() follows the current culture, so 12.5
        /// may be written as "12,5".
        /// </summary>
        public static void ItemTypeAttach(Element element, string id, double length)
        {
            // Step 1:创建一个新的ItemType库文件, 增加元素属性(长度, 精度, Id)
            string itemLibName = "材料属性";
            // These names are passed unchanged to every call below, so the lookups there find the
            // same library and type.
            string itemTypeName = "附加属性";
            string[] sPropertys = new string[] { "ID", "Length" };
            DgnFile file = Session.Instance.GetActiveDgnFile();
            ItemTypeLibrary itemTypeLib = ItemTypeLibrary.FindByName(itemLibName, file);
            // This repeats the check in AppendItemTypeToElement, so the type is built here with ID
            // and Length before that method could build it with its two default properties
            // instead.
            if (null == itemTypeLib || null == itemTypeLib.GetItemTypeByName(itemTypeName))
            {
                ItemTypeCreate(itemLibName, itemTypeName, sPropertys);
            }
            // Step 2:用户数据赋值
            ItemTypeUtil itemTypeUtil = new ItemTypeUtil();
            // Step 3:记录单元和ItemType关联起来
            ElementId elementId = element.ElementId;
            // The element id is read before this call because each property write looks the
            // element up again by id in the active model, so the element must belong to that
            // model.
            itemTypeUtil.AppendItemTypeToElement(element, itemLibName, itemTypeName);
            // Step 4:设置属性值
            itemTypeUtil.ItemTypeAttach(elementId, itemLibName, itemTypeName, sPropertys[0], id);
            // Each value is set in its own find, schedule and replace pass, so the element is
            // replaced three times in all, counting the attach.
            itemTypeUtil.ItemTypeAttach(elementId, itemLibName, itemTypeName, sPropertys[1], length.ToString());
        }

        //添加ItemType类型的元素属性
        public void ItemTypeAttach(ElementId elementId, string itemLibName , string itemTypeName, string sPropertyName, string sPropertyValue)
        {
            // 根据elementId找到element对象
            Element element = Session.Instance.GetActiveDgnModel().FindElementById(elementId);
            // 创建新的CustomItemHost对象
            CustomItemHost customItemHost = new CustomItemHost(element, true);
            // 检查是否已经存在相应的实例, 返回的IDgnECInstance对象可以编辑 CustomItem 属性.
            IDgnECInstance itemInstance = customItemHost.GetCustomItem(itemLibName, itemTypeName);
            // If the item was never applied, nothing is set and the element is not rewritten.
            if (null == itemInstance)
                return;
            //指定属性并赋值, 
            itemInstance.SetAsString(sPropertyName, sPropertyValue);
            // 标记实例是只读的
            itemInstance.IsReadOnly = true;
            itemInstance.ScheduleChanges(element);
            // 保存修改
            element.ReplaceInModel(element);
        }
        /// <summary>
        /// 移除ItemType类型的元素属性
        /// </summary>
        public void RemoveAllProName(string itemLibName, string itemTypeName)
        {
            DgnFile file = Session.Instance.GetActiveDgnFile();
            ItemTypeLibrary itemTypeLib = ItemTypeLibrary.FindByName(itemLibName, file);
            if (null == itemTypeLib)
                return;

            ItemType itemType = itemTypeLib.GetItemTypeByName(itemTypeName);

            // The properties are copied into a list first, so removing them from the type does not
            // alter the sequence being walked.
            IEnumerator<CustomProperty> props = new List<CustomProperty>(itemType).GetEnumerator();
            while (props.MoveNext())
            {
                itemType.RemoveProperty(props.Current);
            }
            // The removals reach the file only once the library is written; this method changes no
            // element that carries the item.
            itemTypeLib.Write();
        }


        /// <summary>
        /// Returns true only when the element carries an item of the named type from the named
        /// library.
        /// </summary>
        public static bool IsLibName(Element element, string itemLibName, string itemTypeName)
        {
            // 创建新的CustomItemHost对象
            CustomItemHost customItemHost = new CustomItemHost(element, true);
            if (null == customItemHost)
                return false;
            IDgnECInstance itemInstance = customItemHost.GetCustomItem(itemLibName, itemTypeName);
            if (null == itemInstance)
                return false;
            return true;
        }

        public static string PropertyGet(Element element, string libName, string typeName, string propertyName)
        {
            // 创建新的CustomItemHost对象
            CustomItemHost customItemHost = new CustomItemHost(element, true);
            string strOut = "";
            if (null == customItemHost)
                return string.Empty;
            IDgnECInstance itemInstance = customItemHost.GetCustomItem(libName, typeName);
            if (null == itemInstance)
                return string.Empty;
            // Any exception from GetAsString is swallowed and the empty string set above is
            // returned, so a caller cannot tell a failure from an empty value.
            try
            {
                strOut = itemInstance.GetAsString(propertyName);
            }
            catch (Exception)
            {
            }
            return strOut;
        }

        /// <summary>
        /// Uses the same lookup as PropertyGet, as an instance method, and likewise returns empty
        /// text when the item is missing or the read throws.
        /// </summary>
        public string ItemPropertyGet(Element element, string itemLibName, string itemTypeName, string sAccessString)
        {
            // 创建新的CustomItemHost对象
            CustomItemHost customItemHost = new CustomItemHost(element, true);
            string strOut = "";
            if (null == customItemHost)
                return string.Empty;
            IDgnECInstance itemInstance = customItemHost.GetCustomItem(itemLibName, itemTypeName);
            if (null == itemInstance)
                return string.Empty;
            try
            {
                strOut = itemInstance.GetAsString(sAccessString);
            }
            catch (Exception)
            {
            }
            return strOut;
        }
    }
}
