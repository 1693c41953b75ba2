using System.ComponentModel;
using System.Diagnostics;
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace webCatachTest
{
	[DesignerGenerated()]
	public partial class Form1 : Form
	{
		public Form1() : base()
		{
			Load += Form1_Load;
			web = new WebBrowser();
			SaveData = new ArrayList();
			InitializeComponent();
		}

		public WebBrowser web;
		public ArrayList SaveData;
		public StreamWriter sw;

		public void LoadData(string URL)
		{
			web.Navigate(URL);
			Loading(web);
		}

		public void Loading(WebBrowser browser)
		{
			while (browser.ReadyState != WebBrowserReadyState.Complete)
				Application.DoEvents();
		}
		
		private IContainer components;
		
		private void Form1_Load(object sender, EventArgs e)
		{
			txtUrl.Text = System.IO.Directory.GetCurrentDirectory();
			cbYear.SelectedItem = "2017";
			cbMonth.SelectedItem = "1";
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			try
			{
				string[,] dataSec;

				string url = "http://e-service.cwb.gov.tw/HistoryDataQuery/DayDataController.do?command=viewMain&station=C0F9X0&stname=%25E5%25A4%25A7%25E9%259B%2585(%25E4%25B8%25AD%25E7%25A7%2591%25E5%259C%2592%25E5%258D%2580)&datepicker=";
				string Year = Conversions.ToString(cbYear.SelectedItem);
				string Month = Conversions.ToString(cbMonth.SelectedItem);
				sw = new StreamWriter(Year + "-" + Month + ".txt", false);
				int cm = 0;
				int ce = 0;
				string Report = null;
				SaveData.Clear();

				int[] DayInMonth;
				if (Conversions.ToDouble(Year) % 4d == 0d)
				{
					DayInMonth = new int[] {31,29,31,30,31,30,31,31,30,31,30,31};
				}
				else
				{
					DayInMonth = new int[] {31,28,31,30,31,30,31,31,30,31,30,31};
				}
				ProgressBar1.Maximum = 0;
				ProgressBar1.Maximum = DayInMonth[(int)Math.Round(Conversion.Val(Month) - 1.0)];

				int nn = DayInMonth[(int)Math.Round(Conversion.Val(Month) - 1.0)];
				int i = 1;
				while (i <= nn)
				{
					try
					{
						LoadData(url + Year + "-" + Month + "-" + Conversions.ToString(i));
						dataSec = new string[24, 2];
						var tags = web.Document.GetElementsByTagName("td");
						var others = new ArrayList();
						string data;
						
						foreach (HtmlElement tag in tags)
						{
							data = tag.InnerHtml;
                            if (Strings.InStr(1, data, "&nbsp;") != 0)
                            {
                                others.Add(Strings.Replace(Strings.Replace(data, "X", "0"), "&nbsp;", ""));
                            }
                            else if (Strings.InStr(1, data, "觀測時間") != 0)
                                others.Add(data);
                        }
						var s = (string[])others.ToArray(typeof(string));
						int k = 1;
						do
						{
							dataSec[k - 1, 0] = s[14 * k - 10]; //溫度
							dataSec[k - 1, 1] = s[14 * k - 7]; //風速
							k++;
						}
						while (k <= 24);
						SaveData.Add(dataSec);
						cm++;

					}
					catch (Exception ex)
					{
						ProjectData.SetProjectError(ex);
						Report = Report + Year + "-" + Month + "-" + Conversions.ToString(i) +" 沒有資料\r\n";
						ce++;
						ProjectData.ClearProjectError();
					}
					ProgressBar1.Value = ProgressBar1.Value + 1;
					i++;
				}
				for (int l = 1; l <= cm; l++)
				{
					var Sec = (string[,])SaveData[l - 1];
					int p = 0;
					do
					{
						sw.WriteLine(Sec[p, 0] + "," + Sec[p, 1]);
						p++;
					}
					while (p <= 23);
				}
				if (ce != 0)
				{
					var sw1 = new StreamWriter(Year + "-" + Month + "-Report.txt", false);
					sw1.WriteLine(Report);
					sw1.Flush();
					sw1.Close();
				}
				sw.Flush();
				sw.Close();
				Interaction.MsgBox("Loading Complete!");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				try
				{
					sw?.Close();
				}
				catch (IOException)
				{
				}
				Interaction.MsgBox(cbYear.SelectedItem == null || cbMonth.SelectedItem == null ? "請選擇時間" : ex.Message, MsgBoxStyle.OkOnly, "Error");
				ProjectData.ClearProjectError();
			}
		}

		private void Button2_Click(object sender, EventArgs e)
		{
			var f = new FolderBrowserDialog();
			string Filepath;
			DialogResult result = f.ShowDialog();
			if (result == DialogResult.OK)
			{
				Filepath = f.SelectedPath;
				Directory.SetCurrentDirectory(Filepath);
				txtUrl.Text = Filepath;
			}
			else
			{
				Filepath = "";
			}
		}

		private void txtShowAll_TextChanged(object sender, EventArgs e)
		{

		}

		private void txtUrl_TextChanged(object sender, EventArgs e)
		{

		}

		private void txtTagName_TextChanged(object sender, EventArgs e)
		{

		}

		private void ProgressBar1_Click(object sender, EventArgs e)
		{

		}

		private void cbYear_SelectedIndexChanged(object sender, EventArgs e)
		{

		}

		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
					components.Dispose();
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(Form1));
			txtUrl = new TextBox();
			Button1 = new Button();
			Button2 = new Button();
			ProgressBar1 = new ProgressBar();
			cbMonth = new ComboBox();
			cbYear = new ComboBox();
			Label1 = new Label();
			Label2 = new Label();
			SuspendLayout();
			// 
			// txtUrl
			// 
			txtUrl.Location = new Point(141, 43);
			txtUrl.Multiline = true;
			txtUrl.Name = "txtUrl";
			txtUrl.ReadOnly = true;
			txtUrl.ScrollBars = ScrollBars.Both;
			txtUrl.Size = new Size(340, 28);
			txtUrl.TabIndex = 0;
			// 
			// Button1
			// 
			Button1.FlatStyle = FlatStyle.Flat;
			Button1.Location = new Point(12, 168);
			Button1.Name = "Button1";
			Button1.Size = new Size(124, 37);
			Button1.TabIndex = 2;
			Button1.Text = "執行";
			Button1.UseVisualStyleBackColor = true;
			// 
			// Button2
			// 
			Button2.FlatStyle = FlatStyle.Flat;
			Button2.Location = new Point(12, 43);
			Button2.Name = "Button2";
			Button2.Size = new Size(124, 28);
			Button2.TabIndex = 7;
			Button2.Text = "檔案儲存路徑 : ";
			Button2.UseVisualStyleBackColor = true;
			// 
			// ProgressBar1
			// 
			ProgressBar1.Location = new Point(12, 241);
			ProgressBar1.Name = "ProgressBar1";
			ProgressBar1.Size = new Size(291, 37);
			ProgressBar1.TabIndex = 13;
			// 
			// cbMonth
			// 
			cbMonth.DropDownStyle = ComboBoxStyle.DropDownList;
			cbMonth.FlatStyle = FlatStyle.Flat;
			cbMonth.Font = new Font("Times New Roman", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cbMonth.FormattingEnabled = true;
			cbMonth.Items.AddRange(new object[] {"1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12"});
			cbMonth.Location = new Point(140, 101);
			cbMonth.Name = "cbMonth";
			cbMonth.Size = new Size(59, 27);
			cbMonth.TabIndex = 14;
			// 
			// cbYear
			// 
			cbYear.BackColor = Color.White;
			cbYear.DropDownStyle = ComboBoxStyle.DropDownList;
			cbYear.FlatStyle = FlatStyle.Flat;
			cbYear.Font = new Font("Times New Roman", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
			cbYear.FormattingEnabled = true;
			cbYear.Items.AddRange(new object[] {"2016", "2017", "2018", "2019", "2020"});
			cbYear.Location = new Point(12, 101);
			cbYear.Name = "cbYear";
			cbYear.Size = new Size(82, 27);
			cbYear.TabIndex = 15;
			// 
			// Label1
			// 
			Label1.AutoSize = true;
			Label1.Font = new Font("新細明體", 12f, FontStyle.Regular, GraphicsUnit.Point, 136);
			Label1.Location = new Point(205, 104);
			Label1.Name = "Label1";
			Label1.Size = new Size(29, 20);
			Label1.TabIndex = 16;
			Label1.Text = "月";
			// 
			// Label2
			// 
			Label2.AutoSize = true;
			Label2.FlatStyle = FlatStyle.Flat;
			Label2.Font = new Font("新細明體", 12f, FontStyle.Regular, GraphicsUnit.Point, 136);
			Label2.Location = new Point(100, 104);
			Label2.Name = "Label2";
			Label2.Size = new Size(29, 20);
			Label2.TabIndex = 17;
			Label2.Text = "年";
			// 
			// Form1
			// 
			AutoScaleDimensions = new SizeF(8f, 15f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Control;
			ClientSize = new Size(496, 313);
			Controls.Add(Label2);
			Controls.Add(Label1);
			Controls.Add(cbYear);
			Controls.Add(cbMonth);
			Controls.Add(ProgressBar1);
			Controls.Add(Button2);
			Controls.Add(Button1);
			Controls.Add(txtUrl);
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "Form1";
			Text = "溫度風速擷取程式";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
