// Stand-in for the browser engine that Mono's WebBrowser looks for (not a browser): it fetches a page
// with WebClient, raises the load events and answers GetElementsByTagName and InnerHTML; nothing is rendered.
using System;
using System.Collections;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Text.RegularExpressions;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
	public class WebBrowser : IWebBrowser, INavigation
	{
		string html = "";

		public bool Load(IntPtr handle, int width, int height)
		{
			return true;
		}

		public INavigation Navigation
		{
			get { return this; }
		}

		public IDocument Document
		{
			get { return (IDocument)new Dom(typeof(IDocument), html).GetTransparentProxy(); }
		}

		/// <summary>
		/// Go downloads the whole page and raises LoadStarted, LoadCommited and LoadFinished before
		/// it returns, where a real engine loads in the background. A WebException leaves an empty
		/// page rather than an error page.
		/// </summary>
		public void Go(string url)
		{
			LoadStarted?.Invoke(this, new LoadStartedEventArgs(url, ""));
			try
			{
				html = new WebClient { Encoding = Encoding.UTF8 }.DownloadString(url);
			}
			catch (WebException)
			{
				html = "";
			}
			LoadCommited?.Invoke(this, new LoadCommitedEventArgs(url));
			LoadFinished?.Invoke(this, new LoadFinishedEventArgs(url));
		}

		// Stands for IDocument, IElementCollection and IElement: answers only the members that this program's run calls.
		class Dom : RealProxy
		{
			object value;

			public Dom(Type type, object value) : base(type)
			{
				this.value = value;
			}

			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				object result;
				switch (call.MethodName)
				{
					case "GetElementsByTagName":
						var tag = Regex.Escape((string)call.InArgs[0]);
						var elements = new ArrayList();
						// Elements are found by matching an opening tag to the nearest closing tag
						// in the raw text, not by parsing a DOM. Each element's InnerHTML is the
						// text between those tags.
						foreach (Match m in Regex.Matches((string)value, "<" + tag + "\\b[^>]*>(.*?)</" + tag + ">", RegexOptions.IgnoreCase | RegexOptions.Singleline))
							elements.Add(new Dom(typeof(IElement), m.Groups[1].Value).GetTransparentProxy());
						result = new Dom(typeof(IElementCollection), elements).GetTransparentProxy();
						break;
					case "GetEnumerator":
						result = ((ArrayList)value).GetEnumerator();
						break;
					case "get_InnerHTML":
						result = value;
						break;
					default:
						return new ReturnMessage(new NotSupportedException(call.MethodName), call);
				}
				return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
			}
		}

		public bool Initialized { get { return true; } }
		public IWindow Window { get { return null; } }
		public bool Offline { get; set; }
		public bool CanGoBack { get { return false; } }
		public bool CanGoForward { get { return false; } }
		public int HistoryCount { get { return 0; } }
		public void Go(string url, LoadFlags flags) { Go(url); }
		public void Go(int index) { }
		public void Go(int index, bool relative) { }
		public bool Back() { return false; }
		public bool Forward() { return false; }
		public void Home() { }
		public void Reload() { }
		public void Reload(ReloadOption option) { }
		public void Stop() { }
		public void Activate() { }
		public void Deactivate() { }
		public void ExecuteScript(string script) { }
		public void FocusIn(FocusOption focus) { }
		public void FocusOut() { }
		public void Render(byte[] data) { }
		public void Render(string html) { }
		public void Render(string html, string uri, string contentType) { }
		public void Resize(int width, int height) { }
		public void Shutdown() { }

#pragma warning disable 67
		public event LoadStartedEventHandler LoadStarted;
		public event LoadCommitedEventHandler LoadCommited;
		public event LoadFinishedEventHandler LoadFinished;
		public event AlertEventHandler Alert;
		public event ContextMenuEventHandler ContextMenuShown;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event EventHandler Focus;
		public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
		public event NavigationRequestedEventHandler NavigationRequested;
		public event ProgressChangedEventHandler ProgressChanged;
		public event SecurityChangedEventHandler SecurityChanged;
		public event StatusChangedEventHandler StatusChanged;
	}
}
