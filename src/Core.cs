/*
 * Shared Android plumbing for the controls. A handler fills the base wrapper with the MAUI
 * element, the native view and a Context, and between Connect and Disconnect the wrapper calls
 * UpdateTheme, by default UpdateAll, whenever the app theme changes. Helpers convert dips to
 * pixels, MAUI font settings to a Font and on to a Typeface, image sources to Drawables, and a
 * MAUI view to a native child view.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using DevExpress.Android.Editors;
using DevExpress.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Platform;
using Font = Microsoft.Maui.Font;
using View = Android.Views.View;

namespace DevExpress.Maui.Core.Internal {
	public abstract class DXViewWrapper<TElement, TNativeView> where TElement : VisualElement where TNativeView : View {
		Application application;
		public TElement Element { get; set; }
		public TNativeView Control { get; set; }
		public Context Context { get; set; }
		public abstract TNativeView CreateNativeView();
		public virtual void Setup() { }
		public virtual void Connect() {
			// The Application is kept in a field so Disconnect unsubscribes from the same instance
			// even if Application.Current changes later; when there is no current Application,
			// nothing is subscribed.
			application = Application.Current;
			application?.RequestedThemeChanged += OnRequestedThemeChanged;
		}
		public virtual void Disconnect() {
			application?.RequestedThemeChanged -= OnRequestedThemeChanged;
			application = null;
		}
		// MAUI's own mapper takes the properties common to all views.
		public virtual void UpdateValue(string property) { }
		public virtual void UpdateAll() { }
		public virtual void UpdateTheme() {
			UpdateAll();
		}
		void OnRequestedThemeChanged(object sender, AppThemeChangedEventArgs e) {
			UpdateTheme();
		}
	}
	public static class DXColor {
		public static readonly Microsoft.Maui.Graphics.Color Transparent = new(0, 0, 0, 0);
	}
	public static class DXSizeExtensions {
		public static float DXToPixels(this Context context, double dips) {
			// Dips are scaled by the display density: at density 2.625, 16 dips become 42 pixels.
			return TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)dips, context.Resources.DisplayMetrics);
		}
		public static Rect ToRect(this Thickness thickness, Context context) {
			// Each side is truncated, not rounded: 7 dips at density 1.5 give 10.5 and end up as
			// 10.
			return new Rect((int)context.DXToPixels(thickness.Left), (int)context.DXToPixels(thickness.Top), (int)context.DXToPixels(thickness.Right), (int)context.DXToPixels(thickness.Bottom));
		}
	}
	public static class FontBuilder {
		public static Font CreateFont(FontAttributes attributes, string family, double size) {
			// Only a fully unset font (no family, no positive size, no attributes) gives
			// Font.Default; setting just Bold with size 0 still goes through Font.OfSize with size
			// 0.
			if(string.IsNullOrEmpty(family) && size <= 0 && attributes == FontAttributes.None)
				return Font.Default;
			var weight = attributes.HasFlag(FontAttributes.Bold) ? FontWeight.Bold : FontWeight.Regular;
			return Font.OfSize(family, size, weight, attributes.HasFlag(FontAttributes.Italic) ? FontSlant.Italic : FontSlant.Default);
		}
	}
	public static class ImageConverter {
		public static async Task SetPlatformImageAsync(IDispatcher dispatcher, ImageSource source, Action<Drawable> setImage) {
			// The Drawable is loaded on a thread-pool thread and handed to setImage through the
			// dispatcher; sources that are neither file nor stream give null, and setImage is
			// still called with it.
			var drawable = await Task.Run(async () => source switch {
				FileImageSource file => Drawable.CreateFromPath(file.File),
				StreamImageSource stream => Drawable.CreateFromStream(await stream.Stream(CancellationToken.None), null),
				_ => null,
			});
			dispatcher.Dispatch(() => setImage(drawable));
		}
	}
	public class DXViewContainer : ViewGroup {
		public DXViewContainer(Context context, Microsoft.Maui.Controls.View content, IMauiContext mauiContext, Action sizeChanged) : base(context) {
			// With no mauiContext, the content's parent handler supplies one, so content must then
			// already have a parent that has a handler.
			AddView((View)content.ToPlatform(mauiContext ?? content.Parent.Handler.MauiContext));
			if(sizeChanged != null)
				content.MeasureInvalidated += (sender, e) => sizeChanged();
		}
	}
}
namespace DevExpress.Maui.Core.Android.Internal {
	public static class ToNativeConvertersShared {
		public static DXCornerMode ToAndroid(CornerMode cornerMode) {
			return cornerMode == CornerMode.Cut ? DXCornerMode.Cut : DXCornerMode.Round;
		}
		public static Typeface ConvertToTypeface(this Font font, Element element) {
			// Any weight from Bold up, such as Heavy, counts as bold; Semibold does not.
			bool bold = font.Weight >= FontWeight.Bold, italic = font.Slant == FontSlant.Italic;
			return Typeface.Create(font.Family, bold ? (italic ? TypefaceStyle.BoldItalic : TypefaceStyle.Bold) : (italic ? TypefaceStyle.Italic : TypefaceStyle.Normal));
		}
		public static float GetSize(this Font font) {
			return (float)font.Size;
		}
	}
}
