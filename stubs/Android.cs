// Stand-in for Android itself (Mono.Android): the members that the library calls, in plain .NET.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Java.Lang {
	public class Object : IDisposable {
		public IntPtr Handle { get; private set; } = new IntPtr(1);
		public void Dispose() => Handle = IntPtr.Zero;
	}
}
namespace Android.Content {
	public class Context : Java.Lang.Object {
		public Resources Resources { get; } = new Resources();
	}
}
namespace Android.Content.Res {
	public class Resources {
		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
	}
}
namespace Android.Util {
	public class DisplayMetrics {
		/// <summary>
		/// Density and ScaledDensity are fixed at 1 unless set, so dips and sp equal pixels in this
		/// stub; on Android they come from the device's screen.
		/// </summary>
		public float Density { get; set; } = 1;
		public float ScaledDensity { get; set; } = 1;
	}
	public enum ComplexUnitType { Px, Dip, Sp }
	public static class TypedValue {
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch {
			ComplexUnitType.Dip => value * metrics.Density,
			ComplexUnitType.Sp => value * metrics.ScaledDensity,
			_ => value,
		};
	}
}
namespace Android.Graphics {
	public readonly record struct Color(int Value) {
		public static readonly Color Transparent = new Color(0);
		public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha << 24 | red << 16 | green << 8 | blue);
		public static implicit operator int(Color color) => color.Value;
	}
	public record Rect(int Left, int Top, int Right, int Bottom);
	public enum TypefaceStyle { Normal, Bold, Italic, BoldItalic }
	public record Typeface(string Family, TypefaceStyle Style) {
		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);
	}
}
namespace Android.Graphics.Drawables {
	public class Drawable : Java.Lang.Object {
		public byte[] Bytes { get; private init; }
		public static Drawable CreateFromPath(string pathName) => File.Exists(pathName) ? Create(File.ReadAllBytes(pathName)) : null;
		public static Drawable CreateFromStream(Stream stream, string srcName) {
			if(stream == null)
				return null;
			var bytes = new MemoryStream();
			stream.CopyTo(bytes);
			return Create(bytes.ToArray());
		}
		static Drawable Create(byte[] bytes) => bytes.Length == 0 ? null : new Drawable { Bytes = bytes };
	}
}
namespace Android.Views {
	public enum ViewStates { Visible, Invisible, Gone }
	public enum MotionEventActions { Down, Up, Move, Cancel }
	public class MotionEvent : Java.Lang.Object {
		public MotionEventActions ActionMasked { get; private init; }
		public static MotionEvent Obtain(MotionEventActions action) => new MotionEvent { ActionMasked = action };
	}
	public class View : Java.Lang.Object {
		public interface IOnClickListener {
			void OnClick(View v);
		}
		public interface IOnTouchListener {
			bool OnTouch(View v, MotionEvent e);
		}
		IOnClickListener clickListener;
		IOnTouchListener touchListener;
		public View(Context context) {
			Context = context;
		}
		public Context Context { get; }
		public virtual ViewStates Visibility { get; set; }
		public float Alpha { get; set; } = 1;
		public Graphics.Color BackgroundColor { get; private set; }
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public void SetBackgroundColor(Graphics.Color color) => BackgroundColor = color;
		public void SetOnClickListener(IOnClickListener listener) => clickListener = listener;
		public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;
		public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(widthMeasureSpec, heightMeasureSpec);
		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) {
			MeasuredWidth = measuredWidth;
			MeasuredHeight = measuredHeight;
		}
		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
		public bool DispatchTouchEvent(MotionEvent e) {
			if(touchListener != null && touchListener.OnTouch(this, e))
				return true;
			// This stub fires a click on any Up event, with no earlier Down and no clickable
			// check; Android clicks in OnTouchEvent only when a prior Down pressed a clickable
			// view.
			if(e.ActionMasked == MotionEventActions.Up)
				clickListener?.OnClick(this);
			return true;
		}
	}
	public class ViewGroup : View {
		readonly List<View> children = new List<View>();
		public ViewGroup(Context context) : base(context) { }
		public void SetClipToPadding(bool clipToPadding) { }
		public void SetClipChildren(bool clipChildren) { }
		/// <summary>
		/// Only records the child; Android's AddView also sets the child's parent and throws if it
		/// already has one.
		/// </summary>
		public void AddView(View child) => children.Add(child);
		public View GetChildAt(int index) => children[index];
	}
}
