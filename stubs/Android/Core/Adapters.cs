// Stand-in for the Android platform (Mono.Android): Android.Widget adapters and adapter views (ListView,
// GridView, Spinner). An adapter view's children are the rows its adapter makes, rebuilt when the data changes.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);

        void RegisterDataSetObserver(DataSetObserver observer);

        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<DataSetObserver> _observers = new List<DataSetObserver>();

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// The views showing this adapter rebuild their rows.
        /// </summary>
        public void NotifyDataSetChanged()
        {
            foreach (DataSetObserver observer in _observers.ToArray())
            {
                observer.OnChanged();
            }
        }

        public void RegisterDataSetObserver(DataSetObserver observer)
        {
            _observers.Add(observer);
        }

        public void UnregisterDataSetObserver(DataSetObserver observer)
        {
            _observers.Remove(observer);
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(this[position]);
    }

    /// <summary>
    /// Shows each item's ToString() in the TextView of the item layout.
    /// </summary>
    public class ArrayAdapter : BaseAdapter
    {
        readonly Context _context;
        readonly int _resource;
        readonly int _textViewResourceId;
        readonly IList _objects;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects) : this(context, textViewResourceId, 0, objects)
        {
        }

        private protected ArrayAdapter(Context context, int resource, int textViewResourceId, IList objects)
        {
            _context = context;
            _resource = resource;
            _textViewResourceId = textViewResourceId;
            _objects = objects;
        }

        public override int Count => _objects.Count;

        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(_objects[position]);

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? new LayoutInflater(_context).Inflate(_resource, parent, false);
            TextView text = _textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView>(_textViewResourceId);
            if (text == null)
            {
                // Android throws Java's IllegalStateException here, not InvalidOperationException,
                // so a catch written for one type misses the other.
                throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            }
            text.Text = _objects[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects as IList ?? new List<T>(objects))
        {
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        IAdapter _adapter;
        readonly RowsObserver _observer;

        protected AdapterView(Context context) : base(context)
        {
            _observer = new RowsObserver(this);
        }

        protected AdapterView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        internal IAdapter RawAdapter
        {
            get => _adapter;
            set
            {
                _adapter?.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _adapter?.RegisterDataSetObserver(_observer);
                AdapterSet();
            }
        }

        public virtual int Count => _adapter?.Count ?? 0;

        /// <summary>
        /// -1 when nothing is selected (lists have no selection).
        /// </summary>
        public int SelectedItemPosition { get; internal set; } = -1;

        public Java.Lang.Object SelectedItem => _adapter != null && SelectedItemPosition >= 0 && SelectedItemPosition < _adapter.Count ? _adapter.GetItem(SelectedItemPosition) : null;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>
        /// A tap on the row at position (counting header rows); true when an ItemClick handler ran.
        /// </summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            // The view and id arguments are ignored and the event carries only Position. In
            // Android the click event also gives the clicked view and the row id, and the click
            // sound plays.
            if (ItemClick == null)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(position));
            return true;
        }

        public override void AddView(View child)
        {
            // Android throws Java's UnsupportedOperationException with this message, a different
            // type from NotSupportedException.
            throw new NotSupportedException("addView(View) is not supported in AdapterView");
        }

        internal void RaiseItemSelected(int position)
        {
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }

        internal virtual void AdapterSet()
        {
            Relayout();
        }

        internal virtual void DataChanged()
        {
            Relayout();
        }

        /// <summary>
        /// Rebuilds the children: the rows the adapter makes now.
        /// </summary>
        internal void Relayout()
        {
            SetChildren(LayoutRows());
        }

        /// <summary>
        /// Every row is made at once and GetView always gets a null convertView, so an adapter's
        /// branch that reuses convertView never runs here. Android makes only the rows on screen
        /// and passes back views scrolled out of sight.
        /// </summary>
        internal virtual List<View> LayoutRows()
        {
            var rows = new List<View>();
            for (int i = 0; i < (_adapter?.Count ?? 0); i++)
            {
                rows.Add(_adapter.GetView(i, null, this));
            }
            return rows;
        }

        sealed class RowsObserver : DataSetObserver
        {
            readonly AdapterView _owner;

            internal RowsObserver(AdapterView owner)
            {
                _owner = owner;
            }

            public override void OnChanged()
            {
                _owner.DataChanged();
            }
        }

        public class ItemClickEventArgs : EventArgs
        {
            internal ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            internal ItemSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public T Adapter
        {
            get => (T)RawAdapter;
            set => RawAdapter = value;
        }
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Only stored: nothing here draws or scrolls, unlike Android, which shows a draggable
        /// scroll thumb when this is set.
        /// </summary>
        public bool FastScrollEnabled { get; set; }
    }

    /// <summary>
    /// Its rows are the header views, the adapter's rows and the footer views, in that order.
    /// </summary>
    public class ListView : AbsListView
    {
        readonly List<View> _headers = new List<View>();
        readonly List<View> _footers = new List<View>();

        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int HeaderViewsCount => _headers.Count;

        public int FooterViewsCount => _footers.Count;

        public override int Count => _headers.Count + base.Count + _footers.Count;

        public void AddHeaderView(View v)
        {
            _headers.Add(v);
            Relayout();
        }

        public void AddFooterView(View v)
        {
            _footers.Add(v);
            Relayout();
        }

        internal override List<View> LayoutRows()
        {
            var rows = new List<View>(_headers);
            rows.AddRange(base.LayoutRows());
            rows.AddRange(_footers);
            return rows;
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }

        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>
    /// Shows the selected row. ItemSelected fires a moment later (on the UI thread's queue) whenever the
    /// selection differs from the last one reported, so also for the first row once an adapter is set.
    /// </summary>
    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        int _reported = -1;
        bool _checkPosted;

        protected AbsSpinner(Context context) : base(context)
        {
        }

        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Any position is kept, also -1 or one past the rows (then nothing is selected).
        /// </summary>
        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            Relayout();
            PostSelectionCheck();
        }

        internal override void AdapterSet()
        {
            _reported = -1;
            SelectedItemPosition = Count > 0 ? 0 : -1;
            base.AdapterSet();
            PostSelectionCheck();
        }

        internal override void DataChanged()
        {
            if (SelectedItemPosition >= Count)
            {
                SelectedItemPosition = Count - 1;
            }
            if (SelectedItemPosition < 0 && Count > 0)
            {
                SelectedItemPosition = 0;
            }
            base.DataChanged();
            PostSelectionCheck();
        }

        internal override List<View> LayoutRows()
        {
            var rows = new List<View>();
            if (SelectedItemPosition >= 0 && SelectedItemPosition < Count)
            {
                rows.Add(RawAdapter.GetView(SelectedItemPosition, null, this));
            }
            return rows;
        }

        void PostSelectionCheck()
        {
            if (_checkPosted)
            {
                return;
            }
            _checkPosted = true;
            StandIn.Host.Post(() =>
            {
                _checkPosted = false;
                if (SelectedItemPosition != _reported)
                {
                    _reported = SelectedItemPosition;
                    if (_reported >= 0 && _reported < Count)
                    {
                        RaiseItemSelected(_reported);
                    }
                }
            });
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
