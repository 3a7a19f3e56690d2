// Stand-in for the Android platform (Mono.Android): Android.Widget - text, buttons, layouts, pickers, toasts
// and popup menus (adapter views are in Adapters.cs).
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string _text = string.Empty;
        IInputFilter[] _filters = new IInputFilter[0];

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Null reads back as ""; the filters run on every assignment, and TextChanged fires after each.
        /// </summary>
        public string Text
        {
            get => _text;
            set
            {
                string text = value ?? string.Empty;
                foreach (IInputFilter filter in _filters)
                {
                    text = filter.Filter(text);
                }
                _text = text;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public string Hint { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public void SetFilters(IInputFilter[] filters)
        {
            _filters = filters ?? new IInputFilter[0];
        }

        /// <summary>
        /// The colour last set (ARGB), black until one is set.
        /// </summary>
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color.ToArgb();
        }

        /// <summary>
        /// This and SetTextSize are ignored here, while Android applies the typeface and size to
        /// the text.
        /// </summary>
        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The selection is not kept in this stub, and neither is the input type below, while
        /// Android stores both.
        /// </summary>
        public void SetSelection(int index)
        {
        }

        public void SetRawInputType(InputTypes type)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public abstract class CompoundButton : Button
    {
        bool _checked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// CheckedChange fires only on a real change; in a RadioGroup checking one unchecks the others.
        /// </summary>
        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                if (value && ParentGroup is RadioGroup group)
                {
                    group.Checked(this);
                }
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        /// <summary>
        /// A tap toggles the button, then runs the click handlers.
        /// </summary>
        public override bool PerformClick()
        {
            // Android's CompoundButton.performClick toggles and runs the listeners even when
            // disabled. Here a disabled button neither toggles nor runs them, and returns false.
            if (!Enabled)
            {
                return false;
            }
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            internal CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// A tap checks a radio button but never unchecks it.
        /// </summary>
        public override void Toggle()
        {
            if (!Checked)
            {
                base.Toggle();
            }
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    /// <summary>
    /// Keeps at most one of its radio buttons checked.
    /// </summary>
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override void AddView(View child)
        {
            base.AddView(child);
            if (child is RadioButton button && button.Checked)
            {
                Checked(button);
            }
        }

        internal void Checked(CompoundButton button)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) is RadioButton other && other != button)
                {
                    other.Checked = false;
                }
            }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// What the view shows (stand-in state for the device): a bitmap, or the drawable resource id (0 = none).
        /// </summary>
        public Bitmap ImageBitmap { get; private set; }

        public int ImageResource { get; private set; }

        public void SetImageBitmap(Bitmap bm)
        {
            ImageBitmap = bm;
            ImageResource = 0;
        }

        public void SetImageResource(int resId)
        {
            ImageBitmap = null;
            ImageResource = resId;
        }

        /// <summary>
        /// The scale type and adjustViewBounds are ignored here, while Android uses both to size
        /// and draw the image.
        /// </summary>
        public void SetScaleType(ScaleType scaleType)
        {
        }

        public void SetAdjustViewBounds(bool adjustViewBounds)
        {
        }

        public sealed class ScaleType
        {
            ScaleType()
            {
            }

            public static ScaleType CenterCrop { get; } = new ScaleType();

            public static ScaleType FitCenter { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>
    /// Month is 0-based, as on Android; starts on today.
    /// </summary>
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
            DateTime today = DateTime.Today;
            UpdateDate(today.Year, today.Month - 1, today.Day);
        }

        public DatePicker(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public int Year { get; private set; }

        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        public DateTime DateTime => new DateTime(Year, Month + 1, DayOfMonth);

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context)
        {
        }

        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Hour and Minute start at 0 here, while Android's TimePicker starts on the current time.
        /// </summary>
        public int Hour { get; set; }

        public int Minute { get; set; }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        readonly string _text;

        Toast(string text)
        {
            _text = text;
        }

        /// <summary>
        /// The context and duration are ignored here, while Android shows the toast for the short
        /// or long time given.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        /// <summary>
        /// The text goes to StandIn.Host.Toasts, where the device shows it.
        /// </summary>
        public void Show()
        {
            lock (StandIn.Host.Toasts)
            {
                StandIn.Host.Toasts.Add(_text);
            }
        }
    }

    /// <summary>
    /// Shown, it is StandIn.Host.CurrentMenu; choosing an item raises MenuItemClick.
    /// </summary>
    public class PopupMenu : Java.Lang.Object
    {
        readonly Android.Views.Menu _menu = new Android.Views.Menu();

        /// <summary>
        /// The anchor is ignored in this stub, while Android places the popup next to it.
        /// </summary>
        public PopupMenu(Context context, View anchor)
        {
            _menu.Chosen = item =>
            {
                var args = new MenuItemClickEventArgs(item);
                MenuItemClick?.Invoke(this, args);
                return args.Handled;
            };
        }

        public IMenu Menu => _menu;

        public void Inflate(int menuRes)
        {
            new MenuInflater().Inflate(menuRes, _menu);
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void Show()
        {
            StandIn.Host.ShowMenu(_menu);
        }

        public void Dismiss()
        {
            StandIn.Host.CloseMenu(_menu);
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            internal MenuItemClickEventArgs(IMenuItem item)
            {
                Item = item;
            }

            public IMenuItem Item { get; }

            public bool Handled { get; set; } = true;
        }
    }
}
