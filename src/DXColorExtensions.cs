/*
 * Converts MAUI colors to Android colors by calling ToPlatform with a default of white at alpha 0
 * (1, 1, 1, 0). The icon variant first sends a color equal to DXColor.Transparent straight to
 * Android's transparent color.
 */
using Android.Graphics;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;

namespace DevExpress.Maui.Controls.Android.Internal {
	internal static class DXColorExtensions {
		public static global::Android.Graphics.Color ToAndroidIconColorDX(this Microsoft.Maui.Graphics.Color color) {
			if(Equals(color, DXColor.Transparent))
				return global::Android.Graphics.Color.Transparent;
#pragma warning disable CA1416
			return color.ToPlatform(EmptyColor);
#pragma warning restore CA1416
		}
		public static global::Android.Graphics.Color ToAndroidColor(this Microsoft.Maui.Graphics.Color color) {
			return color.ToPlatform(EmptyColor);
		}

		static Microsoft.Maui.Graphics.Color EmptyColor = new Microsoft.Maui.Graphics.Color(1, 1, 1, 0);
	}
}
