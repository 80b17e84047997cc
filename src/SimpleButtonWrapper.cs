/*
 * Maps a SimpleButton element onto the native DevExpress Android button. Connect installs click
 * and touch listeners that forward to the element and subscribes to icon changes. It then calls
 * UpdateAll, which pushes every property between BeginInit and EndInit; after that, UpdateValue
 * routes single property names to the matching Update method. Most values are read from
 * ActualAppearance, lengths are passed in dip, and each update that can alter the button's size
 * calls Element.PlatformSizeChanged. Disconnect removes the listeners and the icon subscription.
 */
using System.ComponentModel;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using DevExpress.Android.Editors;
using DevExpress.Maui.Core.Android.Internal;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;

namespace DevExpress.Maui.Controls.Android.Internal {
	internal class SimpleButtonWrapper : DXViewWrapper<SimpleButton, DevExpress.Android.Editors.SimpleButton> {
		/// <summary>
		/// Native text size in pixels, captured on the first non-default font; 0 means nothing has
		/// been captured yet, and Setup resets it.
		/// </summary>
		float defaultTextSize;
		global::Android.Graphics.Typeface defaultTypeface;
		/// <summary>
		/// Counts icon updates so that an asynchronous icon load applies only if no later
		/// UpdateIcon has started.
		/// </summary>
		int iconVersion;

		SimpleButtonActualAppearance ActualAppearance => Element.ActualAppearance;

		void UpdateText() {
			Control.Text = Element.Text;
			Element.PlatformSizeChanged();
		}
		void UpdateIcon() {
			// Each call takes a new version: if calls 1 and 2 both start loads, the load from call
			// 1 finds iconVersion is 2 and is dropped.
			int version = ++iconVersion;
			// A null icon is cleared here and, since the next check then fails, cleared again by
			// the lines below.
			if(Element.Icon == null) {
				Control.Icon = null;
				Element.PlatformSizeChanged();
			}
			if(Element.IconVisible && Element.Icon != null) {
				// The image loads asynchronously; the callback may run after the native view is
				// disposed or updated again, so it checks that Control and its Java handle are still
				// alive and that no later update began.
				ImageConverter.SetPlatformImageAsync(Element.Dispatcher, Element.Icon, icon => {
					if(Control != null && Control.Handle != System.IntPtr.Zero && version == iconVersion) {
						Control.Icon = icon;
						Element.PlatformSizeChanged();
					}
				}).ConfigureAwait(false);
				// Returning here keeps the current native icon until the new one loads, instead of
				// clearing it in between.
				return;
			}
			Control.Icon = null;
			Element.PlatformSizeChanged();
		}
		/// <summary>
		/// Disposes the previous content only if it is a DXViewContainer, then wraps the new
		/// content or sets null.
		/// </summary>
		void UpdateContent() {
			Microsoft.Maui.Controls.View newContent = Element.Content;
			(Control.ContentView as DXViewContainer)?.Dispose();
			Control.ContentView = newContent == null ? null : new DXViewContainer(Context, newContent, null, null);
			Element.PlatformSizeChanged();
		}
		void UpdateCornerMode() {
			Control.CornerMode = ToNativeConvertersShared.ToAndroid(Element.CornerMode);
		}
		/// <summary>
		/// Skips the update when either the native view or the element is gone.
		/// </summary>
		void UpdateBackgroundColor() {
			if(Control == null || Element == null)
				return;
			Control.SetBackgroundColor(ActualAppearance.BackgroundColor.ToAndroidColor());
		}
		void UpdatePressedBackgroundColor() {
			if(Control == null || Element == null)
				return;
			var newColor = Element.PressedBackgroundColor;
			// Reads Element rather than ActualAppearance: DXColor.Transparent and null both become
			// Android transparent, and any other color is converted.
			Control.PressedBackgroundColor = newColor == DXColor.Transparent ? DXColor.Transparent.ToAndroidColor() : newColor?.ToAndroidColor() ?? DXColor.Transparent.ToAndroidColor();
		}
		void UpdateDisabledBackgroundColor() {
			Control.DisabledBackgroundColor = ActualAppearance.DisabledBackgroundColor.ToAndroidColor();
		}
		void UpdateTextColor() {
			Control.TextColor = ActualAppearance.TextColor.ToAndroidColor();
		}
		void UpdatePressedTextColor() {
			Control.PressedTextColor = ActualAppearance.PressedTextColor.ToAndroidColor();
		}
		void UpdateDisabledTextColor() {
			Control.DisabledTextColor = ActualAppearance.DisabledTextColor.ToAndroidColor();
		}
		/// <summary>
		/// Icon colors use ToAndroidIconColorDX so DXColor.Transparent maps straight to Android
		/// transparent; the pressed and disabled icon colors below are read from Element.
		/// </summary>
		void UpdateIconColor() {
			Control.IconColor = ActualAppearance.IconColor.ToAndroidIconColorDX();
		}
		void UpdatePressedIconColor() {
			Control.PressedIconColor = Element.PressedIconColor.ToAndroidIconColorDX();
		}
		void UpdateDisabledIconColor() {
			Control.DisabledIconColor = Element.DisabledIconColor.ToAndroidIconColorDX();
		}
		void UpdateBorderColor() {
			Control.BorderColor = ActualAppearance.BorderColor.ToAndroidColor();
		}
		void UpdatePressedBorderColor() {
			Control.PressedBorderColor = ActualAppearance.PressedBorderColor.ToAndroidColor();
		}
		void UpdateDisabledBorderColor() {
			Control.DisabledBorderColor = ActualAppearance.DisabledBorderColor.ToAndroidColor();
		}
		/// <summary>
		/// Sets each corner separately in dip, so unequal corners are kept.
		/// </summary>
		void UpdateCornerRadius() {
			var radius = ActualAppearance.CornerRadius;
			Control.SetTopLeftCornerRadius(ComplexUnitType.Dip, (float)radius.TopLeft);
			Control.SetTopRightCornerRadius(ComplexUnitType.Dip, (float)radius.TopRight);
			Control.SetBottomLeftCornerRadius(ComplexUnitType.Dip, (float)radius.BottomLeft);
			Control.SetBottomRightCornerRadius(ComplexUnitType.Dip, (float)radius.BottomRight);
		}
		void UpdateBorderWidth() {
			Control.SetBorderThickness(ComplexUnitType.Dip, (float)ActualAppearance.BorderThickness);
		}
		void UpdatePadding() {
			var padding = ActualAppearance.Padding;
			Control.SetPadding(ComplexUnitType.Dip, (float)padding.Left, (float)padding.Top, (float)padding.Right, (float)padding.Bottom);
			Element.PlatformSizeChanged();
		}
		void UpdateIconIndent() {
			Control.SetIconIndent(ComplexUnitType.Dip, (float)ActualAppearance.IconIndent);
			Element.PlatformSizeChanged();
		}
		/// <summary>
		/// Only Left and Right are mapped; any other value leaves the native position unchanged,
		/// though a size change is still reported.
		/// </summary>
		void UpdateIconHorizontalPosition() {
			switch(Element.IconHorizontalPosition) {
				case IconHorizontalPosition.Left:
					Control.IconPosition = DXSimpleButtonIconPosition.Start;
					break;
				case IconHorizontalPosition.Right:
					Control.IconPosition = DXSimpleButtonIconPosition.End;
					break;
			}
			Element.PlatformSizeChanged();
		}
		/// <summary>
		/// Start and End map directly; every other value, such as Center, becomes Center.
		/// </summary>
		void UpdateContentHorizontalAlignment() {
			Control.HorizontalContentAlignment = Element.HorizontalContentAlignment switch {
				Microsoft.Maui.TextAlignment.Start => DXSimpleButtonContentAlignment.Start,
				Microsoft.Maui.TextAlignment.End => DXSimpleButtonContentAlignment.End,
				_ => DXSimpleButtonContentAlignment.Center,
			};
		}
		void UpdateContentVerticalAlignment() {
			Control.VerticalContentAlignment = Element.VerticalContentAlignment switch {
				Microsoft.Maui.TextAlignment.Start => DXSimpleButtonContentAlignment.Start,
				Microsoft.Maui.TextAlignment.End => DXSimpleButtonContentAlignment.End,
				_ => DXSimpleButtonContentAlignment.Center,
			};
		}
		/// <summary>
		/// A default font before anything was captured changes nothing. The first custom font saves
		/// the native typeface and pixel size. For example, with FontSize 18 and then a reset, the
		/// first call saves the defaults and sets 18 sp, and the second restores the saved size in
		/// Px, since TextSize is in pixels.
		/// </summary>
		void UpdateFont() {
			var font = FontBuilder.CreateFont(Element.FontAttributes, ActualAppearance.FontFamily, ActualAppearance.FontSize);
			if(font == Microsoft.Maui.Font.Default && defaultTextSize == 0)
				return;
			if(defaultTextSize == 0) {
				defaultTypeface = Control.Typeface;
				defaultTextSize = Control.TextSize;
			}
			if(font == Microsoft.Maui.Font.Default) {
				Control.Typeface = defaultTypeface;
				Control.SetTextSize(ComplexUnitType.Px, defaultTextSize);
			}
			else {
				Control.Typeface = font.ConvertToTypeface(Element);
				Control.SetTextSize(ComplexUnitType.Sp, font.GetSize());
			}
			Element.PlatformSizeChanged();
		}
		void UpdateShowShadow() {
			Control.ShowShadow = ActualAppearance.ShowShadow;
		}
		void UpdateUseRippleEffect() {
			Control.UseRippleEffect = Element.UseRippleEffect;
		}
		/// <summary>
		/// base.UpdateAll runs first; the Update calls are bracketed by BeginInit and EndInit on
		/// the native button.
		/// </summary>
		public override void UpdateAll() {
			base.UpdateAll();
			Control.BeginInit();
			UpdateText();
			UpdateIcon();
			UpdateContent();
			UpdateCornerMode();
			UpdateBackgroundColor();
			UpdatePressedBackgroundColor();
			UpdateDisabledBackgroundColor();
			UpdateTextColor();
			UpdatePressedTextColor();
			UpdateDisabledTextColor();
			UpdateIconColor();
			UpdatePressedIconColor();
			UpdateDisabledIconColor();
			UpdateBorderColor();
			UpdatePressedBorderColor();
			UpdateDisabledBorderColor();
			UpdateCornerRadius();
			UpdateBorderWidth();
			UpdatePadding();
			UpdateIconIndent();
			UpdateIconHorizontalPosition();
			UpdateContentHorizontalAlignment();
			UpdateContentVerticalAlignment();
			UpdateFont();
			UpdateShowShadow();
			UpdateUseRippleEffect();
			Control.EndInit();
		}
		/// <summary>
		/// Icon and IconVisible both reload the icon, and the three font properties rebuild the
		/// whole font; unknown names go to the base class.
		/// </summary>
		public override void UpdateValue(string property) {
			switch(property) {
				case nameof(SimpleButton.Text):
					UpdateText();
					break;
				case nameof(SimpleButton.Icon):
				case nameof(SimpleButton.IconVisible):
					UpdateIcon();
					break;
				case nameof(SimpleButton.Content):
					UpdateContent();
					break;
				case nameof(SimpleButton.CornerMode):
					UpdateCornerMode();
					break;
				case nameof(SimpleButton.BackgroundColor):
					UpdateBackgroundColor();
					break;
				case nameof(SimpleButton.PressedBackgroundColor):
					UpdatePressedBackgroundColor();
					break;
				case nameof(SimpleButton.DisabledBackgroundColor):
					UpdateDisabledBackgroundColor();
					break;
				case nameof(SimpleButton.TextColor):
					UpdateTextColor();
					break;
				case nameof(SimpleButton.PressedTextColor):
					UpdatePressedTextColor();
					break;
				case nameof(SimpleButton.DisabledTextColor):
					UpdateDisabledTextColor();
					break;
				case nameof(SimpleButton.IconColor):
					UpdateIconColor();
					break;
				case nameof(SimpleButton.PressedIconColor):
					UpdatePressedIconColor();
					break;
				case nameof(SimpleButton.DisabledIconColor):
					UpdateDisabledIconColor();
					break;
				case nameof(SimpleButton.BorderColor):
					UpdateBorderColor();
					break;
				case nameof(SimpleButton.CornerRadius):
					UpdateCornerRadius();
					break;
				case nameof(SimpleButton.PressedBorderColor):
					UpdatePressedBorderColor();
					break;
				case nameof(SimpleButton.DisabledBorderColor):
					UpdateDisabledBorderColor();
					break;
				case nameof(SimpleButton.IconHorizontalPosition):
					UpdateIconHorizontalPosition();
					break;
				case nameof(SimpleButton.BorderThickness):
					UpdateBorderWidth();
					break;
				case nameof(SimpleButton.Padding):
					UpdatePadding();
					break;
				case nameof(SimpleButton.IconIndent):
					UpdateIconIndent();
					break;
				case nameof(SimpleButton.FontAttributes):
				case nameof(SimpleButton.FontFamily):
				case nameof(SimpleButton.FontSize):
					UpdateFont();
					break;
				case nameof(SimpleButton.ShowShadow):
					UpdateShowShadow();
					break;
				case nameof(SimpleButton.UseRippleEffect):
					UpdateUseRippleEffect();
					break;
				case nameof(SimpleButton.HorizontalContentAlignment):
					UpdateContentHorizontalAlignment();
					break;
				case nameof(SimpleButton.VerticalContentAlignment):
					UpdateContentVerticalAlignment();
					break;
				default:
					base.UpdateValue(property);
					break;
			}
		}
		/// <summary>
		/// Reloads the icon when the element reports a change inside its icon.
		/// </summary>
		void OnIconPropertyChanged(object sender, PropertyChangedEventArgs e) {
			UpdateIcon();
		}
		/// <summary>
		/// Resetting defaultTextSize makes UpdateFont capture the native defaults again; turning
		/// off clip-to-padding and clip-children lets drawing extend past the padding and the child
		/// bounds.
		/// </summary>
		public override void Setup() {
			base.Setup();
			defaultTextSize = 0;
			Control.SetClipToPadding(false);
			Control.SetClipChildren(false);
		}
		public override DevExpress.Android.Editors.SimpleButton CreateNativeView() {
			return new DevExpress.Android.Editors.SimpleButton(Context);
		}
		/// <summary>
		/// The element itself is the IButtonController for both listeners; UpdateAll runs last so
		/// the listeners and the icon subscription are in place first.
		/// </summary>
		public override void Connect() {
			base.Connect();
			Control.SetOnClickListener(new OnClickListener(Element));
			Control.SetOnTouchListener(new OnTouchListener(Element));
			Element.IconPropertyChanged += OnIconPropertyChanged;
			UpdateAll();
		}
		/// <summary>
		/// Reverses Connect: unhooks both listeners and the icon handler.
		/// </summary>
		public override void Disconnect() {
			base.Disconnect();
			Control.SetOnClickListener(null);
			Control.SetOnTouchListener(null);
			Element.IconPropertyChanged -= OnIconPropertyChanged;
		}
	}
}
