/*
 * Drives Form1 end to end under xUnit. Service is shared by all tests of the class: it starts the
 * service process on a loopback port and sets http_proxy and the browser engine for this process.
 * Each test gets a fresh form shown in its own temporary working directory, reaches its controls
 * by name, and answers from a timer the modal windows that buttons open.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace webCatachTest
{
	// Starts the service stand-in on a free loopback port and selects the engine stand-in, as stubs/start does.
	public class Service : IDisposable
	{
		public string Data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Process process;

		public Service()
		{
			// Binding port 0 lets the system pick a free loopback port. The listener is then
			// stopped so the service process can bind that port itself.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Directory.CreateDirectory(Data);
			var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cwb-service.exe");
			process = Process.Start(new ProcessStartInfo("mono", exe + " " + port + " " + Data) { UseShellExecute = false, RedirectStandardOutput = true });
			// Blocks until the service writes its first output line, so no test fetches before
			// then.
			process.StandardOutput.ReadLine();
			// These are set only after Process.Start, so the service's own environment gets no
			// proxy pointing at itself.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
			Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
		}

		public void Dispose()
		{
			process.Kill();
			Directory.Delete(Data, true);
		}
	}

	public class Form1Tests : IClassFixture<Service>, IDisposable
	{
		Service service;
		string start = Directory.GetCurrentDirectory();
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// Field initializers run before the constructor body, so the form is built while the old
		/// directory is still current and is shown only after the switch to folder.
		/// </summary>
		Form1 form = new Form1();

		public Form1Tests(Service service)
		{
			this.service = service;
			Directory.CreateDirectory(folder);
			Directory.SetCurrentDirectory(folder);
			form.Show();
		}

		public void Dispose()
		{
			form.Close();
			Directory.SetCurrentDirectory(start);
			Directory.Delete(folder, true);
		}

		Control Find(string name)
		{
			return form.Controls[name];
		}

		// Clicks the button while a timer hands the modal window it opens to answer.
		void Click(string button, Action<Form> answer)
		{
			// A Windows Forms timer ticks on this thread, so its ticks are handled by the modal
			// loop that PerformClick blocks in. If no modal window opens, the click returns and
			// the timer is disposed without answering.
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				var modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				if (modal == null)
					return;
				timer.Stop();
				answer(modal);
			};
			timer.Start();
			((Button)Find(button)).PerformClick();
			timer.Dispose();
		}

		// Clicks 執行 and gives back the caption and text of the message box it shows.
		string[] Run()
		{
			string[] message = null;
			Click("Button1", box =>
			{
				// Text is the box's caption; the message itself is read by reflection from the
				// private msgbox_text field. message stays null if no box appeared.
				message = new[] { box.Text, (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box) };
				box.Close();
			});
			return message;
		}

		void Select(string year, string month)
		{
			((ComboBox)Find("cbYear")).SelectedItem = year;
			((ComboBox)Find("cbMonth")).SelectedItem = month;
		}

		[Fact]
		public void StartShowsTheDefaultMonthAndTheCurrentFolder()
		{
			Assert.Equal("2017", ((ComboBox)Find("cbYear")).SelectedItem);
			Assert.Equal("1", ((ComboBox)Find("cbMonth")).SelectedItem);
			Assert.Equal(folder, Find("txtUrl").Text);
		}

		[Fact]
		public void ChoosingTheSaveFolderMakesItCurrentAndCancellingKeepsBoth()
		{
			var chosen = Directory.CreateDirectory(Path.Combine(folder, "chosen")).FullName;
			Click("Button2", dialog =>
			{
				var tree = dialog.Controls.OfType<TreeView>().Single();
				// The FolderBrowserDialog is reached through the tree view's private parentDialog
				// field. Its SelectedPath is set before OK is pressed.
				var chooser = (FolderBrowserDialog)tree.GetType().GetField("parentDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tree);
				chooser.SelectedPath = chosen;
				dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
			});
			Assert.Equal(chosen, Directory.GetCurrentDirectory());
			Assert.Equal(chosen, Find("txtUrl").Text);

			Click("Button2", dialog => dialog.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick());
			Assert.Equal(chosen, Directory.GetCurrentDirectory());
			Assert.Equal(chosen, Find("txtUrl").Text);
		}

		[Fact]
		public void FetchingAMonthWritesEachDaysHoursAndReportsTheDaysWithoutData()
		{
			var station = Directory.CreateDirectory(Path.Combine(service.Data, "C0F9X0")).FullName;
			// Days are written 20 then 5, each with 24 hourly rows, and hour 7 carries X in the
			// seventh field.
			foreach (var day in new[] { 20, 5 })
				File.WriteAllLines(Path.Combine(station, "2018-3-" + day + ".csv"), Enumerable.Range(1, 24).Select(h =>
					h + ",990.1,1012.5," + (day + h / 10.0) + ",10.2,80," + (h == 7 ? "X" : "1." + h) + ",90,3.1,100,0.0,0.0,0.5,0.31"));
			Select("2018", "3");

			Assert.Equal("Loading Complete!", Run()[1]);

			// Lines come out in day order as fourth field, seventh field, with X turned into 0:
			// day 5 hour 1 gives 5.1,1.1 and hour 7 gives 5.7,0.
			var expected = new[] { 5, 20 }.SelectMany(day => Enumerable.Range(1, 24).Select(h => (day + h / 10.0) + "," + (h == 7 ? "0" : "1." + h)));
			Assert.Equal(expected, File.ReadAllLines("2018-3.txt"));
			// The other 29 days of March each get a no-data line; blank report lines are ignored.
			var missing = Enumerable.Range(1, 31).Where(day => day != 5 && day != 20).Select(day => "2018-3-" + day + " 沒有資料");
			Assert.Equal(missing, File.ReadAllLines("2018-3-Report.txt").Where(l => l != ""));
		}

		[Theory]
		[InlineData("2016", 29)]
		[InlineData("2017", 28)]
		public void FebruaryAsksForTheDaysOfItsYear(string year, int days)
		{
			Select(year, "2");
			Run();
			// The maximum is the month's day count: 29 for leap year 2016, 28 for 2017. With no
			// station data, every day is reported.
			Assert.Equal(days, ((ProgressBar)Find("ProgressBar1")).Maximum);
			Assert.Equal(Enumerable.Range(1, days).Select(day => year + "-2-" + day + " 沒有資料"), File.ReadAllLines(year + "-2-Report.txt").Where(l => l != ""));
		}

		[Fact]
		public void FetchingWithNoMonthSelectedAsksForATime()
		{
			((ComboBox)Find("cbMonth")).SelectedIndex = -1;
			Assert.Equal(new[] { "Error", "請選擇時間" }, Run());
		}
	}
}
