// Stand-in for the Android platform (Mono.Android): Android.Views - the view tree, the layout inflater,
// menus - and Android.Views.InputMethods (the soft keyboard, which this device does not have).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View : Java.Lang.Object
    {
        IOnClickListener _onClickListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public Context Context { get; }

        internal ViewGroup ParentGroup { get; set; }

        /// <summary>
        /// -1 (no id) until set by the layout or the code.
        /// </summary>
        public int Id { get; set; } = -1;

        public Java.Lang.Object Tag { get; set; }

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public event EventHandler Click;

        public void SetOnClickListener(IOnClickListener l)
        {
            _onClickListener = l;
        }

        /// <summary>
        /// A tap: a disabled view ignores it. True when a click handler ran.
        /// </summary>
        public virtual bool PerformClick()
        {
            // Android's performClick runs the click listener even on a disabled view, because only
            // touch input checks Enabled. Here a disabled view returns false and no handler runs.
            if (!Enabled)
            {
                return false;
            }
            Click?.Invoke(this, EventArgs.Empty);
            _onClickListener?.OnClick(this);
            return Click != null || _onClickListener != null;
        }

        /// <summary>
        /// This view or the first descendant (depth first, in child order) with the id; null when none.
        /// </summary>
        public View FindViewById(int id) => id == -1 ? null : FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public bool IsAttachedToWindow
        {
            get
            {
                View view = this;
                while (view.ParentGroup != null)
                {
                    view = view.ParentGroup;
                }
                return view is DecorFrame decor && decor.Attached();
            }
        }

        /// <summary>
        /// Always null here, attached or not, while Android gives the window's token once the view
        /// is attached to a window.
        /// </summary>
        public IBinder WindowToken => null;

        public void SetBackgroundColor(Android.Graphics.Color color)
        {
            Background = new Android.Graphics.Drawables.ColorDrawable(color);
        }

        public void SetBackgroundResource(int resid)
        {
            Background = new Android.Graphics.Drawables.ColorDrawable(new Android.Graphics.Color(StandIn.Layouts.Color(resid)));
        }

        public Android.Graphics.Drawables.Drawable Background { get; set; }

        /// <summary>
        /// Padding is dropped in this stub, while Android stores it and uses it in layout.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// This and SetMinimumWidth are ignored here, unlike Android, which keeps each minimum for
        /// measuring.
        /// </summary>
        public void SetMinimumHeight(int minHeight)
        {
        }

        public void SetMinimumWidth(int minWidth)
        {
        }

        /// <summary>
        /// Measure does nothing and MeasuredHeight stays 0 here, while Android's measure pass sets
        /// the measured size from the specs.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        public int MeasuredHeight => 0;

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public float Alpha { get; set; } = 1f;

        public interface IOnClickListener
        {
            void OnClick(View v);
        }
    }

    public abstract class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child)
        {
            if (child.ParentGroup != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            child.ParentGroup = this;
            _children.Add(child);
        }

        public void RemoveAllViews()
        {
            SetChildren(new View[0]);
        }

        /// <summary>
        /// Replaces the children (adapter views lay out their rows through this).
        /// </summary>
        internal void SetChildren(IEnumerable<View> children)
        {
            foreach (View child in _children)
            {
                child.ParentGroup = null;
            }
            _children.Clear();
            foreach (View child in children)
            {
                child.ParentGroup?._children.Remove(child);
                child.ParentGroup = this;
                _children.Add(child);
            }
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (View child in _children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// Margins are dropped in this stub, while Android stores them on the params.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }
    }

    /// <summary>
    /// A root of a window (an activity's or a dialog's content, an action bar); views under it are attached
    /// while the window is (an activity's from its first resume, a dialog's while shown).
    /// </summary>
    internal sealed class DecorFrame : FrameLayout
    {
        internal DecorFrame(Context context, int id, Func<bool> attached) : base(context)
        {
            Id = id;
            Attached = attached;
        }

        internal Func<bool> Attached { get; }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context _context;

        internal LayoutInflater(Context context)
        {
            _context = context;
        }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>
        /// Builds the view tree of Resources/layout/name.xml; attached to root it returns root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => StandIn.Layouts.Inflate(_context, resource, root, attachToRoot);
    }

    public enum MenuPerformFlags
    {
        None = 0
    }

    public interface IMenu
    {
        int Size();

        IMenuItem GetItem(int index);

        IMenuItem FindItem(int id);

        /// <summary>
        /// Chooses the item with the id, as a tap on it does, and closes the menu.
        /// </summary>
        bool PerformIdentifierAction(int id, MenuPerformFlags flags);
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        string Title { get; }

        bool IsCheckable { get; }

        bool IsChecked { get; }

        IMenuItem SetCheckable(bool checkable);

        IMenuItem SetChecked(bool @checked);
    }

    public class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater()
        {
        }

        /// <summary>
        /// Adds the items of Resources/menu/name.xml to the menu.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            // The cast means only a menu built by this stub can be filled: any other IMenu throws
            // InvalidCastException, where Android accepts any menu.
            foreach (var (id, title, checkable, isChecked) in StandIn.Layouts.MenuItems(menuRes))
            {
                ((Menu)menu).Items.Add(new MenuItem(id, title) { IsCheckable = checkable, IsChecked = isChecked });
            }
        }
    }

    internal sealed class Menu : IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        /// <summary>
        /// Runs the owner's handling of a chosen item.
        /// </summary>
        internal Func<IMenuItem, bool> Chosen;

        public int Size() => Items.Count;

        public IMenuItem GetItem(int index) => Items[index];

        public IMenuItem FindItem(int id) => Items.Find(i => i.ItemId == id);

        public bool PerformIdentifierAction(int id, MenuPerformFlags flags)
        {
            IMenuItem item = FindItem(id);
            if (item == null)
            {
                return false;
            }
            StandIn.Host.CloseMenu(this);
            return Chosen != null && Chosen(item);
        }
    }

    internal sealed class MenuItem : IMenuItem
    {
        internal MenuItem(int id, string title)
        {
            ItemId = id;
            Title = title;
        }

        public int ItemId { get; }

        public string Title { get; }

        public bool IsCheckable { get; set; }

        public bool IsChecked { get; set; }

        public IMenuItem SetCheckable(bool checkable)
        {
            IsCheckable = checkable;
            return this;
        }

        public IMenuItem SetChecked(bool @checked)
        {
            IsChecked = @checked;
            return this;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0,
        NotAlways = 2
    }

    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager()
        {
        }

        /// <summary>
        /// There is no soft keyboard to hide.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}
