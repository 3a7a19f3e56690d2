// Stand-in for the phone: the console program that loads the app, starts its launcher activity, pumps the one UI
// thread and plays the user - it reads commands (script, then standard input) and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using StandIn;
using Xamarin.Controls;

namespace Device
{
    /// <summary>
    /// Also used by the tests: Launch starts the app, Do runs one command and returns what the phone then shows.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The app's action bar button that pops up its menu (the options menu of this app).
        /// </summary>
        const string MenuButton = "btnMenu";

        static readonly List<Entry> Entries = new List<Entry>();
        static readonly List<string> Lines = new List<string>();

        /// <summary>
        /// A visible view as last listed: #N is its place in the list; List/Row the adapter row it sits in.
        /// </summary>
        sealed class Entry
        {
            public View View;
            public AdapterView List;
            public int Row;
            public bool InDialog;
        }

        sealed class DeviceException : Exception
        {
            public DeviceException(string message) : base(message)
            {
            }
        }

        static int Main(string[] args)
        {
            string data = "data", script = null, start = null;
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (value == null || (args[i] != "--data" && args[i] != "--script" && args[i] != "--start"))
                {
                    Console.Error.WriteLine("usage: Device [--data DIR] [--script FILE] [--start CLASS]");
                    return 2;
                }
                data = args[i] == "--data" ? value : data;
                script = args[i] == "--script" ? value : script;
                start = args[i] == "--start" ? value : start;
            }
            if (!Launch(data, start))
            {
                Console.Error.WriteLine(start == null ? "The app has no MainLauncher activity." : "No activity named " + start + ".");
                return 1;
            }
            Console.Write(Show());
            IEnumerable<string> commands = script == null ? ReadInput() : File.ReadLines(script).Concat(ReadInput());
            foreach (string line in commands)
            {
                string command = line.Trim();
                if (command.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + command);
                if (command == "quit")
                {
                    break;
                }
                Console.Write(Do(command));
            }
            return 0;
        }

        /// <summary>
        /// Loads the app and starts its launcher activity (or the one named); false when there is none.
        /// </summary>
        public static bool Launch(string data, string start = null)
        {
            Host.DataDir = data;
            Assembly app = Assembly.Load(new AssemblyName("Eldavel.Mobile.TM.Droid"));
            var assemblies = new List<Assembly> { app };
            assemblies.AddRange(app.GetReferencedAssemblies().Select(Assembly.Load));
            List<Type> activities = assemblies.SelectMany(a => a.GetTypes()).Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            Type launcher = start == null
                ? activities.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                : activities.FirstOrDefault(t => t.FullName == start || t.Name == start);
            if (launcher == null)
            {
                return false;
            }
            Host.Start(launcher);
            return true;
        }

        /// <summary>
        /// Runs one command and returns the screen after it, or the "! ..." line when the command could not be done.
        /// </summary>
        public static string Do(string command)
        {
            try
            {
                Run(command);
            }
            catch (DeviceException exception)
            {
                return "! " + exception.Message + System.Environment.NewLine;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception);
                Host.Errors.Add(exception);
            }
            Host.RunUntilIdle();
            return Show();
        }

        static IEnumerable<string> ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                yield return line;
            }
        }

        static void Run(string command)
        {
            string[] parts = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "screen":
                    break;
                case "tap":
                    Tap(Find(Arg(parts, 1)));
                    break;
                case "type":
                    {
                        var text = As<TextView>(Find(Arg(parts, 1)));
                        int at = command.IndexOf(parts[1], command.IndexOf(' ')) + parts[1].Length;
                        // The text replaces the field's whole content in one assignment, where a
                        // person on a real phone would enter it key by key through the keyboard.
                        text.Text = command.Substring(at).Trim();
                        break;
                    }
                case "select":
                    {
                        var spinner = As<AbsSpinner>(Find(Arg(parts, 1)));
                        spinner.SetSelection(Position(Arg(parts, 2), spinner.Count));
                        break;
                    }
                case "item":
                    {
                        var list = As<AdapterView>(Find(Arg(parts, 1)));
                        ClickRow(list, Position(Arg(parts, 2), list.ChildCount), null);
                        break;
                    }
                case "check":
                    As<CompoundButton>(Find(Arg(parts, 1))).PerformClick();
                    break;
                case "back":
                    Host.Back();
                    break;
                case "menu":
                    ChooseMenu(parts.Length > 1 ? parts[1] : null);
                    break;
                case "dialog":
                    PressDialog(Arg(parts, 1));
                    break;
                case "draw":
                    Draw(parts.Skip(1));
                    break;
                case "scan":
                    if (!BarcodeScanner.Pending)
                    {
                        throw new DeviceException("nothing is waiting for a scan");
                    }
                    BarcodeScanner.Answer(Arg(parts, 1));
                    break;
                case "gps":
                    if (Arg(parts, 1) == "off")
                    {
                        DeviceState.Fix = null;
                        DeviceState.LocationEnabled = false;
                    }
                    else
                    {
                        DeviceState.LocationEnabled = true;
                        DeviceState.Fix = (Number(Arg(parts, 1)), Number(Arg(parts, 2)));
                    }
                    break;
                case "network":
                    if (!Enum.TryParse(Arg(parts, 1), true, out NetworkKind kind) || !Enum.IsDefined(kind) || char.IsDigit(parts[1][0]))
                    {
                        throw new DeviceException("network wifi|mobile|offline");
                    }
                    DeviceState.Network = kind;
                    break;
                case "date":
                    {
                        if (!DateTime.TryParseExact(parts.Last(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) || parts.Length < 2)
                        {
                            throw new DeviceException("date [ID] YYYY-MM-DD");
                        }
                        SetPicker<DatePicker>(parts.Length > 2 ? parts[1] : null, picker => picker.UpdateDate(date.Year, date.Month - 1, date.Day));
                        break;
                    }
                case "time":
                    {
                        if (!DateTime.TryParseExact(parts.Last(), "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time) || parts.Length < 2)
                        {
                            throw new DeviceException("time [ID] HH:MM");
                        }
                        SetPicker<TimePicker>(parts.Length > 2 ? parts[1] : null, picker =>
                        {
                            picker.Hour = time.Hour;
                            picker.Minute = time.Minute;
                        });
                        break;
                    }
                case "wait":
                    if (!Host.WaitIdle(TimeSpan.FromSeconds(60)))
                    {
                        Console.WriteLine("! still busy after 60 s");
                    }
                    break;
                default:
                    throw new DeviceException("unknown command: " + parts[0]);
            }
        }

        static string Arg(string[] parts, int index)
        {
            if (index >= parts.Length)
            {
                throw new DeviceException(parts[0] + ": missing argument");
            }
            return parts[index];
        }

        static double Number(string text)
        {
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                throw new DeviceException("not a number: " + text);
            }
            return value;
        }

        static int Position(string text, int count)
        {
            if (!int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out int position) || position >= count)
            {
                throw new DeviceException("no row " + text + " (" + count + " rows)");
            }
            return position;
        }

        static T As<T>(Entry entry) where T : View
        {
            if (!(entry.View is T view))
            {
                throw new DeviceException(Describe(entry.View) + " is not a " + typeof(T).Name);
            }
            if (!view.Enabled)
            {
                throw new DeviceException(Describe(view) + " is disabled");
            }
            return view;
        }

        /// <summary>
        /// A tap; one that no click handler takes goes to the list row the view sits in.
        /// </summary>
        static void Tap(Entry entry)
        {
            As<View>(entry);
            if (!entry.View.PerformClick() && entry.List != null)
            {
                ClickRow(entry.List, entry.Row, entry.View);
            }
        }

        /// <summary>
        /// A tap on a row: the row view's own click handler takes it, else the list's ItemClick.
        /// </summary>
        static void ClickRow(AdapterView list, int position, View tapped)
        {
            View row = list.GetChildAt(position);
            if (row == tapped || !row.PerformClick())
            {
                list.PerformItemClick(row, position, position);
            }
        }

        /// <summary>
        /// #N, or the first visible view with the id name (the dialog's views first).
        /// </summary>
        static Entry Find(string id)
        {
            List();
            if (id.StartsWith("#"))
            {
                if (!int.TryParse(id.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out int n) || n < 1 || n > Entries.Count)
                {
                    throw new DeviceException("no view " + id);
                }
                return Entries[n - 1];
            }
            int value = Layouts.IdOf(id);
            if (value == -1)
            {
                throw new DeviceException("unknown id: " + id);
            }
            return Entries.Where(e => e.View.Id == value).OrderBy(e => e.InDialog ? 0 : 1).FirstOrDefault()
                ?? throw new DeviceException(id + " is not on the screen");
        }

        /// <summary>
        /// Chooses an item of the open menu, opening the activity's menu first when none is open; no item: opens it.
        /// </summary>
        static void ChooseMenu(string item)
        {
            List();
            if (Host.CurrentMenu == null)
            {
                Entry button = Entries.FirstOrDefault(e => Layouts.IdName(e.View.Id) == MenuButton && !e.InDialog);
                if (button == null)
                {
                    throw new DeviceException("the activity has no options menu");
                }
                Tap(button);
                Host.RunUntilIdle();
            }
            IMenu menu = Host.CurrentMenu;
            if (item == null)
            {
                return;
            }
            if (menu == null || menu.FindItem(Layouts.IdOf(item)) == null)
            {
                throw new DeviceException("no menu item " + item);
            }
            menu.PerformIdentifierAction(Layouts.IdOf(item), MenuPerformFlags.None);
        }

        static void PressDialog(string which)
        {
            var dialog = Host.CurrentDialog as AlertDialog;
            if (which != "positive" && which != "negative")
            {
                throw new DeviceException("dialog positive|negative (list dialogs are not supported)");
            }
            Button button = dialog?.GetButton((int)(which == "positive" ? DialogButtonType.Positive : DialogButtonType.Negative));
            if (button == null)
            {
                throw new DeviceException("no dialog with a " + which + " button");
            }
            button.PerformClick();
        }

        static void Draw(IEnumerable<string> points)
        {
            List();
            var pad = Entries.Select(e => e.View).OfType<SignaturePadView>().FirstOrDefault()
                ?? throw new DeviceException("no signature pad on the screen");
            var stroke = new List<(float X, float Y)>();
            foreach (string point in points)
            {
                string[] xy = point.Split(',');
                if (xy.Length != 2)
                {
                    throw new DeviceException("draw X,Y X,Y ...");
                }
                stroke.Add(((float)Number(xy[0]), (float)Number(xy[1])));
            }
            if (stroke.Count == 0)
            {
                throw new DeviceException("draw X,Y X,Y ...");
            }
            pad.AddStroke(stroke);
        }

        /// <summary>
        /// Sets the open dialog's picker (else the picker on the screen, else the one the field opens when tapped),
        /// then presses the dialog's OK.
        /// </summary>
        static void SetPicker<T>(string id, Action<T> set) where T : View
        {
            List();
            T picker = Entries.Where(e => e.InDialog).Select(e => e.View).OfType<T>().FirstOrDefault();
            if (picker == null && id != null)
            {
                Entry field = Find(id);
                if (field.View is T onScreen)
                {
                    set(onScreen);
                    return;
                }
                Tap(field);
                Host.RunUntilIdle();
                List();
                picker = Entries.Where(e => e.InDialog).Select(e => e.View).OfType<T>().FirstOrDefault();
            }
            if (picker == null)
            {
                throw new DeviceException("no " + typeof(T).Name + " is open");
            }
            set(picker);
            Dialog dialog = Host.CurrentDialog;
            Button ok = (dialog as AlertDialog)?.GetButton((int)DialogButtonType.Positive)
                ?? Entries.Where(e => e.InDialog).Select(e => e.View).OfType<Button>().FirstOrDefault(b => string.Equals(b.Text, "OK", StringComparison.OrdinalIgnoreCase));
            ok?.PerformClick();
        }

        /// <summary>
        /// Lists the screen into Entries and Lines: the top activity, its action bar, its content, the dialog, the
        /// menu and the toasts.
        /// </summary>
        static void List()
        {
            Entries.Clear();
            Lines.Clear();
            Activity top = Host.Top;
            if (top == null)
            {
                Lines.Add("== (no activity: the app has closed) ==");
            }
            else
            {
                Lines.Add("== " + top.GetType().Name + ": " + top.Title + " ==");
                if ((top.ActionBar.DisplayOptions & ActionBarDisplayOptions.ShowCustom) != 0)
                {
                    Walk(top.ActionBar.CustomView, 0, null, -1, false);
                }
                WalkChildren(top.FindViewById(Android.Resource.Id.Content) as ViewGroup, false);
            }
            Dialog dialog = Host.CurrentDialog;
            if (dialog != null)
            {
                Lines.Add("-- dialog (" + dialog.GetType().Name + ") --");
                WalkChildren(dialog.FindViewById(Android.Resource.Id.Content) as ViewGroup, true);
            }
            IMenu menu = Host.CurrentMenu;
            if (menu != null)
            {
                Lines.Add("-- menu --");
                for (int i = 0; i < menu.Size(); i++)
                {
                    IMenuItem item = menu.GetItem(i);
                    Lines.Add("  " + (Layouts.IdName(item.ItemId) ?? item.ItemId.ToString(CultureInfo.InvariantCulture)) + " " + Quote(item.Title) + (item.IsChecked ? " [x]" : item.IsCheckable ? " [ ]" : string.Empty));
                }
            }
        }

        static void WalkChildren(ViewGroup root, bool inDialog)
        {
            for (int i = 0; i < (root?.ChildCount ?? 0); i++)
            {
                Walk(root.GetChildAt(i), 0, null, -1, inDialog);
            }
        }

        /// <summary>
        /// Lists a visible view and its visible children; plain platform layouts without an id are not listed.
        /// </summary>
        static void Walk(View view, int depth, AdapterView list, int row, bool inDialog)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }
            bool layout = view is ViewGroup && !(view is AdapterView || view is DatePicker || view is TimePicker)
                && Layouts.IdName(view.Id) == null && view.GetType().Assembly == typeof(View).Assembly;
            if (!layout)
            {
                Entries.Add(new Entry { View = view, List = list, Row = row, InDialog = inDialog });
                Lines.Add(new string(' ', depth * 2) + "#" + Entries.Count + " " + Describe(view));
                depth++;
            }
            if (view is AbsSpinner || !(view is ViewGroup group))
            {
                return;
            }
            for (int i = 0; i < group.ChildCount; i++)
            {
                View child = group.GetChildAt(i);
                if (view is AdapterView adapterView && child.Visibility == ViewStates.Visible)
                {
                    Lines.Add(new string(' ', depth * 2) + "row " + i + ":");
                    Walk(child, depth + 1, adapterView, i, inDialog);
                }
                else
                {
                    Walk(child, depth, list, row, inDialog);
                }
            }
        }

        /// <summary>
        /// Id name, type, text and state of a view.
        /// </summary>
        static string Describe(View view)
        {
            string name = Layouts.IdName(view.Id) ?? (view.Id == -1 ? null : "id=" + view.Id.ToString(CultureInfo.InvariantCulture));
            string text = (name == null ? string.Empty : name + " ") + view.GetType().Name;
            if (view is TextView textView)
            {
                text += " " + Quote(textView.Text);
                if (string.IsNullOrEmpty(textView.Text) && !string.IsNullOrEmpty(textView.Hint))
                {
                    text += " hint=" + Quote(textView.Hint);
                }
                if (textView.CurrentTextColor != Android.Graphics.Color.Black.ToArgb())
                {
                    text += " color=#" + (textView.CurrentTextColor & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture);
                }
            }
            if (view is CompoundButton button)
            {
                text += button.Checked ? " [x]" : " [ ]";
            }
            if (view is AbsSpinner spinner)
            {
                text += " selected " + spinner.SelectedItemPosition + " " + Quote(RowText(spinner, spinner.SelectedItemPosition)) + "; choices: "
                    + string.Join(" | ", Enumerable.Range(0, spinner.Count).Select(i => i + " " + Quote(RowText(spinner, i))));
            }
            else if (view is AdapterView adapterView)
            {
                text += " (" + adapterView.ChildCount + " rows)";
            }
            if (view is DatePicker datePicker)
            {
                text += " " + datePicker.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            if (view is TimePicker timePicker)
            {
                text += " " + timePicker.Hour.ToString("00", CultureInfo.InvariantCulture) + ":" + timePicker.Minute.ToString("00", CultureInfo.InvariantCulture);
            }
            if (view is ImageView image && (image.ImageBitmap != null || image.ImageResource != 0))
            {
                text += image.ImageBitmap != null ? " image " + image.ImageBitmap.Width + "x" + image.ImageBitmap.Height
                    : " image " + (Layouts.Name(image.ImageResource) ?? image.ImageResource.ToString(CultureInfo.InvariantCulture));
            }
            if (view.Background is Android.Graphics.Drawables.ColorDrawable background && (background.Color.ToArgb() & unchecked((int)0xFF000000)) != 0)
            {
                text += " bg=#" + (background.Color.ToArgb() & 0xFFFFFF).ToString("X6", CultureInfo.InvariantCulture);
            }
            if (view is SignaturePadView pad)
            {
                text += " " + pad.Points.Length + " points";
            }
            if (!view.Enabled)
            {
                text += " disabled";
            }
            return text;
        }

        /// <summary>
        /// The first text of the spinner row the adapter makes for the position.
        /// </summary>
        static string RowText(AbsSpinner spinner, int position)
        {
            if (position < 0 || position >= spinner.Count)
            {
                return string.Empty;
            }
            var pending = new Stack<View>();
            pending.Push(spinner.Adapter.GetView(position, null, spinner));
            while (pending.Count > 0)
            {
                View view = pending.Pop();
                if (view is TextView text)
                {
                    return text.Text;
                }
                for (int i = (view as ViewGroup)?.ChildCount - 1 ?? -1; i >= 0; i--)
                {
                    pending.Push(((ViewGroup)view).GetChildAt(i));
                }
            }
            return string.Empty;
        }

        static string Quote(string text) => "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"";

        /// <summary>
        /// Prints the screen, then the toasts shown since (and clears them) and the app's unhandled errors.
        /// </summary>
        static string Show()
        {
            List();
            var screen = new System.Text.StringBuilder();
            foreach (string line in Lines)
            {
                screen.AppendLine(line);
            }
            lock (Host.Toasts)
            {
                foreach (string toast in Host.Toasts)
                {
                    screen.AppendLine("-- toast: " + toast);
                }
                Host.Toasts.Clear();
            }
            lock (Host.Errors)
            {
                foreach (Exception error in Host.Errors)
                {
                    screen.AppendLine("! app error: " + error.GetType().Name + ": " + error.Message);
                }
                Host.Errors.Clear();
            }
            return screen.AppendLine().ToString();
        }
    }
}
