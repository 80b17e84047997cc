// Stand-in for the native editors library: its button and dropdown container keep what they are
// given (sizes in pixels); nothing is drawn.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using DevExpress.Android.Editors.Dropdown.Utils;

namespace DevExpress.Android.Editors {
	public enum DXCornerMode { Round, Cut }
	public enum DXSimpleButtonIconPosition { Start, End }
	public enum DXSimpleButtonContentAlignment { Start, Center, End }
	public class SimpleButton : ViewGroup {
		public SimpleButton(Context context) : base(context) { }
		public bool IsInitializing { get; private set; }
		public string Text { get; set; }
		public Drawable Icon { get; set; }
		public View ContentView { get; set; }
		public DXCornerMode CornerMode { get; set; }
		public Color PressedBackgroundColor { get; set; }
		public Color DisabledBackgroundColor { get; set; }
		public Color TextColor { get; set; }
		public Color PressedTextColor { get; set; }
		public Color DisabledTextColor { get; set; }
		public Color IconColor { get; set; }
		public Color PressedIconColor { get; set; }
		public Color DisabledIconColor { get; set; }
		public Color BorderColor { get; set; }
		public Color PressedBorderColor { get; set; }
		public Color DisabledBorderColor { get; set; }
		public float[] CornerRadii { get; } = new float[4];
		public float BorderThickness { get; private set; }
		public Rect Padding { get; private set; }
		public float IconIndent { get; private set; }
		public DXSimpleButtonIconPosition IconPosition { get; set; }
		public DXSimpleButtonContentAlignment HorizontalContentAlignment { get; set; }
		public DXSimpleButtonContentAlignment VerticalContentAlignment { get; set; }
		public Typeface Typeface { get; set; } = Typeface.Create("sans-serif", TypefaceStyle.Normal);
		public float TextSize { get; private set; } = 42;
		public bool ShowShadow { get; set; }
		public bool UseRippleEffect { get; set; }
		float ToPixels(ComplexUnitType unit, float value) => TypedValue.ApplyDimension(unit, value, Context.Resources.DisplayMetrics);
		public void SetTopLeftCornerRadius(ComplexUnitType unit, float radius) => CornerRadii[0] = ToPixels(unit, radius);
		public void SetTopRightCornerRadius(ComplexUnitType unit, float radius) => CornerRadii[1] = ToPixels(unit, radius);
		public void SetBottomLeftCornerRadius(ComplexUnitType unit, float radius) => CornerRadii[2] = ToPixels(unit, radius);
		public void SetBottomRightCornerRadius(ComplexUnitType unit, float radius) => CornerRadii[3] = ToPixels(unit, radius);
		public void SetBorderThickness(ComplexUnitType unit, float thickness) => BorderThickness = ToPixels(unit, thickness);
		public void SetPadding(ComplexUnitType unit, float left, float top, float right, float bottom) {
			Padding = new Rect((int)ToPixels(unit, left), (int)ToPixels(unit, top), (int)ToPixels(unit, right), (int)ToPixels(unit, bottom));
		}
		public void SetIconIndent(ComplexUnitType unit, float indent) => IconIndent = ToPixels(unit, indent);
		public void SetTextSize(ComplexUnitType unit, float size) => TextSize = ToPixels(unit, size);
		public void BeginInit() => IsInitializing = true;
		public void EndInit() => IsInitializing = false;
	}
}
namespace DevExpress.Android.Editors.Dropdown {
	public class DXDropdownContainer : Java.Lang.Object {
		public interface IDropdownListener {
			bool DropdownWillOpen();
			void DropdownOpened();
			bool DropdownWillClose();
			void DropdownClosed();
			void DropdownResized();
		}
		public interface IDropdownAnimationListener {
			void OpeningAnimationWillStart();
			void OpeningAnimationComplete();
			void ClosingAnimationWillStart();
			void ClosingAnimationComplete();
		}
		public interface ICoerceValueListener {
			void CoerceIsDropdownOpen();
		}
		bool dropdownOpen;
		public DXDropdownContainer(Context context) { }
		public IDropdownListener OnActionlistener { get; set; }
		public IDropdownAnimationListener AnimationListener { get; set; }
		public ICoerceValueListener CoerceListener { get; set; }
		public View ContentView { get; set; }
		public View PlacementTarget { get; set; }
		public DXPlacement Placement { get; set; }
		public DXDropdownHorizontalAlignment HorizontalAlignment { get; set; }
		public DXDropdownVerticalAlignment VerticalAlignment { get; set; }
		public int PlacementVerticalThreshold { get; set; }
		public int PlacementHorizontalThreshold { get; set; }
		public int MinHeight { get; set; }
		public int MinWidth { get; set; }
		public float CornerRadius { get; set; }
		public int ShadowColor { get; set; }
		public int ShadowRadius { get; set; }
		public Offset ShadowOffset { get; set; }
		public int ScrimColor { get; set; }
		public long AnimationDuration { get; set; }
		public bool AllowAnimation { get; set; }
		public bool AllowShadow { get; set; }
		public bool AllowScrim { get; set; }
		public int BackgroundColor { get; set; }
		public Rect Margin { get; set; }
		public bool DropdownOpen {
			get => dropdownOpen;
			set {
				if(value == dropdownOpen)
					return;
				if(OnActionlistener != null && !(value ? OnActionlistener.DropdownWillOpen() : OnActionlistener.DropdownWillClose())) {
					CoerceListener?.CoerceIsDropdownOpen();
					return;
				}
				var animation = AllowAnimation ? AnimationListener : null;
				if(value)
					animation?.OpeningAnimationWillStart();
				else
					animation?.ClosingAnimationWillStart();
				dropdownOpen = value;
				if(value) {
					animation?.OpeningAnimationComplete();
					OnActionlistener?.DropdownOpened();
				}
				else {
					animation?.ClosingAnimationComplete();
					OnActionlistener?.DropdownClosed();
				}
			}
		}
	}
}
namespace DevExpress.Android.Editors.Dropdown.Utils {
	public record Offset(int X, int Y);
	public enum DXPlacement { Bottom, Top, Left, Right }
	public enum DXDropdownHorizontalAlignment { Center, Left, Right, Stretch }
	public enum DXDropdownVerticalAlignment { Center, Top, Bottom, Stretch }
}
