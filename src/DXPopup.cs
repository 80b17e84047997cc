/*
 * Defines the cross-platform popup element: bindable properties for content, placement, alignment,
 * shadow, scrim and animation, plus events that code in this assembly raises through the internal
 * Raise methods. Opening and Closing can be cancelled and report back a bool, while the other
 * events only notify. ActualAppearance resolves unset colors against ThemeColors at the moment
 * each value is read. PopupConverters map the popup's enums onto the native dropdown's placement
 * and alignment enums.
 */
using System;
using System.ComponentModel;
using DevExpress.Android.Editors.Dropdown.Utils;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using static Microsoft.Maui.Controls.BindableProperty;

namespace DevExpress.Maui.Controls {
	/// <summary>
	/// Bottom is the first member, so a popup whose Placement is never set is placed below its
	/// target.
	/// </summary>
	public enum Placement { Bottom, Top, Left, Right }
	/// <summary>
	/// Center comes first, so it is the default for both alignment properties.
	/// </summary>
	public enum PopupHorizontalAlignment { Center, Left, Right, Stretch }
	public enum PopupVerticalAlignment { Center, Top, Bottom, Stretch }
	public class DXPopup : View {
		/// <summary>
		/// Bindings to IsOpen default to TwoWay, so when the value is set on the popup itself, a
		/// bound source is updated too.
		/// </summary>
		public static readonly BindableProperty IsOpenProperty = Create(nameof(IsOpen), typeof(bool), typeof(DXPopup), false, BindingMode.TwoWay);
		public static readonly BindableProperty ContentProperty = Create(nameof(Content), typeof(View), typeof(DXPopup));
		public static readonly BindableProperty PlacementTargetProperty = Create(nameof(PlacementTarget), typeof(View), typeof(DXPopup));
		public static readonly BindableProperty PlacementProperty = Create(nameof(Placement), typeof(Placement), typeof(DXPopup));
		public static readonly BindableProperty HorizontalAlignmentProperty = Create(nameof(HorizontalAlignment), typeof(PopupHorizontalAlignment), typeof(DXPopup));
		public static readonly BindableProperty VerticalAlignmentProperty = Create(nameof(VerticalAlignment), typeof(PopupVerticalAlignment), typeof(DXPopup));
		public static readonly BindableProperty PlacementVerticalThresholdProperty = Create(nameof(PlacementVerticalThreshold), typeof(double), typeof(DXPopup));
		public static readonly BindableProperty PlacementHorizontalThresholdProperty = Create(nameof(PlacementHorizontalThreshold), typeof(double), typeof(DXPopup));
		/// <summary>
		/// Properties created without a default take their type's default (0, false, a null color,
		/// Bottom, Center); the ones with explicit defaults in this list give corner radius 4,
		/// shadow radius 8, vertical shadow offset 2, a 250 ms animation, and animation and shadow
		/// turned on.
		/// </summary>
		public static readonly BindableProperty CornerRadiusProperty = Create(nameof(CornerRadius), typeof(CornerRadius), typeof(DXPopup), new CornerRadius(4));
		/// <summary>
		/// ShadowColor and ScrimColor default to null, which ActualAppearance reads as a request
		/// for the theme color.
		/// </summary>
		public static readonly BindableProperty ShadowColorProperty = Create(nameof(ShadowColor), typeof(Color), typeof(DXPopup));
		public static readonly BindableProperty ShadowRadiusProperty = Create(nameof(ShadowRadius), typeof(double), typeof(DXPopup), 8d);
		public static readonly BindableProperty ShadowHorizontalOffsetProperty = Create(nameof(ShadowHorizontalOffset), typeof(double), typeof(DXPopup));
		public static readonly BindableProperty ShadowVerticalOffsetProperty = Create(nameof(ShadowVerticalOffset), typeof(double), typeof(DXPopup), 2d);
		public static readonly BindableProperty ScrimColorProperty = Create(nameof(ScrimColor), typeof(Color), typeof(DXPopup));
		public static readonly BindableProperty AnimationDurationProperty = Create(nameof(AnimationDuration), typeof(TimeSpan), typeof(DXPopup), TimeSpan.FromMilliseconds(250));
		public static readonly BindableProperty AllowAnimationProperty = Create(nameof(AllowAnimation), typeof(bool), typeof(DXPopup), true);
		public static readonly BindableProperty AllowShadowProperty = Create(nameof(AllowShadow), typeof(bool), typeof(DXPopup), true);
		/// <summary>
		/// AllowScrim has no explicit default, so the scrim is off until it is set.
		/// </summary>
		public static readonly BindableProperty AllowScrimProperty = Create(nameof(AllowScrim), typeof(bool), typeof(DXPopup));

		public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		public View PlacementTarget { get => (View)GetValue(PlacementTargetProperty); set => SetValue(PlacementTargetProperty, value); }
		public Placement Placement { get => (Placement)GetValue(PlacementProperty); set => SetValue(PlacementProperty, value); }
		public PopupHorizontalAlignment HorizontalAlignment { get => (PopupHorizontalAlignment)GetValue(HorizontalAlignmentProperty); set => SetValue(HorizontalAlignmentProperty, value); }
		public PopupVerticalAlignment VerticalAlignment { get => (PopupVerticalAlignment)GetValue(VerticalAlignmentProperty); set => SetValue(VerticalAlignmentProperty, value); }
		public double PlacementVerticalThreshold { get => (double)GetValue(PlacementVerticalThresholdProperty); set => SetValue(PlacementVerticalThresholdProperty, value); }
		public double PlacementHorizontalThreshold { get => (double)GetValue(PlacementHorizontalThresholdProperty); set => SetValue(PlacementHorizontalThresholdProperty, value); }
		public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
		public Color ShadowColor { get => (Color)GetValue(ShadowColorProperty); set => SetValue(ShadowColorProperty, value); }
		public double ShadowRadius { get => (double)GetValue(ShadowRadiusProperty); set => SetValue(ShadowRadiusProperty, value); }
		public double ShadowHorizontalOffset { get => (double)GetValue(ShadowHorizontalOffsetProperty); set => SetValue(ShadowHorizontalOffsetProperty, value); }
		public double ShadowVerticalOffset { get => (double)GetValue(ShadowVerticalOffsetProperty); set => SetValue(ShadowVerticalOffsetProperty, value); }
		public Color ScrimColor { get => (Color)GetValue(ScrimColorProperty); set => SetValue(ScrimColorProperty, value); }
		public TimeSpan AnimationDuration { get => (TimeSpan)GetValue(AnimationDurationProperty); set => SetValue(AnimationDurationProperty, value); }
		public bool AllowAnimation { get => (bool)GetValue(AllowAnimationProperty); set => SetValue(AllowAnimationProperty, value); }
		public bool AllowShadow { get => (bool)GetValue(AllowShadowProperty); set => SetValue(AllowShadowProperty, value); }
		public bool AllowScrim { get => (bool)GetValue(AllowScrimProperty); set => SetValue(AllowScrimProperty, value); }
		/// <summary>
		/// A new object on each read that copies nothing: each of its properties reads the popup
		/// and, for colors, the current theme at the moment it is accessed, so a kept instance
		/// follows later changes.
		/// </summary>
		public DXPopupActualAppearance ActualAppearance => new DXPopupActualAppearance(this);

		/// <summary>
		/// Opening and Closing pass CancelEventArgs; setting Cancel to true makes RaiseOpening or
		/// RaiseClosing return false.
		/// </summary>
		public event EventHandler<CancelEventArgs> Opening;
		public event EventHandler<CancelEventArgs> Closing;
		public event EventHandler Opened;
		public event EventHandler Closed;
		public event EventHandler OpeningAnimationStarting;
		public event EventHandler OpeningAnimationCompleted;
		public event EventHandler ClosingAnimationStarting;
		public event EventHandler ClosingAnimationCompleted;
		/// <summary>
		/// Internal, so only code in this assembly raises the events; the bool tells the caller
		/// whether to go on opening or closing.
		/// </summary>
		internal bool RaiseOpening() => Raise(Opening);
		internal bool RaiseClosing() => Raise(Closing);
		internal void RaiseOpened() => Opened?.Invoke(this, EventArgs.Empty);
		internal void RaiseClosed() => Closed?.Invoke(this, EventArgs.Empty);
		internal void RaiseOpeningAnimationStarting() => OpeningAnimationStarting?.Invoke(this, EventArgs.Empty);
		internal void RaiseOpeningAnimationCompleted() => OpeningAnimationCompleted?.Invoke(this, EventArgs.Empty);
		internal void RaiseClosingAnimationStarting() => ClosingAnimationStarting?.Invoke(this, EventArgs.Empty);
		internal void RaiseClosingAnimationCompleted() => ClosingAnimationCompleted?.Invoke(this, EventArgs.Empty);
		/// <summary>
		/// All subscribers share one CancelEventArgs and the last value of Cancel wins, so a later
		/// handler can undo an earlier cancel; with no subscribers the result is true.
		/// </summary>
		bool Raise(EventHandler<CancelEventArgs> handler) {
			var args = new CancelEventArgs();
			handler?.Invoke(this, args);
			return !args.Cancel;
		}
	}
	/// <summary>
	/// A primary-constructor class: it captures the popup and reads through to it, substituting
	/// theme colors where the popup's own color is null.
	/// </summary>
	public class DXPopupActualAppearance(DXPopup popup) {
		public double PlacementVerticalThreshold => popup.PlacementVerticalThreshold;
		public CornerRadius CornerRadius => popup.CornerRadius;
		/// <summary>
		/// In the dark theme an unset shadow color resolves to opaque black, in the light theme to
		/// translucent black.
		/// </summary>
		public Color ShadowColor => popup.ShadowColor ?? ThemeColors.Shadow;
		public double ShadowRadius => popup.ShadowRadius;
		public double ShadowHorizontalOffset => popup.ShadowHorizontalOffset;
		public double ShadowVerticalOffset => popup.ShadowVerticalOffset;
		public Color ScrimColor => popup.ScrimColor ?? ThemeColors.Scrim;
		public TimeSpan AnimationDuration => popup.AnimationDuration;
		/// <summary>
		/// BackgroundColor is the inherited VisualElement property, which is null until set, so a
		/// popup without one uses the theme surface color.
		/// </summary>
		public Color BackgroundColor => popup.BackgroundColor ?? ThemeColors.Surface;
	}
}
namespace DevExpress.Maui.Controls.Android.Internal {
	static class PopupConverters {
		/// <summary>
		/// Members map by name; the discard arm covers Bottom and also any value outside the enum,
		/// which therefore lands on DXPlacement.Bottom.
		/// </summary>
		public static DXPlacement ToDXPlacement(this Placement placement) => placement switch {
			Placement.Top => DXPlacement.Top,
			Placement.Left => DXPlacement.Left,
			Placement.Right => DXPlacement.Right,
			_ => DXPlacement.Bottom,
		};
		/// <summary>
		/// Center and any undefined value fall through to Center; for example,
		/// (PopupHorizontalAlignment)7 gives DXDropdownHorizontalAlignment.Center.
		/// </summary>
		public static DXDropdownHorizontalAlignment ToDXDropdownHorizontalAlignment(this PopupHorizontalAlignment alignment) => alignment switch {
			PopupHorizontalAlignment.Left => DXDropdownHorizontalAlignment.Left,
			PopupHorizontalAlignment.Right => DXDropdownHorizontalAlignment.Right,
			PopupHorizontalAlignment.Stretch => DXDropdownHorizontalAlignment.Stretch,
			_ => DXDropdownHorizontalAlignment.Center,
		};
		public static DXDropdownVerticalAlignment ToDXDropdownVerticalAlignment(this PopupVerticalAlignment alignment) => alignment switch {
			PopupVerticalAlignment.Top => DXDropdownVerticalAlignment.Top,
			PopupVerticalAlignment.Bottom => DXDropdownVerticalAlignment.Bottom,
			PopupVerticalAlignment.Stretch => DXDropdownVerticalAlignment.Stretch,
			_ => DXDropdownVerticalAlignment.Center,
		};
	}
}
