/*
 * A RelativeLayout that works as a checkable list row. It keeps its own checked flag and adds the
 * checked state to its drawable state, so state-based drawables react to it. It also switches its
 * background between the selected and normal color resources whenever the flag changes.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace BXMobileClientFramework.Widgets
{
    internal class BXCheckableRelativeLayout : RelativeLayout, ICheckable
    {
        private bool myChecked;

        public BXCheckableRelativeLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public BXCheckableRelativeLayout(Context context)
            : base(context)
        {
        }

        public BXCheckableRelativeLayout(Context context, IAttributeSet attr)
            : base(context, attr)
        {
        }

        public BXCheckableRelativeLayout(Context context, IAttributeSet attr, int defStyleAttr)
            : base(context, attr, defStyleAttr)
        {
        }

        public bool Checked
        {
            get { return myChecked; }
            set
            {
                // Assigning the current value again does nothing, so no redraw or color change
                // happens.
                if (value != myChecked)
                {
                    myChecked = value;
                    // This makes Android rebuild the drawable state through OnCreateDrawableState,
                    // which reads the flag just stored.
                    RefreshDrawableState();
                    ChangeBackgroundColor(Checked);
                }
            }
        }

        public void Toggle()
        {
            Checked = !myChecked;
            ChangeBackgroundColor(Checked);
        }

        protected override int[] OnCreateDrawableState(int extraSpace)
        {
            // One extra slot is requested so MergeDrawableStates has room to add the checked
            // state.
            int[] drawableState = base.OnCreateDrawableState(extraSpace + 1);
            if (Checked)
                View.MergeDrawableStates(drawableState, CHECKED_STATE_SET);
            return drawableState;
        }

        private void ChangeBackgroundColor(bool isChecked)
        {
            if (isChecked)
                SetBackgroundColor(Resources.GetColor(Resource.Color.listview_background_selected));
            else
                SetBackgroundColor(Resources.GetColor(Resource.Color.listview_background_normal));
        }

        private static readonly int[] CHECKED_STATE_SET = new int[] { Android.Resource.Attribute.StateChecked };
    }
}
