/*
 * Adds swipe-to-delete to the collection list through ItemTouchHelper. Swiping a row whose
 * collection Id is not -1 opens a confirmation dialog. Delete removes the collection and informs
 * the synchronization scheduler, while Cancel or dismissing the dialog rebinds the adapter. During
 * a swipe, OnChildDraw paints a colored rectangle where the row has moved away and holds row 0 in
 * place.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Library.Synchronization;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Swipe to delete a cloud collection from the collection list
    /// </summary>
    class CollectionCollItemViewSimpleCallback : ItemTouchHelper.SimpleCallback
    {
        #region fields
        // no drag
        private const int DRAG_DIRECTIONS = 0;
        // swipe to the left
        private const int SWIPE_DIRECTIONS = 4;
        // alert dialog theme resource
        private const int DELETE_DIALOG_THEME_ID = 2131820562;
        // swipe background color resource
        private const int SWIPE_BACKGROUND_COLOR_ID = 2131099687;
        /// <summary>
        /// The rectangle and paint are allocated once in the constructor and reused on each
        /// OnChildDraw call.
        /// </summary>
        private RectF m_backgroundRect;
        private Paint m_paint;
        #endregion

        #region constructors
        public CollectionCollItemViewSimpleCallback() : base(DRAG_DIRECTIONS, SWIPE_DIRECTIONS)
        {
            m_backgroundRect = new RectF();
            m_paint = new Paint();
        }
        #endregion

        #region ItemTouchHelper.SimpleCallback methods
        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            return true;
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            // the local collection cannot be deleted
            if (viewHolder == null || ((CollectionCollItemViewHolder)viewHolder).PICollection == null || ((CollectionCollItemViewHolder)viewHolder).PICollection.Id == -1)
            {
                return;
            }

            // The builder is disposed after Create, but the dialog and its lambdas still capture
            // viewHolder, so every button acts on the row that was swiped.
            using (var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(viewHolder.ItemView.Context, DELETE_DIALOG_THEME_ID))
            {
                builder.SetTitle(EasyCaptureStrings.IDS_DELETE_ITEM);
                builder.SetMessage(EasyCaptureStrings.IDS_DELETE_CLOUD_COLLECTION_CONFIRMATIONFormat(((CollectionCollItemViewHolder)viewHolder).PICollection.Name));
                builder.SetCancelable(true);
                builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (sender, e) =>
                {
                    // put the swiped row back
                    var recyclerView = (RecyclerView)viewHolder.ItemView.Parent;
                    // Rebinding the adapter draws the swiped row again at its normal position
                    // after ItemTouchHelper moved it off screen.
                    recyclerView.GetAdapter().NotifyDataSetChanged();
                });
                builder.SetNeutralButton(EasyCaptureStrings.IDS_DELETE, (sender, e) =>
                {
                    ((CollectionCollItemViewHolder)viewHolder).PICollection.DeleteCollection();
                    // The collection deletes itself first, and then the scheduler is told which
                    // collection was removed. This handler does not notify the adapter.
                    SynchronizationScheduler.Instance.CollectionDeleted(((CollectionCollItemViewHolder)viewHolder).PICollection);
                });
                var dialog = builder.Create();
                // dismissing by back key or outside tap also puts the swiped row back
                dialog.CancelEvent += (sender, e) =>
                {
                    var recyclerView = (RecyclerView)viewHolder.ItemView.Parent;
                    recyclerView.GetAdapter().NotifyDataSetChanged();
                };
                dialog.Show();
            }
        }

        public override void OnChildDraw(Canvas canvas, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            float translationX = dX;
            // Only swipe drawing is changed; in any other action state, dX passes through
            // untouched.
            if (actionState == ItemTouchHelper.ActionStateSwipe)
            {
                // Row 0 is drawn with zero translation even while it is being swiped, so it stays
                // in place and no background is painted behind it.
                if (viewHolder.BindingAdapterPosition == 0)
                {
                    // the first row does not move
                    translationX = 0f;
                }
                else
                {
                    var itemView = viewHolder.ItemView;
                    // dX is negative for a leftward swipe, and the rectangle runs from the row's
                    // right edge back by that distance. For example, dX = -120 on a row whose
                    // Right is 1080 fills 960 to 1080.
                    if (!(dX > 0f))
                    {
                        // draw the background behind the swiped row
                        m_backgroundRect.Left = itemView.Right + translationX;
                        m_backgroundRect.Top = itemView.Top;
                        m_backgroundRect.Right = itemView.Right;
                        m_backgroundRect.Bottom = itemView.Bottom;
                        m_paint.Color = UIHelper.GetColor(recyclerView.Context, SWIPE_BACKGROUND_COLOR_ID);
                        canvas.DrawRect(m_backgroundRect, m_paint);
                    }
                }
            }
            // The base class moves the row by translationX, which is zero for row 0.
            base.OnChildDraw(canvas, recyclerView, viewHolder, translationX, dY, actionState, isCurrentlyActive);
        }

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            return base.GetMovementFlags(recyclerView, viewHolder);
        }
        #endregion
    }
}
