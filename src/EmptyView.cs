/*
 * A placeholder Android view that shows nothing: Visibility always reads Gone and ignores
 * assignments, alpha is zero, it measures 0 by 0 and lays out nothing.
 */
using Android.Content;
using Android.Views;

namespace DevExpress.Maui.Controls.Android.Internal {
	internal class EmptyView : View {
		public EmptyView(Context context) : base(context) {
			Visibility = ViewStates.Gone;
			Alpha = 0;
		}
		public override ViewStates Visibility { get => ViewStates.Gone; set { } }
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) {
			SetMeasuredDimension(0, 0);
		}
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom) { }
	}
}
