/*
 * Builds a MAUI app with the DevExpress handlers registered and turns a SimpleButton into its
 * native Android button. It then taps that button and opens and closes a DXPopup, printing each
 * event and the native text to the console.
 */
using System;
using Android.Views;
using DevExpress.Maui;
using DevExpress.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Platform;
using Context = Android.Content.Context;
using NativeButton = DevExpress.Android.Editors.SimpleButton;

DispatcherProvider.SetCurrent(new MainLooperDispatcher());
var builder = MauiApp.CreateBuilder();
builder.UseDXControls();
// DXViewHandler.CreatePlatformView asks the service provider for this Context, so without it the
// ToPlatform calls below throw.
builder.Services.AddSingleton(new Context());
var mauiContext = new MauiContext(builder.Build().Services);

var button = new SimpleButton { Text = "Tap me" };
button.Clicked += (sender, e) => Console.WriteLine("Clicked");
var nativeButton = (NativeButton)button.ToPlatform(mauiContext);
nativeButton.DispatchTouchEvent(MotionEvent.Obtain(MotionEventActions.Down));
nativeButton.DispatchTouchEvent(MotionEvent.Obtain(MotionEventActions.Up));
button.Text = "Tapped";
Console.WriteLine($"Native text: {nativeButton.Text}");

var popup = new DXPopup { Content = new SimpleButton { Text = "Inside" } };
popup.Opened += (sender, e) => Console.WriteLine($"Opened, IsOpen: {popup.IsOpen}");
popup.Closed += (sender, e) => Console.WriteLine($"Closed, IsOpen: {popup.IsOpen}");
popup.ToPlatform(mauiContext);
popup.IsOpen = true;
popup.IsOpen = false;
