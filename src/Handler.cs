/*
 * Connects each DevExpress MAUI control to a native Android view through one generic handler. The
 * handler creates a wrapper, gives it the element and a Context taken from the service provider,
 * then forwards connect, disconnect and every mapped property to it. Order matters: the wrapper
 * exists after CreatePlatformView, receives Control, Setup and Connect in ConnectHandler, and is
 * disconnected before the base handler releases the view.
 */
using Android.Content;
using DevExpress.Maui.Controls;
using DevExpress.Maui.Controls.Android.Internal;
using DevExpress.Maui.Core.Internal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using View = Android.Views.View;

namespace DevExpress.Maui {
	public class DXViewHandler<TElement, TNativeView, TWrapper> : ViewHandler<TElement, TNativeView> where TElement : VisualElement where TNativeView : View where TWrapper : DXViewWrapper<TElement, TNativeView>, new() {
		public DXViewHandler() : base(ViewMapper) { }
		public TWrapper Wrapper { get; private set; }
		protected override TNativeView CreatePlatformView() {
			// GetRequiredService throws if no Context was registered, so the app must add one as a
			// service.
			Wrapper = new TWrapper { Element = VirtualView, Context = MauiContext.Services.GetRequiredService<Context>() };
			return Wrapper.CreateNativeView();
		}
		protected override void ConnectHandler(TNativeView platformView) {
			base.ConnectHandler(platformView);
			Wrapper.Control = platformView;
			Wrapper.Setup();
			Wrapper.Connect();
		}
		protected override void DisconnectHandler(TNativeView platformView) {
			Wrapper.Disconnect();
			base.DisconnectHandler(platformView);
		}
		public override void UpdateValue(string property) {
			base.UpdateValue(property);
			Wrapper.UpdateValue(property);
		}
	}
	public static class DXControlsHostBuilderExtensions {
		public static MauiAppBuilder UseDXControls(this MauiAppBuilder builder) {
			return builder.ConfigureMauiHandlers(handlers => {
				handlers.AddHandler<SimpleButton, DXViewHandler<SimpleButton, DevExpress.Android.Editors.SimpleButton, SimpleButtonWrapper>>();
				handlers.AddHandler<DXPopup, DXViewHandler<DXPopup, View, PopupWrapper>>();
			});
		}
	}
}
