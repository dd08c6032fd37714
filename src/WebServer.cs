using System;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// The control panel's HTTP server: each request is answered on a pool thread with the text that
/// the response method makes of it.
/// </summary>
public class WebServer
{
	private HttpListener listener = new HttpListener();

	private Func<HttpListenerRequest, string> responderMethod;

	public WebServer(string[] _prefixes, Func<HttpListenerRequest, string> _method)
	{
		foreach (string prefix in _prefixes)
		{
			this.listener.Prefixes.Add(prefix);
		}
		this.responderMethod = _method;
		this.listener.Start();
	}

	/// <summary>
	/// Starts taking requests and returns at once.
	/// </summary>
	public void Run()
	{
		ThreadPool.QueueUserWorkItem(delegate(object _o)
		{
			Log.Out("Control panel listening on " + string.Join(", ", this.listener.Prefixes));
			while (this.listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = this.listener.GetContext();
				}
				catch (HttpListenerException)
				{
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}
				ThreadPool.QueueUserWorkItem(delegate(object _c)
				{
					this.respond((HttpListenerContext)_c);
				}, context);
			}
		});
	}

	private void respond(HttpListenerContext _context)
	{
		try
		{
			byte[] bytes = Encoding.UTF8.GetBytes(this.responderMethod(_context.Request));
			_context.Response.ContentType = "text/html; charset=utf-8";
			_context.Response.ContentLength64 = bytes.Length;
			_context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}
		catch (Exception e)
		{
			Log.Error("Control panel: " + e.Message);
			_context.Response.StatusCode = 500;
		}
		finally
		{
			_context.Response.OutputStream.Close();
		}
	}

	public void Stop()
	{
		this.listener.Stop();
		this.listener.Close();
	}
}
