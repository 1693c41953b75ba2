// Stand-in for the weather service's day pages (not the service): run as "cwb-service PORT DATAFOLDER", it answers
// each request with a page built from DATAFOLDER/<station>/<datepicker>.csv, 24 lines of 14 values, one table row an hour.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace webCatachTest
{
	static class CwbService
	{
		static void Main(string[] args)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add("http://*:" + args[0] + "/");
			listener.Start();
			Console.WriteLine("listening on " + args[0]);
			while (true)
			{
				var context = listener.GetContext();
				var query = context.Request.QueryString;
				var file = Path.Combine(args[1], query["station"] ?? "", query["datepicker"] + ".csv");
				var page = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body>");
				if (File.Exists(file))
				{
					page.Append("<table><tr><td>觀測時間</td></tr>");
					foreach (var line in File.ReadAllLines(file))
						page.Append("<tr><td>" + string.Join("&nbsp;</td><td>", line.Split(',')) + "&nbsp;</td></tr>");
					page.Append("</table>");
				}
				var body = Encoding.UTF8.GetBytes(page.Append("</body></html>").ToString());
				context.Response.ContentType = "text/html; charset=utf-8";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}
	}
}
