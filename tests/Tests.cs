/*
 * Tests that MAUI-side DevExpress button and popup settings, events and content reach their
 * Android views. App.Start installs a dispatcher that runs actions at once, builds a fresh app and
 * registers an Android context whose density is 2 and scaled density 3. Each test class calls
 * Start from a field initializer, so every test gets fresh global state. Sizes are checked in
 * pixels: layout values are doubled and font sizes tripled. Parallel runs are turned off because
 * Application.Current and the current dispatcher provider are process-wide statics that Start
 * overwrites.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Views;
using DevExpress.Android.Editors;
using DevExpress.Android.Editors.Dropdown;
using DevExpress.Android.Editors.Dropdown.Utils;
using DevExpress.Maui;
using DevExpress.Maui.Controls;
using DevExpress.Maui.Controls.Android.Internal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Platform;
using Xunit;
using Colors = Microsoft.Maui.Graphics.Colors;
using NativeButton = DevExpress.Android.Editors.SimpleButton;
using SimpleButton = DevExpress.Maui.Controls.SimpleButton;
using View = Android.Views.View;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared setup that every test class runs once per test instance.
/// </summary>
static class App {
	public static IMauiContext Start() {
		// The dispatcher set here runs each action at once on the calling thread, so property
		// changes reach the native views before the next assert.
		DispatcherProvider.SetCurrent(new MainLooperDispatcher());
		Application.Current = new Application();
		var context = new Context();
		// Density 2 and scaled density 3 give the factors that the tests' pixel numbers come from,
		// e.g. a border of 2 becomes 4f and a font size of 20 becomes 60f.
		context.Resources.DisplayMetrics.Density = 2;
		context.Resources.DisplayMetrics.ScaledDensity = 3;
		var builder = MauiApp.CreateBuilder();
		builder.UseDXControls();
		// Registering the context as a singleton lets handlers resolve it from the service
		// provider when they create native views.
		builder.Services.AddSingleton(context);
		return new MauiContext(builder.Build().Services);
	}
}

public class SimpleButtonTests {
	readonly IMauiContext context = App.Start();
	/// <summary>
	/// Connects a handler for the button through the test's MauiContext and casts its platform view
	/// to the native button.
	/// </summary>
	NativeButton Show(SimpleButton button) => (NativeButton)button.ToPlatform(context);

	[Fact]
	public void PropertiesAndContentReachTheNativeButtonInPixelsOnConnectAndOnChange() {
		var content = new SimpleButton();
		var button = new SimpleButton { Text = "OK", Content = content, CornerMode = CornerMode.Cut, BackgroundColor = Colors.Red, PressedBackgroundColor = Colors.Blue, DisabledIconColor = Colors.Green,
			CornerRadius = new CornerRadius(1, 2, 3, 4), BorderThickness = 2, Padding = new Thickness(1, 2, 3, 4), IconIndent = 5, IconHorizontalPosition = IconHorizontalPosition.Right,
			HorizontalContentAlignment = TextAlignment.End, VerticalContentAlignment = TextAlignment.Start, ShowShadow = true, UseRippleEffect = false };
		var native = Show(button);
		Assert.False(native.IsInitializing);
		Assert.Equal(("OK", DXCornerMode.Cut, DXSimpleButtonIconPosition.End), (native.Text, native.CornerMode, native.IconPosition));
		Assert.Equal((DXSimpleButtonContentAlignment.End, DXSimpleButtonContentAlignment.Start), (native.HorizontalContentAlignment, native.VerticalContentAlignment));
		// Colors.Green is (0, 128, 0), not full green, so the expected disabled icon colour is
		// Argb(255, 0, 128, 0).
		Assert.Equal((Color.Argb(255, 255, 0, 0), Color.Argb(255, 0, 0, 255), Color.Argb(255, 0, 128, 0)), (native.BackgroundColor, native.PressedBackgroundColor, native.DisabledIconColor));
		// Each corner is doubled by density 2: radii (1, 2, 3, 4) become 2, 4, 6, 8.
		Assert.Equal(new float[] { 2, 4, 6, 8 }, native.CornerRadii);
		// Border 2 → 4f and icon indent 5 → 10f; padding (left 1, top 2, right 3, bottom 4)
		// becomes Rect(2, 4, 6, 8).
		Assert.Equal((4f, 10f, new Rect(2, 4, 6, 8)), (native.BorderThickness, native.IconIndent, native.Padding));
		Assert.Equal((true, false), (native.ShowShadow, native.UseRippleEffect));
		Assert.Same(button, content.Parent);
		Assert.Same(content.Handler.PlatformView, ((ViewGroup)native.ContentView).GetChildAt(0));
		// The container is kept so the test can check that it is disposed once the content is
		// removed.
		var container = native.ContentView;
		button.BorderThickness = 3;
		button.Content = null;
		// Changes after connect are pushed too: border 3 becomes 6f. Removing content clears
		// ContentView and disposes the old container, which leaves its Handle at zero.
		Assert.Equal((6f, null, IntPtr.Zero), (native.BorderThickness, native.ContentView, container.Handle));
	}

	[Fact]
	public void UnsetColorsShowTheThemeAndFollowItsSwitch() {
		// Only TextColor is set, so the background and pressed colours come from the theme.
		var native = Show(new SimpleButton { TextColor = Colors.Red });
		var light = native.BackgroundColor;
		Assert.Equal(Color.Transparent, native.PressedBackgroundColor);
		// Switching the app theme must update the theme-driven background while leaving the
		// explicit red text colour unchanged.
		Application.Current.UserAppTheme = AppTheme.Dark;
		Assert.NotEqual(light, native.BackgroundColor);
		Assert.Equal(Color.Argb(255, 255, 0, 0), native.TextColor);
	}

	[Fact]
	public void TapsRaisePressedReleasedAndClickedUntilDisconnected() {
		var button = new SimpleButton();
		var events = new List<string>();
		button.Pressed += (s, e) => events.Add("Pressed");
		button.Released += (s, e) => events.Add("Released");
		button.Clicked += (s, e) => events.Add("Clicked");
		var native = Show(button);
		void Touch(MotionEventActions action) => native.DispatchTouchEvent(MotionEvent.Obtain(action));
		Touch(MotionEventActions.Down);
		Touch(MotionEventActions.Up);
		Touch(MotionEventActions.Down);
		// Down then Up gives Pressed, Released and Clicked. Down then Cancel gives only Pressed
		// and Released, so a cancelled touch never clicks.
		Touch(MotionEventActions.Cancel);
		Assert.Equal(new[] { "Pressed", "Released", "Clicked", "Pressed", "Released" }, events);
		// Once the handler is disconnected, touches must raise no more events, so the count stays
		// at 5.
		button.Handler.DisconnectHandler();
		Touch(MotionEventActions.Down);
		Touch(MotionEventActions.Up);
		Assert.Equal(5, events.Count);
	}

	[Fact]
	public void FontSetsTypefaceAndSizeAndItsResetRestoresTheNativeOnes() {
		var button = new SimpleButton();
		var native = Show(button);
		// The native typeface and size are captured before any font property is set, so the reset
		// can be compared with them.
		var (typeface, size) = (native.Typeface, native.TextSize);
		button.FontFamily = "serif";
		button.FontAttributes = FontAttributes.Bold | FontAttributes.Italic;
		button.FontSize = 20;
		// Bold | Italic maps to BoldItalic, and the size is multiplied by scaled density 3: 20 →
		// 60f.
		Assert.Equal((Typeface.Create("serif", TypefaceStyle.BoldItalic), 60f), (native.Typeface, native.TextSize));
		button.FontFamily = null;
		button.FontAttributes = FontAttributes.None;
		// Null family, no attributes and size 0 count as unset, so the native defaults captured
		// above come back.
		button.FontSize = 0;
		Assert.Equal((typeface, size), (native.Typeface, native.TextSize));
	}

	[Fact]
	public void IconLoadsFileAndStreamSourcesFollowsTheSourceAndClears() {
		// Each temp file holds one distinguishing byte, so the loaded icon's first byte shows
		// which source it came from.
		string first = Path.GetTempFileName(), second = Path.GetTempFileName();
		File.WriteAllBytes(first, new byte[] { 1 });
		File.WriteAllBytes(second, new byte[] { 2 });
		var button = new SimpleButton { Icon = new FileImageSource { File = first } };
		var native = Show(button);
		// Icons load asynchronously, so the test polls for up to two seconds instead of asserting
		// at once.
		Assert.True(SpinWait.SpinUntil(() => native.Icon?.Bytes[0] == 1, 2000));
		((FileImageSource)button.Icon).File = second;
		Assert.True(SpinWait.SpinUntil(() => native.Icon?.Bytes[0] == 2, 2000));
		var gate = new ManualResetEventSlim();
		// The gate keeps the stream from opening until the icon has been hidden, so the load
		// finishes while IconVisible is false.
		button.Icon = ImageSource.FromStream(() => { gate.Wait(); return new MemoryStream(new byte[] { 3 }); });
		button.IconVisible = false;
		gate.Set();
		// Here the icon must stay null for the whole 500 ms: a hidden icon is never set, even
		// after its stream is released.
		Assert.False(SpinWait.SpinUntil(() => native.Icon != null, 500));
		button.IconVisible = true;
		Assert.True(SpinWait.SpinUntil(() => native.Icon?.Bytes[0] == 3, 2000));
		// Clearing the source removes the icon at once, with no polling.
		button.Icon = null;
		Assert.Null(native.Icon);
	}
}

public class PopupTests {
	readonly IMauiContext context = App.Start();
	readonly DXPopup popup = new DXPopup();
	readonly List<string> events = new List<string>();
	/// <summary>
	/// Connects a handler for the popup and returns the native dropdown held by its wrapper.
	/// </summary>
	DXDropdownContainer Dropdown => ((DXViewHandler<DXPopup, View, PopupWrapper>)popup.ToHandler(context)).Wrapper.DropDownContainer;

	/// <summary>
	/// Every open/close event is logged by name, so the tests can check both which events fire and
	/// their order.
	/// </summary>
	public PopupTests() {
		popup.Opening += (s, e) => events.Add("Opening");
		popup.OpeningAnimationStarting += (s, e) => events.Add("OpeningAnimationStarting");
		popup.OpeningAnimationCompleted += (s, e) => events.Add("OpeningAnimationCompleted");
		popup.Opened += (s, e) => events.Add("Opened");
		popup.Closing += (s, e) => events.Add("Closing");
		popup.ClosingAnimationStarting += (s, e) => events.Add("ClosingAnimationStarting");
		popup.ClosingAnimationCompleted += (s, e) => events.Add("ClosingAnimationCompleted");
		popup.Closed += (s, e) => events.Add("Closed");
	}

	[Fact]
	public void IsOpenOpensAndClosesTheDropdownWithItsEventsUnlessCancelled() {
		var dropdown = Dropdown;
		popup.IsOpen = true;
		Assert.True(dropdown.DropdownOpen);
		Assert.Equal(new[] { "Opening", "OpeningAnimationStarting", "OpeningAnimationCompleted", "Opened" }, events);
		events.Clear();
		// Without animation, closing raises only Closing and Closed.
		popup.AllowAnimation = false;
		popup.IsOpen = false;
		Assert.False(dropdown.DropdownOpen);
		Assert.Equal(new[] { "Closing", "Closed" }, events);
		bool cancel = true;
		// These handlers read the shared flag, so the tests can switch cancellation on and off
		// without adding more handlers.
		popup.Opening += (s, e) => e.Cancel = cancel;
		popup.Closing += (s, e) => e.Cancel = cancel;
		popup.IsOpen = true;
		// A cancelled Opening leaves both the popup's IsOpen and the dropdown closed.
		Assert.False(popup.IsOpen || dropdown.DropdownOpen);
		cancel = false;
		popup.IsOpen = true;
		cancel = true;
		popup.IsOpen = false;
		Assert.True(popup.IsOpen && dropdown.DropdownOpen);
		cancel = false;
		// Closing from the native side must set IsOpen back to false and raise Closed.
		dropdown.DropdownOpen = false;
		Assert.Equal((false, "Closed"), (popup.IsOpen, events[^1]));
	}

	[Fact]
	public void ContentIsHostedWithThePopupAsParentAndPlacementTargetAnchors() {
		var dropdown = Dropdown;
		var content = new SimpleButton();
		// The popup's binding context must flow into content set after it.
		popup.BindingContext = "data";
		popup.Content = content;
		Assert.Equal("data", content.BindingContext);
		var container = (ViewGroup)dropdown.ContentView;
		Assert.Same(content.Handler.PlatformView, container.GetChildAt(0));
		popup.Content = new SimpleButton();
		Assert.NotSame(container, dropdown.ContentView);
		// Replacing content puts it in a new container and disposes the old one.
		Assert.Equal(IntPtr.Zero, container.Handle);
		popup.Content = null;
		Assert.Null(dropdown.ContentView);
		var target = new SimpleButton();
		popup.PlacementTarget = target;
		// A target with no handler has no native view yet, so the dropdown gets no anchor.
		Assert.Null(dropdown.PlacementTarget);
		target.ToPlatform(context);
		// Setting the same value again raises no property change, so the target is cleared first
		// and then set again to push its new native view.
		popup.PlacementTarget = null;
		popup.PlacementTarget = target;
		Assert.Same(target.Handler.PlatformView, dropdown.PlacementTarget);
	}

	[Fact]
	public void PropertiesReachTheDropdownInPixelsAndThemeColorsFollowTheSwitch() {
		// Everything is set before the handler exists, so these values must be applied when it
		// connects.
		popup.Placement = Placement.Right;
		popup.HorizontalAlignment = PopupHorizontalAlignment.Stretch;
		popup.VerticalAlignment = PopupVerticalAlignment.Top;
		popup.PlacementVerticalThreshold = 1;
		popup.PlacementHorizontalThreshold = 2;
		popup.MinimumHeightRequest = 3;
		popup.MinimumWidthRequest = 4;
		popup.Margin = new Thickness(1, 2, 3, 4);
		popup.CornerRadius = new CornerRadius(5, 0, 0, 0);
		popup.ShadowColor = Colors.Red;
		popup.ShadowRadius = 6;
		popup.ShadowHorizontalOffset = 7;
		popup.AnimationDuration = TimeSpan.FromSeconds(1.5);
		popup.AllowShadow = false;
		popup.AllowScrim = true;
		var dropdown = Dropdown;
		Assert.Equal((DXPlacement.Right, DXDropdownHorizontalAlignment.Stretch, DXDropdownVerticalAlignment.Top), (dropdown.Placement, dropdown.HorizontalAlignment, dropdown.VerticalAlignment));
		// Every size is doubled: thresholds 1 → 2 and 2 → 4, minimums 3 → 6 and 4 → 8, margin (1,
		// 2, 3, 4) → Rect(2, 4, 6, 8).
		Assert.Equal((2, 4, 6, 8, new Rect(2, 4, 6, 8)), (dropdown.PlacementVerticalThreshold, dropdown.PlacementHorizontalThreshold, dropdown.MinHeight, dropdown.MinWidth, dropdown.Margin));
		// Radius 5 → 10f, shadow radius 6 → 12, horizontal offset 7 → 14 and 1.5 s → 1500 ms. The
		// vertical 4 comes from the vertical offset that was not set.
		Assert.Equal((10f, (int)Color.Argb(255, 255, 0, 0), 12, new Offset(14, 4), 1500L), (dropdown.CornerRadius, dropdown.ShadowColor, dropdown.ShadowRadius, dropdown.ShadowOffset, dropdown.AnimationDuration));
		Assert.Equal((false, true), (dropdown.AllowShadow, dropdown.AllowScrim));
		popup.ShadowVerticalOffset = 8;
		// Vertical offset 8 becomes 16, and the horizontal 14 is kept.
		Assert.Equal(new Offset(14, 16), dropdown.ShadowOffset);
		var (background, scrim) = (dropdown.BackgroundColor, dropdown.ScrimColor);
		Application.Current.UserAppTheme = AppTheme.Dark;
		Assert.True(background != dropdown.BackgroundColor && scrim != dropdown.ScrimColor);
		// An explicit background colour replaces the theme-driven one.
		popup.BackgroundColor = Colors.Blue;
		Assert.Equal((int)Color.Argb(255, 0, 0, 255), dropdown.BackgroundColor);
	}

	[Fact]
	public void PlaceholderTakesNoSpaceAndDisconnectDisposesTheDropdown() {
		var dropdown = Dropdown;
		var placeholder = (View)popup.Handler.PlatformView;
		// Even when forced Visible, the popup's own placeholder view must go back to Gone and
		// measure to 0×0, so it takes no layout space.
		placeholder.Visibility = ViewStates.Visible;
		placeholder.Measure(100, 100);
		Assert.Equal((ViewStates.Gone, 0, 0), (placeholder.Visibility, placeholder.MeasuredWidth, placeholder.MeasuredHeight));
		// Disconnecting disposes the dropdown and removes its action, animation and coerce
		// listeners.
		popup.Handler.DisconnectHandler();
		Assert.Equal(IntPtr.Zero, dropdown.Handle);
		Assert.Null(dropdown.OnActionlistener ?? dropdown.AnimationListener ?? (object)dropdown.CoerceListener);
	}
}
