/*
 * Validates an address and password, copying each into BusinessLogic as it changes. NEXT, or
 * Return in the password box, starts the authentication check and waits for it without leaving the
 * page. GoNext requires both checks to pass, switches to the wait view through SwitchVisible and
 * calls FromCheckAuthentication. It then polls ThreadEvent while pumping window messages until the
 * event is signalled, and Error picks SuccessPage or ErrorPage. When the page is shown again,
 * OnVisibleChanged brings back the input view, and the link labels open modal help forms.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

using WELVILIA.Helper;
using WELVILIA.Framework;
using MapiAdminTest;
using OPH3.Helper;
using Environment = OPH3.Helper.OphEnvironment;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Collects the address and password, writing each into BusinessLogic as it is typed. On NEXT
	/// it waits for the authentication check, then opens SuccessPage or ErrorPage.
	/// </summary>
	public class EnterCredentialsPage : Page
	{
		#region Members

		/// <summary>
		/// Holds the error icons beside the two text boxes; SetError with an empty string removes a
		/// box's icon.
		/// </summary>
		private System.Windows.Forms.ErrorProvider		errorProvider;
		private System.Windows.Forms.Label				labelWait;
        private System.Windows.Forms.Label				labelAd;
		private System.Windows.Forms.PictureBox			pictureBoxProcessing;
		private System.Windows.Forms.ToolTip			toolTip;

		private System.Windows.Forms.TextBox			textBoxPassword;
		private System.Windows.Forms.Label				labelPassword;
		private System.Windows.Forms.CheckBox			checkBoxRememberPassword;
		private System.Windows.Forms.TextBox			textBoxEmail;
		
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button				closeButton;
		private System.Windows.Forms.Label				labelGuide;
        private System.Windows.Forms.Label				labelWelcome;
		private System.Windows.Forms.Label				labelRememberPassword11;
		private System.Windows.Forms.Label				labelRememberPassword31;
		private System.Windows.Forms.LinkLabel			linkLabelEmail;
		private System.Windows.Forms.LinkLabel			linkLabelRememberPassword;
		private System.Windows.Forms.Button				nextButton;
		private Regex									regexEmail = new Regex(@"^[\w\._\'%+-]+@[\w.-]+\.[\w-]+$", RegexOptions.ECMAScript);
		/// <summary>
		/// Set once in the constructor and fixed for the page's lifetime; SwitchVisible reads it
		/// every time it runs.
		/// </summary>
		private bool									bSupportRememberPassword;

		#endregion

		/// <summary>
		/// InitializeComponent must run first, because every later step uses the designer-created
		/// controls.
		/// </summary>
		public EnterCredentialsPage()
		{
			InitializeComponent();
			
			// Check Outlook version and saved credential support
			bSupportRememberPassword = (Environment.GetOutlookVersion() > 5.0f) && Environment.IsSupportSaveCredential();
			linkLabelRememberPassword.Visible = bSupportRememberPassword;
			checkBoxRememberPassword.Visible  = bSupportRememberPassword;

			// animation image file
			pictureBoxProcessing.Image = Resource.GetImage("process.gif");

			// The setting is compared as a string; values other than "0" and "1" keep the designer
			// text of labelAd.
			switch(SettingsManager.Instance[SettingType.PlrVersion])
			{
				case "0":
					labelAd.Text = @"With Bradevex, you can access mail wirelessly with our hosted BlackBerry® and ActiveSync solutions. Contact your administrator for more information.";
					break;

				case "1":
					labelAd.Text = String.Format("Thank you for hosting with {0}.", SettingsManager.Instance[SettingType.CompanyName]);
					break;

				default : break;
			}

			// SwitchVisible shows and hides these two buttons, so they must exist before the page
			// first becomes visible.
			closeButton = AddButton("CLOSE", new EventHandler(OnCloseClicked));
			nextButton  = AddButton("NEXT", new EventHandler(OnNextClick));

			// When UserName is non-empty, setting Text raises TextChanged, so OnTextChanged writes
			// the same value back and clears the address icon if it already matches.
			textBoxEmail.Text = BusinessLogic.UserName;
		}

		/// <summary>
		/// true shows the inputs and buttons, false shows the wait label, animation and labelAd;
		/// the two groups are never visible together.
		/// </summary>
		private void SwitchVisible(bool visible)
		{
			// Suspending layout applies the group swap as one change rather than relaying out
			// after each Visible assignment.
			this.SuspendLayout();

			// Control Visible
			labelWelcome.Visible					= visible;
			labelGuide.Visible						= visible;
			linkLabelEmail.Visible					= visible;
			textBoxEmail.Visible					= visible;
			labelPassword.Visible					= visible;
			textBoxPassword.Visible					= visible;
			// Shown only where the constructor found saved passwords supported.
			linkLabelRememberPassword.Visible		= visible && bSupportRememberPassword;
			checkBoxRememberPassword.Visible		= visible && bSupportRememberPassword;

			labelWait.Visible						= !visible;
			pictureBoxProcessing.Visible			= !visible;
            labelAd.Visible							= !visible;

			closeButton.Visible						= visible;
			nextButton.Visible						= visible;

			this.ResumeLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Both the Return key in the address box and GoNext use this method, so the error icon is
		/// set or cleared whichever way the address is checked.
		/// </summary>
		private bool CheckEmail()
		{
			bool ret = regexEmail.IsMatch(textBoxEmail.Text);
			
			if (ret)
				errorProvider.SetError(textBoxEmail, "");
			else
				errorProvider.SetError(textBoxEmail,
					"It appears as if the e-mail address you entered is \r\nnot in a proper format (e.g., jdoe@company.com). \r\nPlease re-enter and select “NEXT” again below.");
			
			return ret;
		}

		private bool CheckPassword()
		{
			bool ret = false;

			// Valid passwords are 1 to 127 characters; an empty box or 128 or more returns false
			// and shows an error.
			if (textBoxPassword.Text != String.Empty)
			{
				if (textBoxPassword.Text.Length <= 127)
				{
					// Clearing here also removes an icon left by an earlier empty or too-long
					// entry.
					errorProvider.SetError(textBoxPassword, "");
					ret = true;
				}
				else
					errorProvider.SetError(textBoxPassword, "Password too long. Maximum 127 characters.");
			}
			else
				errorProvider.SetError(textBoxPassword, "Please enter your password.");

			return ret;
		}

		/// <summary>
		/// Blocks the calling handler until the check signals, keeping the window responsive by
		/// pumping messages rather than returning.
		/// </summary>
		private void GoNext()
		{
			// && stops at a bad address, so the password error icon is left as it was.
			if (CheckEmail() && CheckPassword())
			{
				// The wait view hides the text boxes and buttons, so NEXT and Return have nothing
				// to act on while events are pumped during the wait.
				SwitchVisible(false);

				// Check authentication
				BusinessLogic.FromCheckAuthentication(this.PageContainer);

				while(true)
				{
					// WaitOne(0, false) returns at once, so each pass tests the event without
					// blocking.
					try
					{
						// Done
						if (BusinessLogic.ThreadEvent.WaitOne(0, false))
						{
							// An empty Error means success; any other text goes to ErrorPage,
							// which displays it.
							if (BusinessLogic.Error == String.Empty)
								PageContainer.ShowPage(typeof(SuccessPage));
							else
								PageContainer.ShowPage(typeof(ErrorPage));
							// The only exit from the loop; an exception is logged and polling goes
							// on.
							break;
						}

						// Pumps pending window messages so the page repaints and the processing
						// animation keeps moving; without it the window would freeze until the
						// loop ends.
						Application.DoEvents();
					}
					catch(Exception ex)
					{
						Logging.WriteException(ex);
					}
				}
			}
		}

		#region Events
		
		/// <summary>
		/// Only a valid password is stored, so emptying the box or going past 127 characters keeps
		/// the last stored value.
		/// </summary>
		private void OnPasswordChanged(object sender, System.EventArgs e)
		{
			if (CheckPassword())
				BusinessLogic.Password = (sender as TextBox).Text;
		}

		private void OnNextClick(object sender, EventArgs e)
		{
			GoNext();
		}

		/// <summary>
		/// The address is stored on every keystroke, valid or not; this handler only clears the
		/// error, and CheckEmail sets it.
		/// </summary>
		private void OnTextChanged(object sender, System.EventArgs e)
		{
			BusinessLogic.UserName = (sender as TextBox).Text;
			if (regexEmail.IsMatch(textBoxEmail.Text))
				errorProvider.SetError(textBoxEmail, "");
		}

		/// <summary>
		/// The designer leaves the box unchecked, so RememberPassword is written only once the user
		/// toggles it and until then keeps whatever value BusinessLogic held.
		/// </summary>
		private void OnRememberPasswordChanged(object sender, System.EventArgs e)
		{
			BusinessLogic.RememberPassword = (sender as CheckBox).Checked;
		}

		#endregion

		private void OnLabelRememberPasswordClick(object sender, System.EventArgs e)
		{
			toolTip.Active = true;
		}

		/// <summary>
		/// Runs on hide as well as show. Showing the page again, as GO BACK on ErrorPage does,
		/// restores the inputs in place of the wait view. Focus goes to the address box when it is
		/// empty, otherwise to the password box.
		/// </summary>
		private void OnVisibleChanged(object sender, System.EventArgs e)
		{
			SwitchVisible(Visible);

			if (textBoxEmail.Text == String.Empty)
				this.textBoxEmail.Select();
			else
				this.textBoxPassword.Select();
		}

		private void OnEmailKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return moves to the password box only for a valid address.
			if (e.KeyCode == Keys.Return)
			{
				// Move to password
				if (CheckEmail())
					this.textBoxPassword.Select();
			}
		}

		private void OnPasswordKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return here runs the same validation and blocking wait as NEXT.
			if (e.KeyCode == Keys.Return)
			{
				GoNext();
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.labelWait = new System.Windows.Forms.Label();
			this.labelAd = new System.Windows.Forms.Label();
			this.pictureBoxProcessing = new System.Windows.Forms.PictureBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.labelRememberPassword11 = new System.Windows.Forms.Label();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.checkBoxRememberPassword = new System.Windows.Forms.CheckBox();
			this.textBoxEmail = new System.Windows.Forms.TextBox();
			this.labelRememberPassword31 = new System.Windows.Forms.Label();
			this.labelGuide = new System.Windows.Forms.Label();
			this.labelWelcome = new System.Windows.Forms.Label();
			this.linkLabelEmail = new System.Windows.Forms.LinkLabel();
			this.linkLabelRememberPassword = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// labelWait
			// 
			this.labelWait.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.labelWait.ForeColor = System.Drawing.Color.Navy;
			this.labelWait.Location = new System.Drawing.Point(10, 10);
			this.labelWait.Name = "labelWait";
			this.labelWait.Size = new System.Drawing.Size(384, 23);
			this.labelWait.TabIndex = 134;
			this.labelWait.Text = "Please wait...";
			this.labelWait.Visible = false;
			// 
			// labelAd
			// 
			this.labelAd.Location = new System.Drawing.Point(10, 194);
			this.labelAd.Name = "labelAd";
			this.labelAd.Size = new System.Drawing.Size(386, 59);
			this.labelAd.TabIndex = 133;
			this.labelAd.Text = @"With Bradevex, you can access mail wirelessly with your hosted BlackBerry® and ActiveSync solutions. Contact your administrator for more information.";
			this.labelAd.Visible = false;
			// 
			// pictureBoxProcessing
			// 
			this.pictureBoxProcessing.Location = new System.Drawing.Point(162, 61);
			this.pictureBoxProcessing.Name = "pictureBoxProcessing";
			this.pictureBoxProcessing.Size = new System.Drawing.Size(90, 90);
			this.pictureBoxProcessing.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxProcessing.TabIndex = 132;
			this.pictureBoxProcessing.TabStop = false;
			this.pictureBoxProcessing.Visible = false;
			// 
			// toolTip
			// 
			this.toolTip.AutomaticDelay = 0;
			this.toolTip.ShowAlways = true;
			// 
			// labelRememberPassword11
			// 
			this.labelRememberPassword11.AutoSize = true;
			this.labelRememberPassword11.Location = new System.Drawing.Point(26, 285);
			this.labelRememberPassword11.Name = "labelRememberPassword11";
			this.labelRememberPassword11.Size = new System.Drawing.Size(41, 18);
			this.labelRememberPassword11.TabIndex = 128;
			this.labelRememberPassword11.Text = "Enable";
			this.labelRememberPassword11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelRememberPassword11.Visible = false;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(10, 183);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(344, 22);
			this.textBoxPassword.TabIndex = 122;
			this.textBoxPassword.Text = "";
			this.textBoxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnPasswordKeyDown);
			this.textBoxPassword.TextChanged += new System.EventHandler(this.OnPasswordChanged);
			// 
			// labelPassword
			// 
			this.labelPassword.AutoSize = true;
			this.labelPassword.Location = new System.Drawing.Point(10, 159);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(60, 18);
			this.labelPassword.TabIndex = 125;
			this.labelPassword.Text = "Password:";
			// 
			// checkBoxRememberPassword
			// 
			this.checkBoxRememberPassword.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxRememberPassword.Location = new System.Drawing.Point(335, 213);
			this.checkBoxRememberPassword.Name = "checkBoxRememberPassword";
			this.checkBoxRememberPassword.Size = new System.Drawing.Size(19, 24);
			this.checkBoxRememberPassword.TabIndex = 124;
			this.checkBoxRememberPassword.CheckedChanged += new System.EventHandler(this.OnRememberPasswordChanged);
			// 
			// textBoxEmail
			// 
			this.textBoxEmail.Location = new System.Drawing.Point(10, 131);
			this.textBoxEmail.Name = "textBoxEmail";
			this.textBoxEmail.Size = new System.Drawing.Size(344, 22);
			this.textBoxEmail.TabIndex = 121;
			this.textBoxEmail.Text = "";
			this.textBoxEmail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEmailKeyDown);
			this.textBoxEmail.TextChanged += new System.EventHandler(this.OnTextChanged);
			// 
			// labelRememberPassword31
			// 
			this.labelRememberPassword31.AutoSize = true;
			this.labelRememberPassword31.Location = new System.Drawing.Point(78, 284);
			this.labelRememberPassword31.Name = "labelRememberPassword31";
			this.labelRememberPassword31.Size = new System.Drawing.Size(10, 18);
			this.labelRememberPassword31.TabIndex = 135;
			this.labelRememberPassword31.Text = "?";
			this.labelRememberPassword31.Visible = false;
			// 
			// labelGuide
			// 
			this.labelGuide.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.labelGuide.Location = new System.Drawing.Point(10, 43);
			this.labelGuide.Name = "labelGuide";
			this.labelGuide.Size = new System.Drawing.Size(397, 48);
			this.labelGuide.TabIndex = 137;
			this.labelGuide.Text = @"This program will assist you with connecting Microsoft Outlook to our hosted Exchange email service. Depending on your computer/ connection speed, it may take a few minutes to complete.";
			// 
			// labelWelcome
			// 
			this.labelWelcome.AutoSize = true;
			this.labelWelcome.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.labelWelcome.ForeColor = System.Drawing.Color.Navy;
			this.labelWelcome.Location = new System.Drawing.Point(10, 10);
			this.labelWelcome.Name = "labelWelcome";
			this.labelWelcome.Size = new System.Drawing.Size(300, 23);
			this.labelWelcome.TabIndex = 138;
			this.labelWelcome.Text = "Welcome to Outlook Profiler Helper";
			// 
			// linkLabelEmail
			// 
			this.linkLabelEmail.AutoSize = true;
			this.linkLabelEmail.LinkArea = new System.Windows.Forms.LinkArea(0, 26);
			this.linkLabelEmail.LinkColor = System.Drawing.Color.Green;
			this.linkLabelEmail.Location = new System.Drawing.Point(10, 107);
			this.linkLabelEmail.Name = "linkLabelEmail";
			this.linkLabelEmail.Size = new System.Drawing.Size(160, 18);
			this.linkLabelEmail.TabIndex = 139;
			this.linkLabelEmail.TabStop = true;
			this.linkLabelEmail.Text = "Main/primary email address:";
			this.linkLabelEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnEmailClick);
			// 
			// linkLabelRememberPassword
			// 
			this.linkLabelRememberPassword.AutoSize = true;
			this.linkLabelRememberPassword.LinkArea = new System.Windows.Forms.LinkArea(0, 17);
			this.linkLabelRememberPassword.LinkColor = System.Drawing.Color.Green;
			this.linkLabelRememberPassword.Location = new System.Drawing.Point(209, 216);
			this.linkLabelRememberPassword.Name = "linkLabelRememberPassword";
			this.linkLabelRememberPassword.Size = new System.Drawing.Size(125, 18);
			this.linkLabelRememberPassword.TabIndex = 140;
			this.linkLabelRememberPassword.TabStop = true;
			this.linkLabelRememberPassword.Text = "Remember Password?";
			this.linkLabelRememberPassword.Click += new System.EventHandler(this.OnPasswordClick);
			// 
			// EnterCredentialsPage
			// 
			this.Controls.Add(this.labelGuide);
			this.Controls.Add(this.labelWelcome);
			this.Controls.Add(this.labelRememberPassword31);
			this.Controls.Add(this.labelRememberPassword11);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.checkBoxRememberPassword);
			this.Controls.Add(this.textBoxEmail);
			this.Controls.Add(this.labelWait);
			this.Controls.Add(this.pictureBoxProcessing);
			this.Controls.Add(this.linkLabelEmail);
			this.Controls.Add(this.linkLabelRememberPassword);
			this.Controls.Add(this.labelAd);
			this.Name = "EnterCredentialsPage";
			this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The help form is modal to the parent form and is disposed by the using block once
		/// ShowDialog returns; its link comes from the KbLinkPrimaryEmail setting.
		/// </summary>
		private void OnEmailClick(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			using(TooltipForm form = new TooltipForm())
			{
				form.TooltipTitle = "Main/Primary Email Address";
				form.TooltipDescription = @"Your main/primary email address is the email address associated with your mailbox set-up by your admin which you will use to both send and receive messages. You will be able to receive, but not send messages using other email addresses.";
				form.TooltipLink = SettingsManager.Instance[SettingType.KbLinkPrimaryEmail];
				form.ShowDialog(ParentForm);
			}
		}

		/// <summary>
		/// Same modal help form as OnEmailClick, but no link is set.
		/// </summary>
		private void OnPasswordClick(object sender, System.EventArgs e)
		{
			using(TooltipForm form = new TooltipForm())
			{
				form.TooltipTitle = "Remember Password";
				form.TooltipDescription = @"Remember Password functionality will automatically store your Outlook password in your Windows system thus preventing the need for you to enter in a password every time you run Outlook. Note: If multiple users will be using your computer under the same Windows profile, you may want to disable this feature to ensure that other users do not have access to your email.";
				form.ShowDialog(ParentForm);
			}
		}
	}
}
