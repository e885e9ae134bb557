// Stand-in for MicroStation's item type API (Bentley.DgnPlatformNET and its DgnEC namespace):
// libraries of item types kept in the design file, and custom item instances on elements.
using System.Collections;
using System.Collections.Generic;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public class ItemTypeLibrary
    {
        private readonly DgnFile file;
        private readonly List<ItemType> itemTypes = new List<ItemType>();
        public string Name { get; private set; }
        private ItemTypeLibrary(string name, DgnFile file) { Name = name; this.file = file; }

        /// <summary>A library is found once it has been written to the file.</summary>
        public static ItemTypeLibrary FindByName(string name, DgnFile file)
        {
            return file.libraries.Find(l => l.Name == name);
        }
        public static ItemTypeLibrary Create(string name, DgnFile file) { return new ItemTypeLibrary(name, file); }
        public ItemType AddItemType(string name)
        {
            ItemType itemType = new ItemType(this, name);
            itemTypes.Add(itemType);
            return itemType;
        }
        public ItemType GetItemTypeByName(string name) { return itemTypes.Find(t => t.Name == name); }
        /// <summary>
        /// Write in this stub only registers the library with the in-memory file and always returns
        /// true. MicroStation's Write stores the library in the design file.
        /// </summary>
        public bool Write()
        {
            if (!file.libraries.Contains(this))
                file.libraries.Add(this);
            return true;
        }
    }

    public class ItemType : IEnumerable<CustomProperty>
    {
        private readonly List<CustomProperty> properties = new List<CustomProperty>();
        public ItemTypeLibrary Library { get; private set; }
        public string Name { get; private set; }
        internal ItemType(ItemTypeLibrary library, string name) { Library = library; Name = name; }

        public CustomProperty AddProperty(string name, bool isPublic)
        {
            CustomProperty property = new CustomProperty(name);
            properties.Add(property);
            return property;
        }
        public CustomProperty GetPropertyByName(string name) { return properties.Find(p => p.Name == name); }
        public bool RemoveProperty(CustomProperty property) { return properties.Remove(property); }
        /// <summary>Walks the properties themselves, so a property removed on the way ends the walk with an error.</summary>
        public IEnumerator<CustomProperty> GetEnumerator() { return properties.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class CustomProperty
    {
        public enum TypeKind { String }
        public string Name { get; private set; }
        public TypeKind Type { get; set; }
        public object DefaultValue { get; set; }
        private int Priority;
        internal CustomProperty(string name) { Name = name; }
        public bool IncrementPriority()
        {
            Priority++;
            return true;
        }
    }

    /// <summary>The custom items on one element. Edits reach the element through ScheduleChanges and ReplaceInModel.</summary>
    public class CustomItemHost
    {
        private readonly Element element;
        public CustomItemHost(Element element, bool includeReadOnly) { this.element = element; }

        /// <summary>A copy of the element's instance of that item type, or null.</summary>
        public IDgnECInstance GetCustomItem(string libraryName, string typeName)
        {
            CustomItemInstance found = element.items.Find(i => i.Library == libraryName && i.TypeName == typeName);
            return found == null ? null : found.Copy();
        }
        public IDgnECInstance ApplyCustomItem(ItemType itemType)
        {
            CustomItemInstance instance = new CustomItemInstance(itemType.Library.Name, itemType.Name);
            IEnumerator<CustomProperty> properties = itemType.GetEnumerator();
            while (properties.MoveNext())
                instance.values[properties.Current.Name] = (properties.Current.DefaultValue ?? "").ToString();
            return instance;
        }
    }
}

namespace Bentley.DgnPlatformNET.DgnEC
{
    public interface IDgnECInstance
    {
        bool IsReadOnly { get; set; }
        void ScheduleChanges(Element element);
        void SetAsString(string accessString, string value);
        string GetAsString(string accessString);
    }

    internal class CustomItemInstance : IDgnECInstance
    {
        internal readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public string Library { get; private set; }
        public string TypeName { get; private set; }
        public bool IsReadOnly { get; set; }
        internal CustomItemInstance(string library, string typeName) { Library = library; TypeName = typeName; }
        internal CustomItemInstance Copy()
        {
            CustomItemInstance copy = new CustomItemInstance(Library, TypeName) { IsReadOnly = IsReadOnly };
            foreach (KeyValuePair<string, string> value in values)
                copy.values.Add(value.Key, value.Value);
            return copy;
        }
        public void ScheduleChanges(Element element) { element.scheduled.Add(Copy()); }
        public void SetAsString(string accessString, string value)
        {
            if (!values.ContainsKey(accessString))
                throw new KeyNotFoundException(accessString);
            values[accessString] = value;
        }
        /// <summary>Throws for a property that the item type does not have.</summary>
        public string GetAsString(string accessString) { return values[accessString]; }
    }
}
