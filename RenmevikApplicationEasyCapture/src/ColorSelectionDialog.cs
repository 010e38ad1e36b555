/*
 * Shows a dialog holding a three-column grid of colour swatches supplied by the hosting context
 * when it implements IColorSelectionClient. Tapping a swatch reports its index back to that client
 * and closes the dialog. UpdateColorViews is called from both OnCreateDialog and OnAttach but only
 * builds the grid once the grid view exists and a client is attached, so whichever of those runs
 * second fills it. After each rebuild, and again in OnStart, sizeDialog resizes the dialog window
 * to the measured grid plus padding.
 */
using System;

using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace Renmevik.Application.EasyCapture
{
    public class ColorSelectionDialog : DialogFragment
    {
        /// <summary>
        /// Stays null until OnCreateDialog inflates the layout, and UpdateColorViews and sizeDialog
        /// return early while it is null.
        /// </summary>
        private GridLayout colorGrid;
        /// <summary>
        /// Set only while attached to a context that implements the client interface and cleared in
        /// OnDetach, so clicks after detaching report nothing.
        /// </summary>
        private IColorSelectionClient m_client;

        public ColorSelectionDialog() : base()
        {
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses when it wraps an existing Java instance.
        /// </summary>
        public ColorSelectionDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ColorSelectionDialog(int contentLayoutId) : base(contentLayoutId)
        {
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var inflater = LayoutInflater.From(Activity);
            var view = inflater.Inflate(Resource.Layout.colorselectiondialog, null);
            colorGrid = view.FindViewById<GridLayout>(Resource.Id.colorGrid);
            // Cells wrap into rows of three, so seven colours give rows of 3, 3 and 1.
            colorGrid.ColumnCount = 3;

            UpdateColorViews();

            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            builder.SetView(view);
            return builder.Create();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            if (context is IColorSelectionClient client)
            {
                m_client = client;
                // On the usual first attach the grid isn't inflated yet and this call returns at
                // once, so OnCreateDialog's call does the building.
                UpdateColorViews();
            }
        }
        public override void OnDetach()
        {
            m_client = null;
            base.OnDetach();
        }

        private void UpdateColorViews()
        {
            if (colorGrid == null || m_client == null)
                return;

            var context = colorGrid.Context;

            // The inflater used must be the context of the colorGrid in order for the cell background selector to function correctly
            var inflater = LayoutInflater.From(context);
            var colors = m_client.GetColors();
            var activeColorIndex = m_client.GetSelectedColorIndex();

            // Clearing first makes repeated calls rebuild the grid instead of appending duplicate
            // cells.
            colorGrid.RemoveAllViews();
            for (int i = 0, len = colors.Length; i < len; ++i)
            {
                var color = colors[i];

                // Important here: pass the colorGrid as the ViewGroup in order for the view layout parameters to correctly be assigned
                View resultView = inflater.Inflate(Resource.Layout.colorselectioncell, colorGrid, false);
                var colorCircle = resultView.FindViewById(Resource.Id.colorCircle);
                colorCircle.SetBackgroundColor(color);
                // The selected cell gets a black overlay at alpha 0x3F (about 25% opacity), and
                // every other cell is transparent.
                resultView.SetBackgroundColor(i == activeColorIndex ? Android.Graphics.Color.Argb(0x3F, 0, 0, 0) : Android.Graphics.Color.Transparent);
                // The index is stored as a string and parsed back in ItemView_Click to tell which
                // cell was tapped.
                resultView.Tag = i.ToString();
                resultView.Clickable = true;
                resultView.Focusable = true;

                resultView.Click += ItemView_Click;

                colorGrid.AddView(resultView);
            }
            // The content has changed, so the window is resized to the new grid.
            sizeDialog();
        }

        public override void OnStart()
        {
            base.OnStart();
            // The dialog and its window exist by OnStart, so sizing is retried here in case the
            // earlier call found no dialog.
            sizeDialog();
        }

        private void sizeDialog()
        {
            if (colorGrid == null)
                return;
            var d = this.Dialog;
            if (d == null)
                return;

            var res = colorGrid.Context.Resources;
            var metrics = res.DisplayMetrics;
            // AtMost with the display size lets the grid take its natural size, capped at the
            // screen.
            colorGrid.Measure(View.MeasureSpec.MakeMeasureSpec(metrics.WidthPixels, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(metrics.HeightPixels, MeasureSpecMode.AtMost));

            var colorGridWidth = colorGrid.MeasuredWidth;
            var colorGridHeight = colorGrid.MeasuredHeight;

            // 32dp converted to pixels, for example 64 px at density 2.0, added to both width and
            // height.
            var padding = (int)(metrics.Density * 32f);
            colorGridWidth += padding; // add padding
            colorGridHeight += padding; // add padding
            
            d.Window.SetLayout(colorGridWidth, colorGridHeight);
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            if (m_client != null)
            {
                if (sender is View view)
                {
                    try
                    {
                        var tag = (string)view.Tag;
                        var newSelectedColorIndex = int.Parse(tag);
                        m_client.OnColorChanged(newSelectedColorIndex);
                    }
                    catch (Exception) { }
                    
                    // The dialog closes even when no index was reported.
                    this.Dismiss();
                }
            }
        }
    }
}
