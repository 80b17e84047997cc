/*
 * Relays native input to a MAUI button controller: a click sends Clicked, a touch down sends
 * Pressed, and a touch up or cancel sends Released.
 */
using Android.Views;
using Microsoft.Maui.Controls;
using View = Android.Views.View;

namespace DevExpress.Maui.Controls.Android.Internal {
	internal class OnClickListener : Java.Lang.Object, View.IOnClickListener {
		IButtonController controller;
		public OnClickListener(IButtonController buttonController) {
			controller = buttonController;
		}
		void View.IOnClickListener.OnClick(View v) {
			controller.SendClicked();
		}
	}
	internal class OnTouchListener : Java.Lang.Object, View.IOnTouchListener {
		IButtonController controller;
		public OnTouchListener(IButtonController buttonController) {
			controller = buttonController;
		}
		bool View.IOnTouchListener.OnTouch(View v, MotionEvent e) {
			switch(e.ActionMasked) {
				case MotionEventActions.Down:
					controller.SendPressed();
					break;
				case MotionEventActions.Up:
					controller.SendReleased();
					break;
				case MotionEventActions.Cancel:
					controller.SendReleased();
					break;
			}
			// Returning false leaves the touch unconsumed, so the view's own touch handling still
			// runs and can raise the click.
			return false;
		}
	}
}
