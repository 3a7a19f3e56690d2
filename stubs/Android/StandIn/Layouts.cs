// Stand-in for the Android platform (Mono.Android): the resource system - ids and names from every loaded
// class named Resource (nested Layout, Id, Drawable, Color, Menu, ...), layout inflation from
// Host.AppDir/Resources/layout/NAME.xml, menus from Resources/menu, colours and strings from Resources/values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class Layouts
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly object Gate = new object();
        static int _assemblyCount;
        static Dictionary<string, Dictionary<string, int>> _byName;
        static Dictionary<string, Dictionary<int, string>> _byId;
        static int _nextId = 0x7e000000;
        static string _valuesDir;
        static List<XElement> _values;

        /// <summary>
        /// The name of a layout id, or null.
        /// </summary>
        public static string LayoutName(int id) => Lookup("Layout", id);

        /// <summary>
        /// The name of a view or menu item id (as in android:id="@+id/NAME"), or null.
        /// </summary>
        public static string IdName(int id) => Lookup("Id", id);

        /// <summary>
        /// The id named NAME (Resource.Id.NAME, or given by a layout's @+id/NAME), or -1.
        /// </summary>
        public static int IdOf(string name)
        {
            lock (Gate)
            {
                Load();
                return _byName["Id"].TryGetValue(name, out int id) ? id : -1;
            }
        }

        /// <summary>
        /// The name of a resource id of any kind (drawables and colours first), or null.
        /// </summary>
        public static string Name(int id)
        {
            lock (Gate)
            {
                Load();
                foreach (string kind in new[] { "Drawable", "Color", "Layout", "Menu", "Id" }.Concat(_byId.Keys))
                {
                    if (_byId.TryGetValue(kind, out var names) && names.TryGetValue(id, out string name))
                    {
                        return name;
                    }
                }
                return null;
            }
        }

        static string Lookup(string kind, int id)
        {
            lock (Gate)
            {
                Load();
                return _byId.TryGetValue(kind, out var names) && names.TryGetValue(id, out string name) ? name : null;
            }
        }

        /// <summary>
        /// Reads the int fields of every Resource class's nested classes; reread when assemblies were loaded.
        /// The app's names win over the platform's (Android.Resource).
        /// </summary>
        static void Load()
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (_byName != null && assemblies.Length == _assemblyCount)
            {
                return;
            }
            _assemblyCount = assemblies.Length;
            var byName = new Dictionary<string, Dictionary<string, int>> { ["Id"] = new Dictionary<string, int>() };
            var byId = new Dictionary<string, Dictionary<int, string>> { ["Id"] = new Dictionary<int, string>() };
            IEnumerable<Type> resources = assemblies.Where(a => !a.IsDynamic).SelectMany(Types).Where(t => t.Name == "Resource" && !t.IsNested).OrderBy(t => t == typeof(Android.Resource));
            foreach (Type nested in resources.SelectMany(t => t.GetNestedTypes()))
            {
                if (!byName.ContainsKey(nested.Name))
                {
                    byName[nested.Name] = new Dictionary<string, int>();
                    byId[nested.Name] = new Dictionary<int, string>();
                }
                foreach (FieldInfo field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    int value = (int)(field.IsLiteral ? field.GetRawConstantValue() : field.GetValue(null));
                    byName[nested.Name].TryAdd(field.Name, value);
                    byId[nested.Name].TryAdd(value, field.Name);
                }
            }
            // Ids given only by a layout (@+id/NAME) keep the values made for them.
            if (_byName != null)
            {
                foreach (var pair in _byName["Id"].Where(p => p.Value >= 0x7e000000 && p.Value < _nextId))
                {
                    byName["Id"].TryAdd(pair.Key, pair.Value);
                    byId["Id"].TryAdd(pair.Value, pair.Key);
                }
            }
            _byName = byName;
            _byId = byId;
        }

        static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(t => t != null);
            }
        }

        /// <summary>
        /// The id of @+id/NAME, @id/NAME or @android:id/NAME; a name no Resource class has gets a new id.
        /// </summary>
        static int IdFor(string reference)
        {
            string name = reference.Substring(reference.IndexOf('/') + 1);
            lock (Gate)
            {
                Load();
                if (reference.StartsWith("@android:"))
                {
                    FieldInfo field = typeof(Android.Resource.Id).GetFields().FirstOrDefault(f => string.Equals(f.Name, name.Replace("_", string.Empty), StringComparison.OrdinalIgnoreCase));
                    return field == null ? -1 : (int)field.GetRawConstantValue();
                }
                if (!_byName["Id"].TryGetValue(name, out int id))
                {
                    id = _nextId++;
                    _byName["Id"][name] = id;
                    _byId["Id"][id] = name;
                }
                return id;
            }
        }

        /// <summary>
        /// Builds the view tree of the layout; with attach and a root, adds it to root and returns root.
        /// </summary>
        internal static View Inflate(Context context, int layoutId, ViewGroup root, bool attach)
        {
            View view;
            // Android's simple_spinner_dropdown_item is a CheckedTextView with the id text1, but
            // this stub builds a plain TextView with that id. No other platform layout has such a
            // case, so those are looked for as files in the app's own Resources/layout folder,
            // where Android would supply them itself.
            if (layoutId == Android.Resource.Layout.SimpleSpinnerDropDownItem)
            {
                view = new TextView(context) { Id = Android.Resource.Id.Text1 };
            }
            else
            {
                string name = LayoutName(layoutId) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x"));
                // Only Resources/layout is read. Android also chooses among configuration folders
                // such as layout-land by the device's state, but no such folder is read here. When
                // attach is false, root is ignored, whereas Android still uses it to make the
                // inflated view's layout parameters.
                view = Create(context, XDocument.Load(Path.Combine(Host.AppDir, "Resources", "layout", name + ".xml")).Root);
            }
            if (attach && root != null)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        static View Create(Context context, XElement element)
        {
            string tag = element.Name.LocalName;
            // Unlike Android, the special tags merge, include, fragment and view are not handled,
            // so they end in the exception below. A tag without a dot is looked for only in
            // Android.Widget and Android.Views, which are fewer packages than Android searches.
            Type type = tag.Contains('.')
                ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(tag)).FirstOrDefault(t => t != null)
                : typeof(View).Assembly.GetType("Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag);
            if (type == null || !typeof(View).IsAssignableFrom(type))
            {
                throw new InvalidOperationException("Binary XML file: Error inflating class " + tag);
            }
            var attributes = new Attributes(element);
            ConstructorInfo withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            var view = (View)(withAttributes != null ? withAttributes.Invoke(new object[] { context, attributes }) : Activator.CreateInstance(type, context));

            string value;
            if ((value = attributes.GetAttributeValue(AndroidNs.NamespaceName, "id")) != null)
            {
                view.Id = IdFor(value);
            }
            if (view is TextView text)
            {
                if ((value = attributes.GetAttributeValue(AndroidNs.NamespaceName, "text")) != null)
                {
                    text.Text = Text(value);
                }
                if ((value = attributes.GetAttributeValue(AndroidNs.NamespaceName, "hint")) != null)
                {
                    text.Hint = Text(value);
                }
            }
            if ((value = attributes.GetAttributeValue(AndroidNs.NamespaceName, "visibility")) != null)
            {
                view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            }
            if (view is LinearLayout linear && (value = attributes.GetAttributeValue(AndroidNs.NamespaceName, "orientation")) != null)
            {
                linear.Orientation = value == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            }
            if (view is CompoundButton button && attributes.GetAttributeValue(AndroidNs.NamespaceName, "checked") == "true")
            {
                button.Checked = true;
            }
            if (attributes.GetAttributeValue(AndroidNs.NamespaceName, "enabled") == "false")
            {
                view.Enabled = false;
            }
            if (view is ViewGroup group)
            {
                foreach (XElement child in element.Elements())
                {
                    group.AddView(Create(context, child));
                }
            }
            return view;
        }

        /// <summary>
        /// The items of Resources/menu/NAME.xml (also those inside a group): id, title, checkable, checked.
        /// </summary>
        internal static IEnumerable<(int Id, string Title, bool Checkable, bool Checked)> MenuItems(int menuRes)
        {
            string name = Lookup("Menu", menuRes) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + menuRes.ToString("x"));
            XDocument menu = XDocument.Load(Path.Combine(Host.AppDir, "Resources", "menu", name + ".xml"));
            // Descendants gathers the items of nested menu elements into one flat list, whereas
            // Android builds a submenu for an item's inner menu.
            foreach (XElement item in menu.Root.Descendants("item"))
            {
                string id = (string)item.Attribute(AndroidNs + "id");
                string title = (string)item.Attribute(AndroidNs + "title");
                string groupCheckable = (string)item.Parent.Attribute(AndroidNs + "checkableBehavior");
                bool checkable = (string)item.Attribute(AndroidNs + "checkable") == "true" || (item.Parent.Name.LocalName == "group" && groupCheckable != null && groupCheckable != "none");
                yield return (id == null ? 0 : IdFor(id), title == null ? null : Text(title), checkable, (string)item.Attribute(AndroidNs + "checked") == "true");
            }
        }

        /// <summary>
        /// The ARGB value of a colour (or colour-valued drawable) resource in Resources/values.
        /// </summary>
        internal static int Color(int id)
        {
            string name = Lookup("Color", id) ?? Lookup("Drawable", id);
            string value = name == null ? null : Value(name, "color", "drawable");
            while (value != null && value.StartsWith("@"))
            {
                value = Value(value.Substring(value.IndexOf('/') + 1), "color", "drawable");
            }
            if (value == null || !value.StartsWith("#"))
            {
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
            string hex = value.Substring(1);
            if (hex.Length <= 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            uint argb = Convert.ToUInt32(hex, 16);
            return unchecked((int)(hex.Length == 6 ? argb | 0xFF000000 : argb));
        }

        /// <summary>
        /// An attribute's text: @string/NAME from Resources/values, otherwise the literal with \n, \t, \', \" and \\
        /// escapes.
        /// </summary>
        static string Text(string value)
        {
            if (value.StartsWith("@string/"))
            {
                value = Value(value.Substring("@string/".Length), "string") ?? value;
            }
            return value.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\\\", "\\");
        }

        /// <summary>
        /// The text of the first &lt;KIND name="NAME"&gt; in any Resources/values/*.xml.
        /// </summary>
        static string Value(string name, params string[] kinds)
        {
            lock (Gate)
            {
                // Only the unqualified values folder is read. Android would also choose among
                // qualified folders, such as values-night, according to the configuration.
                string dir = Path.Combine(Host.AppDir, "Resources", "values");
                if (_values == null || _valuesDir != dir)
                {
                    _valuesDir = dir;
                    _values = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements()).ToList() : new List<XElement>();
                }
                return _values.FirstOrDefault(e => kinds.Contains(e.Name.LocalName) && (string)e.Attribute("name") == name)?.Value.Trim();
            }
        }

        /// <summary>
        /// A layout element's attributes, for the views' (Context, IAttributeSet) constructors.
        /// </summary>
        sealed class Attributes : IAttributeSet
        {
            readonly XElement _element;

            internal Attributes(XElement element)
            {
                _element = element;
            }

            public string GetAttributeValue(string namespaceUri, string name) => (string)_element.Attribute(XName.Get(name, namespaceUri ?? string.Empty));
        }
    }
}
