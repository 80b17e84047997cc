/*
 * Defines the cross-platform button element and the theme palette it falls back on. Every visual
 * setting is a bindable property; colors default to null and are resolved through
 * SimpleButtonActualAppearance, which substitutes a light or dark ThemeColors value chosen when
 * the color is read. The button raises Clicked, Pressed and Released when its IButtonController
 * Send methods are called. It also re-raises property changes of its current Icon source as
 * IconPropertyChanged.
 */
using System;
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using static Microsoft.Maui.Controls.BindableProperty;

namespace DevExpress.Maui.Controls {
	public enum CornerMode { Round, Cut }
	public enum IconHorizontalPosition { Left, Right }
	/// <summary>
	/// A palette of light and dark colors; nothing is cached, so each property read reflects the
	/// theme of that moment.
	/// </summary>
	internal static class ThemeColors {
		/// <summary>
		/// Dark values are used only when the requested theme is Dark; Unspecified, or no current
		/// Application, gives the light value. Color.FromArgb reads eight-digit strings as
		/// #AARRGGBB, so those entries carry transparency.
		/// </summary>
		static Color Pick(string light, string dark) => Color.FromArgb(Application.Current?.RequestedTheme == AppTheme.Dark ? dark : light);
		public static Color Primary => Pick("#6200EE", "#BB86FC");
		public static Color OnPrimary => Pick("#FFFFFF", "#000000");
		/// <summary>
		/// For example, Disabled is black or white at alpha 0x1F, about 12% opacity.
		/// </summary>
		public static Color Disabled => Pick("#1F000000", "#1FFFFFFF");
		public static Color OnDisabled => Pick("#61000000", "#61FFFFFF");
		public static Color Surface => Pick("#FFFFFF", "#2D2D2D");
		public static Color Shadow => Pick("#66000000", "#000000");
		public static Color Scrim => Pick("#52000000", "#99000000");
	}
	/// <summary>
	/// IButtonController is the MAUI interface that handlers call through SendClicked, SendPressed
	/// and SendReleased to raise the events below.
	/// </summary>
	public class SimpleButton : View, IButtonController {
		/// <summary>
		/// Text has no default, so it is null until set.
		/// </summary>
		public static readonly BindableProperty TextProperty = Create(nameof(Text), typeof(string), typeof(SimpleButton));
		/// <summary>
		/// When Icon changes, the PropertyChanged subscription moves from the old source to the new
		/// one, so only the source currently set is relayed; null on either side is skipped.
		/// </summary>
		public static readonly BindableProperty IconProperty = Create(nameof(Icon), typeof(ImageSource), typeof(SimpleButton), propertyChanged: (button, oldValue, newValue) => ((SimpleButton)button).OnIconChanged((ImageSource)oldValue, (ImageSource)newValue));
		public static readonly BindableProperty IconVisibleProperty = Create(nameof(IconVisible), typeof(bool), typeof(SimpleButton), true);
		/// <summary>
		/// The new content's Parent is set to the button, which puts it in the element tree;
		/// DXViewContainer relies on that parent's handler when it is given no MauiContext. A null
		/// content is ignored.
		/// </summary>
		public static readonly BindableProperty ContentProperty = Create(nameof(Content), typeof(View), typeof(SimpleButton), propertyChanged: (button, oldValue, newValue) => ((View)newValue)?.Parent = (Element)button);
		/// <summary>
		/// No default is given, so CornerMode starts as Round, the enum's first member.
		/// </summary>
		public static readonly BindableProperty CornerModeProperty = Create(nameof(CornerMode), typeof(CornerMode), typeof(SimpleButton));
		public static readonly BindableProperty PressedBackgroundColorProperty = Create(nameof(PressedBackgroundColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty DisabledBackgroundColorProperty = Create(nameof(DisabledBackgroundColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty TextColorProperty = Create(nameof(TextColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty PressedTextColorProperty = Create(nameof(PressedTextColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty DisabledTextColorProperty = Create(nameof(DisabledTextColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty IconColorProperty = Create(nameof(IconColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty PressedIconColorProperty = Create(nameof(PressedIconColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty DisabledIconColorProperty = Create(nameof(DisabledIconColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty BorderColorProperty = Create(nameof(BorderColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty PressedBorderColorProperty = Create(nameof(PressedBorderColor), typeof(Color), typeof(SimpleButton));
		public static readonly BindableProperty DisabledBorderColorProperty = Create(nameof(DisabledBorderColor), typeof(Color), typeof(SimpleButton));
		/// <summary>
		/// Explicit defaults: corner radius 4, padding 16 left and right and 8 top and bottom (the
		/// two-value Thickness constructor), icon indent 8 and centered content, all in units that
		/// the Android helpers convert from dips to pixels.
		/// </summary>
		public static readonly BindableProperty CornerRadiusProperty = Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SimpleButton), new CornerRadius(4));
		public static readonly BindableProperty BorderThicknessProperty = Create(nameof(BorderThickness), typeof(double), typeof(SimpleButton));
		public static readonly BindableProperty PaddingProperty = Create(nameof(Padding), typeof(Thickness), typeof(SimpleButton), new Thickness(16, 8));
		public static readonly BindableProperty IconIndentProperty = Create(nameof(IconIndent), typeof(double), typeof(SimpleButton), 8d);
		public static readonly BindableProperty IconHorizontalPositionProperty = Create(nameof(IconHorizontalPosition), typeof(IconHorizontalPosition), typeof(SimpleButton));
		public static readonly BindableProperty HorizontalContentAlignmentProperty = Create(nameof(HorizontalContentAlignment), typeof(TextAlignment), typeof(SimpleButton), TextAlignment.Center);
		public static readonly BindableProperty VerticalContentAlignmentProperty = Create(nameof(VerticalContentAlignment), typeof(TextAlignment), typeof(SimpleButton), TextAlignment.Center);
		/// <summary>
		/// FontAttributes, FontFamily and FontSize default to None, null and 0, exactly the
		/// combination for which FontBuilder.CreateFont returns Font.Default.
		/// </summary>
		public static readonly BindableProperty FontAttributesProperty = Create(nameof(FontAttributes), typeof(FontAttributes), typeof(SimpleButton));
		public static readonly BindableProperty FontFamilyProperty = Create(nameof(FontFamily), typeof(string), typeof(SimpleButton));
		public static readonly BindableProperty FontSizeProperty = Create(nameof(FontSize), typeof(double), typeof(SimpleButton));
		/// <summary>
		/// ShowShadow starts false, while UseRippleEffect and IconVisible start true.
		/// </summary>
		public static readonly BindableProperty ShowShadowProperty = Create(nameof(ShowShadow), typeof(bool), typeof(SimpleButton));
		public static readonly BindableProperty UseRippleEffectProperty = Create(nameof(UseRippleEffect), typeof(bool), typeof(SimpleButton), true);

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
		public bool IconVisible { get => (bool)GetValue(IconVisibleProperty); set => SetValue(IconVisibleProperty, value); }
		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		public CornerMode CornerMode { get => (CornerMode)GetValue(CornerModeProperty); set => SetValue(CornerModeProperty, value); }
		public Color PressedBackgroundColor { get => (Color)GetValue(PressedBackgroundColorProperty); set => SetValue(PressedBackgroundColorProperty, value); }
		public Color DisabledBackgroundColor { get => (Color)GetValue(DisabledBackgroundColorProperty); set => SetValue(DisabledBackgroundColorProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public Color PressedTextColor { get => (Color)GetValue(PressedTextColorProperty); set => SetValue(PressedTextColorProperty, value); }
		public Color DisabledTextColor { get => (Color)GetValue(DisabledTextColorProperty); set => SetValue(DisabledTextColorProperty, value); }
		public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
		public Color PressedIconColor { get => (Color)GetValue(PressedIconColorProperty); set => SetValue(PressedIconColorProperty, value); }
		public Color DisabledIconColor { get => (Color)GetValue(DisabledIconColorProperty); set => SetValue(DisabledIconColorProperty, value); }
		public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
		public Color PressedBorderColor { get => (Color)GetValue(PressedBorderColorProperty); set => SetValue(PressedBorderColorProperty, value); }
		public Color DisabledBorderColor { get => (Color)GetValue(DisabledBorderColorProperty); set => SetValue(DisabledBorderColorProperty, value); }
		public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
		public double BorderThickness { get => (double)GetValue(BorderThicknessProperty); set => SetValue(BorderThicknessProperty, value); }
		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
		public double IconIndent { get => (double)GetValue(IconIndentProperty); set => SetValue(IconIndentProperty, value); }
		public IconHorizontalPosition IconHorizontalPosition { get => (IconHorizontalPosition)GetValue(IconHorizontalPositionProperty); set => SetValue(IconHorizontalPositionProperty, value); }
		public TextAlignment HorizontalContentAlignment { get => (TextAlignment)GetValue(HorizontalContentAlignmentProperty); set => SetValue(HorizontalContentAlignmentProperty, value); }
		public TextAlignment VerticalContentAlignment { get => (TextAlignment)GetValue(VerticalContentAlignmentProperty); set => SetValue(VerticalContentAlignmentProperty, value); }
		public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
		public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
		public bool ShowShadow { get => (bool)GetValue(ShowShadowProperty); set => SetValue(ShowShadowProperty, value); }
		public bool UseRippleEffect { get => (bool)GetValue(UseRippleEffectProperty); set => SetValue(UseRippleEffectProperty, value); }
		/// <summary>
		/// Built anew on each read and holding only the button, so values are resolved against the
		/// current theme whenever they are accessed.
		/// </summary>
		public SimpleButtonActualAppearance ActualAppearance => new SimpleButtonActualAppearance(this);

		public event EventHandler Clicked;
		public event EventHandler Pressed;
		public event EventHandler Released;
		/// <summary>
		/// Raised with the button as sender and the original PropertyChangedEventArgs, so
		/// e.PropertyName names the changed property of the ImageSource, not of the button.
		/// </summary>
		public event PropertyChangedEventHandler IconPropertyChanged;
		/// <summary>
		/// Each Send method invokes its event only if someone has subscribed; nothing else, such as
		/// IsEnabled, is checked here.
		/// </summary>
		public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
		public void SendPressed() => Pressed?.Invoke(this, EventArgs.Empty);
		public void SendReleased() => Released?.Invoke(this, EventArgs.Empty);
		/// <summary>
		/// Called only from IconProperty's change callback.
		/// </summary>
		void OnIconChanged(ImageSource oldIcon, ImageSource newIcon) {
			oldIcon?.PropertyChanged -= OnIconSourcePropertyChanged;
			newIcon?.PropertyChanged += OnIconSourcePropertyChanged;
		}
		void OnIconSourcePropertyChanged(object sender, PropertyChangedEventArgs e) => IconPropertyChanged?.Invoke(this, e);
	}
	/// <summary>
	/// Resolves each color to the button's own value or, when that is null, to a theme color; the
	/// members that are not colors pass the button's values through unchanged.
	/// </summary>
	public class SimpleButtonActualAppearance(SimpleButton button) {
		public Color BackgroundColor => button.BackgroundColor ?? ThemeColors.Primary;
		/// <summary>
		/// The disabled background and the disabled border both fall back to the translucent
		/// Disabled color.
		/// </summary>
		public Color DisabledBackgroundColor => button.DisabledBackgroundColor ?? ThemeColors.Disabled;
		/// <summary>
		/// For example, with TextColor unset the text is white in the light theme and black in the
		/// dark one.
		/// </summary>
		public Color TextColor => button.TextColor ?? ThemeColors.OnPrimary;
		public Color PressedTextColor => button.PressedTextColor ?? ThemeColors.OnPrimary;
		public Color DisabledTextColor => button.DisabledTextColor ?? ThemeColors.OnDisabled;
		public Color IconColor => button.IconColor ?? ThemeColors.OnPrimary;
		/// <summary>
		/// An unset border takes Primary, the same color as an unset background, so by default the
		/// border blends into the fill; BorderThickness is 0 unless set in any case.
		/// </summary>
		public Color BorderColor => button.BorderColor ?? ThemeColors.Primary;
		public Color PressedBorderColor => button.PressedBorderColor ?? ThemeColors.Primary;
		public Color DisabledBorderColor => button.DisabledBorderColor ?? ThemeColors.Disabled;
		public CornerRadius CornerRadius => button.CornerRadius;
		public double BorderThickness => button.BorderThickness;
		public Thickness Padding => button.Padding;
		public double IconIndent => button.IconIndent;
		public string FontFamily => button.FontFamily;
		/// <summary>
		/// FontSize passes through as given, so an unset size stays 0 here.
		/// </summary>
		public double FontSize => button.FontSize;
		public bool ShowShadow => button.ShowShadow;
	}
}
