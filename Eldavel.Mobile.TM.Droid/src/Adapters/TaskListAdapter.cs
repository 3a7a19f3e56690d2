/*
 * Binds a list of TaskView items to Android list rows, filling each row with title, due date,
 * priority text and a status icon. Taps on a row or its three labels go to OnClick, which reads
 * the task ID stored in the tapped view's Tag and passes it on to the listener set through
 * ClickEventListener; with no listener set, those taps do nothing. The description icon instead
 * shows the task's description in a message box.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Eldavel.Mobile.Shared.Droid;
using Eldavel.Mobile.Shared.Models.SharedLmvTM;

namespace Eldavel.Mobile.TM.Droid.Adapters
{
	public class TaskListAdapter : BaseAdapter<TaskView>, View.IOnClickListener
    {
        private readonly Activity _activity;
        private readonly List<TaskView> _data;
        private ICustomClickEventListener _eventListener;

        public ICustomClickEventListener ClickEventListener
        {
            set
            {
                _eventListener = value;
            }
        }
        public TaskListAdapter(Activity activity, List<TaskView> data)
            
        {
            _activity = activity;
            // A null list is replaced by an empty one, so Count is zero rather than throwing.
            _data = data ?? new List<TaskView>();
        }

		public override TaskView this[int position] => _data[position];

		public override int Count => _data.Count;

		public override long GetItemId(int position)
		{
			// Row IDs are task IDs, not list positions.
			return _data[position].TaskID;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// Recycled rows are reused, so each tag, handler, image and text below is set again to
			// replace the previous task's values.
			var view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.layout_task, parent, false);

            var lblTilte = view.FindViewById<TextView>(Resource.Id.lblTaskPlanTitle);
            var lblDueDate = view.FindViewById<TextView>(Resource.Id.lblDueDate);
            var lblPriority = view.FindViewById<TextView>(Resource.Id.lblPriority);

			var imgStatus = view.FindViewById<ImageView>(Resource.Id.imgStatus);
			var imgBtnDescription = view.FindViewById<ImageView>(Resource.Id.imgBtnDescription);

			var item = this[position];

			view.SetOnClickListener(this);
			lblTilte.SetOnClickListener(this);
			lblDueDate.SetOnClickListener(this);
			lblPriority.SetOnClickListener(this);
			imgBtnDescription.Tag = item.TaskDescription;
			// Removing the handler before adding it keeps a recycled icon from collecting several
			// handlers and opening several message boxes per tap.
			imgBtnDescription.Click -= ImgBtnDescription_Click;
			imgBtnDescription.Click += ImgBtnDescription_Click;
			// The task ID is stored boxed as an int; OnClick unboxes it with (int), so any other
			// type here would throw there.
			view.Tag = item.TaskID;
			lblTilte.Tag = item.TaskID;
			lblDueDate.Tag = item.TaskID;
			lblPriority.Tag = item.TaskID;

			// Status 0 shows the fail icon; any other value, such as 2, shows pass.
			imgStatus.SetImageResource(item.TaskStatusID == 0 ? Resource.Drawable.task_status_fail : Resource.Drawable.task_status_pass);

			lblTilte.Text = item.TaskPlanTitle?.Trim();
            lblDueDate.Text = item.DueDate?.Trim();
            lblPriority.Text = item.Priority == 1 ? "High Priority" : "Low Priority";
            return view;
		}


		private void ImgBtnDescription_Click(object sender, System.EventArgs e)
		{
			var imageView = sender as View;
			var description = imageView?.Tag?.ToString();
			Util.MessageBox(_activity, description.IsNullOrEmpty() ? "Description is empty" : description, "Task Description");
		}

		public void OnClick(View v)
		{
            // Finds the first task with the tapped ID, takes its index and builds a new row view
            // for that index, which is passed to the listener along with the ID.
            _eventListener?.OnClickListner((int)v.Tag, GetView(_data.IndexOf(_data.FirstOrDefault(x => x.TaskID == (int)v.Tag)), null, null), null);
        }
    }
}
