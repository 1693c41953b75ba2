/*
 * Holds each form control in a private field behind a property, so assigning a control also wires
 * its event handler. For txtUrl, Button1, Button2, ProgressBar1 and cbYear, the setter detaches
 * the handler from the previous control and attaches it to the new one. InitializeComponent's
 * assignments are therefore what connect Button1 and Button2 to their click methods. cbMonth,
 * Label1 and Label2 just store the value. Every setter is synchronized on the instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace webCatachTest
{
	public partial class Form1
	{
		internal virtual TextBox txtUrl
		{
			get
			{
				return _txtUrl;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// A new delegate is built on each set, but removal still matches because delegates
				// compare equal by target and method.
				EventHandler eventHandler = txtUrl_TextChanged;
				if (_txtUrl != null)
				{
					// Detaching first keeps a replaced control from still calling this form's
					// handler.
					_txtUrl.TextChanged -= eventHandler;
				}
				_txtUrl = value;
				if (_txtUrl != null)
				{
					_txtUrl.TextChanged += eventHandler;
				}
			}
		}
		private TextBox _txtUrl;
		
		
		internal virtual Button Button1
		{
			get
			{
				return _Button1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// This subscription is the only link from the run button to Button1_Click; without
				// it, clicking starts no download.
				EventHandler eventHandler = Button1_Click;
				if (_Button1 != null)
				{
					_Button1.Click -= eventHandler;
				}
				_Button1 = value;
				if (_Button1 != null)
				{
					_Button1.Click += eventHandler;
				}
			}
		}
		private Button _Button1;
		
		
		internal virtual Button Button2
		{
			get
			{
				return _Button2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = Button2_Click;
				if (_Button2 != null)
				{
					_Button2.Click -= eventHandler;
				}
				_Button2 = value;
				if (_Button2 != null)
				{
					_Button2.Click += eventHandler;
				}
			}
		}
		private Button _Button2;
		
		internal virtual ProgressBar ProgressBar1
		{
			get
			{
				return _ProgressBar1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = ProgressBar1_Click;
				if (_ProgressBar1 != null)
				{
					_ProgressBar1.Click -= eventHandler;
				}
				_ProgressBar1 = value;
				if (_ProgressBar1 != null)
				{
					_ProgressBar1.Click += eventHandler;
				}
			}
		}
		private ProgressBar _ProgressBar1;
		
		internal virtual ComboBox cbMonth
		{
			get
			{
				return _cbMonth;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// No handler is attached here, so changing the month selection triggers nothing
				// until Button1 is clicked.
				_cbMonth = value;
			}
		}
		private ComboBox _cbMonth;

		internal virtual ComboBox cbYear
		{
			get
			{
				return _cbYear;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = cbYear_SelectedIndexChanged;
				if (_cbYear != null)
				{
					_cbYear.SelectedIndexChanged -= eventHandler;
				}
				_cbYear = value;
				if (_cbYear != null)
				{
					_cbYear.SelectedIndexChanged += eventHandler;
				}
			}
		}
		private ComboBox _cbYear;
		
		internal virtual Label Label1
		{
			get
			{
				return _Label1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label1 = value;
			}
		}
		private Label _Label1;

		internal virtual Label Label2
		{
			get
			{
				return _Label2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Label2 = value;
			}
		}
		private Label _Label2;
	}
}
