/*
 * Drives a native dropdown container from a DXPopup element. PopupWrapper creates the container
 * but returns a zero-size placeholder as its native view. One listener object relays the
 * container's open, close, animation and coerce callbacks back to the element as events and IsOpen
 * updates. ApplyPropertyChange copies each changed property onto the container by name, converting
 * sizes to pixels and reading themed values from ActualAppearance. Connect pushes every public
 * property once, and Disconnect detaches the listeners, releases the content wrapper and disposes
 * the container.
 */
using System.Reflection;
using Android.Content;
using Android.Views;
using DevExpress.Android.Editors.Dropdown;
using DevExpress.Android.Editors.Dropdown.Utils;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using View = Android.Views.View;

namespace DevExpress.Maui.Controls.Android.Internal {
	/// <summary>
	/// Relays each container callback to the popup element; the will-open and will-close hooks hand
	/// the result of the element's Raise call back to the container.
	/// </summary>
	class DXPopupListenerImplementation : Java.Lang.Object, DXDropdownContainer.IDropdownListener, DXDropdownContainer.IDropdownAnimationListener, DXDropdownContainer.ICoerceValueListener {
		readonly PopupWrapper wrapper;
		DXPopup Element => wrapper.Element;
		DXDropdownContainer Control => wrapper.DropDownContainer;
		public DXPopupListenerImplementation(PopupWrapper wrapper) {
			this.wrapper = wrapper;
		}
		bool DXDropdownContainer.IDropdownListener.DropdownWillOpen() {
			return Element.RaiseOpening();
		}
		void DXDropdownContainer.IDropdownListener.DropdownOpened() {
			// Writes the container's real open state into IsOpen through SetValueFromRenderer, so
			// the element's property follows the native state.
			Element.SetValueFromRenderer(DXPopup.IsOpenProperty, Control.DropdownOpen);
			Element.RaiseOpened();
		}
		bool DXDropdownContainer.IDropdownListener.DropdownWillClose() {
			return Element.RaiseClosing();
		}
		void DXDropdownContainer.IDropdownListener.DropdownClosed() {
			Element.SetValueFromRenderer(DXPopup.IsOpenProperty, Control.DropdownOpen);
			Element.RaiseClosed();
		}
		void DXDropdownContainer.IDropdownListener.DropdownResized() {}
		void DXDropdownContainer.IDropdownAnimationListener.OpeningAnimationWillStart() {
			Element.RaiseOpeningAnimationStarting();
		}
		void DXDropdownContainer.IDropdownAnimationListener.OpeningAnimationComplete() {
			Element.RaiseOpeningAnimationCompleted();
		}
		void DXDropdownContainer.IDropdownAnimationListener.ClosingAnimationWillStart() {
			Element.RaiseClosingAnimationStarting();
		}
		void DXDropdownContainer.IDropdownAnimationListener.ClosingAnimationComplete() {
			Element.RaiseClosingAnimationCompleted();
		}
		/// <summary>
		/// Called when the container asks to resync; copies its actual open state back into IsOpen.
		/// </summary>
		void DXDropdownContainer.ICoerceValueListener.CoerceIsDropdownOpen() {
			Element.SetValueFromRenderer(DXPopup.IsOpenProperty, Control.DropdownOpen);
		}
	}
	public class PopupWrapper : DXViewWrapper<DXPopup, View> {
		/// <summary>
		/// Native view of the current placement target, or null when there is no target or its
		/// handler is not a ViewHandler.
		/// </summary>
		View placementTargetNativeView;
		/// <summary>
		/// Wrapper around Element.Content that this class owns; it is disposed whenever content is
		/// replaced and on Disconnect.
		/// </summary>
		DXViewContainer contentViewContainer;
		public DXDropdownContainer DropDownContainer { get; private set; }
		DXPopupActualAppearance ActualAppearance => Element.ActualAppearance;
		/// <summary>
		/// The container is kept in DropDownContainer and is not the returned view; the returned
		/// EmptyView is what sits in the layout. A single listener instance fills all three
		/// listener roles.
		/// </summary>
		public override View CreateNativeView() {
			DropDownContainer = new DXDropdownContainer(Context);
			var listener = new DXPopupListenerImplementation(this);
			DropDownContainer.OnActionlistener = listener;
			DropDownContainer.AnimationListener = listener;
			DropDownContainer.CoerceListener = listener;
			return new EmptyView(Context);
		}
		public override void Connect() {
			base.Connect();
			AssignProperties();
		}
		/// <summary>
		/// Listeners are cleared before the container is disposed so no later callback reaches the
		/// element; base.Disconnect runs last, after all native parts are released.
		/// </summary>
		public override void Disconnect() {
			placementTargetNativeView = null;
			if(contentViewContainer != null) {
				contentViewContainer.Dispose();
				contentViewContainer = null;
			}
			if(DropDownContainer != null) {
				DropDownContainer.OnActionlistener = null;
				DropDownContainer.AnimationListener = null;
				DropDownContainer.CoerceListener = null;
				DropDownContainer.AllowAnimation = false;
				DropDownContainer.ContentView = null;
				DropDownContainer.Dispose();
				DropDownContainer = null;
			}
			base.Disconnect();
		}
		/// <summary>
		/// For a name with no case in ApplyPropertyChange, base.UpdateValue runs here and again in
		/// its default branch.
		/// </summary>
		public override void UpdateValue(string property) {
			base.UpdateValue(property);
			ApplyPropertyChange(property);
		}
		public override void UpdateAll() {
			AssignProperties();
		}
		/// <summary>
		/// Reapplies the properties whose values come from ActualAppearance; the
		/// ShadowVerticalOffset case also recomputes the horizontal offset, so both shadow offsets
		/// refresh.
		/// </summary>
		public override void UpdateTheme() {
			ApplyPropertyChange(DXPopup.PlacementVerticalThresholdProperty.PropertyName);
			ApplyPropertyChange(DXPopup.CornerRadiusProperty.PropertyName);
			ApplyPropertyChange(DXPopup.ShadowColorProperty.PropertyName);
			ApplyPropertyChange(DXPopup.ShadowRadiusProperty.PropertyName);
			ApplyPropertyChange(DXPopup.ShadowVerticalOffsetProperty.PropertyName);
			ApplyPropertyChange(DXPopup.ScrimColorProperty.PropertyName);
			ApplyPropertyChange(DXPopup.AnimationDurationProperty.PropertyName);
			ApplyPropertyChange(DXPopup.BackgroundColorProperty.PropertyName);
		}
		/// <summary>
		/// Applies every public instance property of DXPopup by name, in the order reflection
		/// returns them; names without a case fall through to base.UpdateValue.
		/// </summary>
		void AssignProperties() {
			foreach(var property in typeof(DXPopup).GetProperties(BindingFlags.Instance | BindingFlags.Public))
				ApplyPropertyChange(property.Name);
		}
		private void ApplyPropertyChange(string propertyName) {
			switch(propertyName) {
				case nameof(DXPopup.IsOpen):
					DropDownContainer.DropdownOpen = Element.IsOpen;
					break;
				case nameof(DXPopup.Content):
					UpdateContentView();
					break;
				case nameof(DXPopup.PlacementTarget):
					UpdatePlacementTarget();
					break;
				case nameof(DXPopup.Placement):
					DropDownContainer.Placement = Element.Placement.ToDXPlacement();
					break;
				case nameof(DXPopup.HorizontalAlignment):
					DropDownContainer.HorizontalAlignment = Element.HorizontalAlignment.ToDXDropdownHorizontalAlignment();
					break;
				case nameof(DXPopup.VerticalAlignment):
					DropDownContainer.VerticalAlignment = Element.VerticalAlignment.ToDXDropdownVerticalAlignment();
					break;
				case nameof(DXPopup.PlacementVerticalThreshold):
					// Vertical threshold comes from ActualAppearance and horizontal from Element;
					// both are converted to pixels and truncated to int.
					DropDownContainer.PlacementVerticalThreshold = (int)Context.DXToPixels(ActualAppearance.PlacementVerticalThreshold);
					break;
				case nameof(DXPopup.PlacementHorizontalThreshold):
					DropDownContainer.PlacementHorizontalThreshold = (int)Context.DXToPixels(Element.PlacementHorizontalThreshold);
					break;
				case nameof(DXPopup.MinimumHeightRequest):
					DropDownContainer.MinHeight = (int)Context.DXToPixels(Element.MinimumHeightRequest);
					break;
				case nameof(DXPopup.MinimumWidthRequest):
					DropDownContainer.MinWidth = (int)Context.DXToPixels(Element.MinimumWidthRequest);
					break;
				case nameof(DXPopup.CornerRadius):
					// The container takes one radius, so only the top-left corner is used: a
					// CornerRadius of (8, 4, 4, 4) gives 8, converted to pixels.
					DropDownContainer.CornerRadius = Context.DXToPixels(ActualAppearance.CornerRadius.TopLeft);
					break;
				case nameof(DXPopup.ShadowColor):
					DropDownContainer.ShadowColor = (int)ActualAppearance.ShadowColor.ToAndroid();
					break;
				case nameof(DXPopup.ShadowRadius):
					DropDownContainer.ShadowRadius = (int)Context.DXToPixels(ActualAppearance.ShadowRadius);
					break;
				// Both offsets share one case because the container takes a single Offset;
				// changing either recomputes the pair from ActualAppearance.
				case nameof(DXPopup.ShadowHorizontalOffset):
				case nameof(DXPopup.ShadowVerticalOffset):
					DropDownContainer.ShadowOffset = new Offset(
						(int)Context.DXToPixels(ActualAppearance.ShadowHorizontalOffset),
						(int)Context.DXToPixels(ActualAppearance.ShadowVerticalOffset)
					);
					break;
				case nameof(DXPopup.ScrimColor):
					DropDownContainer.ScrimColor = (int)ActualAppearance.ScrimColor.ToAndroid();
					break;
				case nameof(DXPopup.AnimationDuration):
					// A TimeSpan becomes whole milliseconds: 250.7 ms casts to 250.
					DropDownContainer.AnimationDuration = (long)ActualAppearance.AnimationDuration.TotalMilliseconds;
					break;
				case nameof(DXPopup.AllowAnimation):
					DropDownContainer.AllowAnimation = Element.AllowAnimation;
					break;
				case nameof(DXPopup.AllowShadow):
					DropDownContainer.AllowShadow = Element.AllowShadow;
					break;
				case nameof(DXPopup.AllowScrim):
					DropDownContainer.AllowScrim = Element.AllowScrim;
					break;
				case nameof(DXPopup.BackgroundColor):
					DropDownContainer.BackgroundColor = (int)ActualAppearance.BackgroundColor.ToAndroid();
					break;
				case nameof(DXPopup.Margin):
					DropDownContainer.Margin = Element.Margin.ToRect(Context);
					break;
				default:
					base.UpdateValue(propertyName);
					break;
			}
		}
		/// <summary>
		/// Disposes the previous wrapper first, so at most one content wrapper is alive; null
		/// content just clears the container.
		/// </summary>
		private void UpdateContentView() {
			if(contentViewContainer != null) {
				contentViewContainer.Dispose();
				contentViewContainer = null;
			}
			if(Element.Content == null) {
				DropDownContainer.ContentView = null;
				return;
			}
			// Parenting the content to the popup puts it in the element's tree before it is
			// wrapped for the container.
			Element.Content.Parent = Element;
			contentViewContainer = new DXViewContainer(Context, Element.Content, null, null);
			DropDownContainer.ContentView = contentViewContainer;
		}
		/// <summary>
		/// Resolves the target's native view through its handler; a target that has no ViewHandler
		/// yet is treated the same as no target.
		/// </summary>
		private void UpdatePlacementTarget() {
			var targetElement = Element.PlacementTarget;
			if(targetElement == null) {
				DropDownContainer.PlacementTarget = null;
				placementTargetNativeView = null;
				return;
			}
			if(targetElement.Handler is not ViewHandler targetHandler) {
				placementTargetNativeView = null;
				DropDownContainer.PlacementTarget = null;
				return;
			}
			placementTargetNativeView = (View)targetHandler.PlatformView;
			DropDownContainer.PlacementTarget = placementTargetNativeView;
		}
	}
}
