// Stand-in for MAUI's Android layer, which its platform-neutral build lacks: colour conversion and
// the main looper's dispatcher, which runs each action at once on the caller's thread.
using System;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;

namespace Microsoft.Maui.Platform {
	public static class ColorExtensions {
		public static global::Android.Graphics.Color ToPlatform(this Color self, Color defaultColor) {
			self ??= defaultColor;
			self.ToRgba(out byte r, out byte g, out byte b, out byte a);
			return global::Android.Graphics.Color.Argb(a, r, g, b);
		}
	}
	public class MainLooperDispatcher : IDispatcher, IDispatcherProvider {
		public bool IsDispatchRequired => false;
		public bool Dispatch(Action action) {
			action();
			return true;
		}
		public bool DispatchDelayed(TimeSpan delay, Action action) => throw new NotSupportedException();
		public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
		public IDispatcher GetForCurrentThread() => this;
	}
}
namespace Microsoft.Maui.Controls.Compatibility.Platform.Android {
	public static class ColorExtensions {
		public static global::Android.Graphics.Color ToAndroid(this Color self) => self.ToPlatform(Colors.Transparent);
	}
}
