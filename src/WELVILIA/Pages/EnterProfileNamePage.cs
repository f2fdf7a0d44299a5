/*
 * Lets the user name a new profile and choose cached mode, with both values stored in
 * BusinessLogic. The constructor loads the stored name and choice into the controls. Each edit of
 * the name runs CheckProfileName, which refreshes the note text and error icon. PROCEED or Return
 * validates the name again, stores its trimmed form and hands control to FromCheckProfileExist.
 * CANCEL shows OverwriteProfilePage, and the checkbox writes EnableCachedMode on each change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WELVILIA.Helper;
using WELVILIA.Framework;
using MapiAdminTest;

namespace WELVILIA.Pages
{
	/// <summary>
	/// Takes the new profile name and the cached-mode choice, keeping both in BusinessLogic.
	/// </summary>
	public class EnterProfileNamePage : Page
	{
		#region Members

		private System.Windows.Forms.Label				labelNote;
        private System.Windows.Forms.Label				label2;
        private System.Windows.Forms.TextBox			textBoxProfileName;
		private System.Windows.Forms.ErrorProvider		errorProvider;
		private System.Windows.Forms.CheckBox			checkBoxCachedExchangeMode;
		private System.Windows.Forms.ToolTip			toolTip;
		private System.Windows.Forms.Label				labelBoxCachedExchangeMode3;
		private System.Windows.Forms.Label				labelNoteNote;
		private System.Windows.Forms.LinkLabel			linkLabelProfileName;
		private System.Windows.Forms.LinkLabel			linkLabelCachedMode;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		#endregion

		public EnterProfileNamePage()
		{
			InitializeComponent();

			AddButton("CANCEL", new EventHandler(OnGoBackClick));
            this.DefaultButton = AddButton("PROCEED", new EventHandler(OnGoClick));

			// A non-empty stored name raises TextChanged, so the note and error icon show its
			// state at once. An empty one raises nothing, and labelNote keeps its designer text
			// until the first edit.
			this.textBoxProfileName.Text					= BusinessLogic.ProfileName;
			// When cache mode is unavailable its controls are hidden, but EnableCachedMode keeps
			// its value.
			this.linkLabelCachedMode.Visible				= BusinessLogic.CacheModeAvailable;
			this.labelBoxCachedExchangeMode3.Visible		= BusinessLogic.CacheModeAvailable;
			this.checkBoxCachedExchangeMode.Visible			= BusinessLogic.CacheModeAvailable;
			// Replaces the designer default of checked with the stored choice.
			this.checkBoxCachedExchangeMode.Checked			= BusinessLogic.EnableCachedMode;
		}

		private void OnGoClick(object sender, EventArgs e)
		{
			GoNext();
		}

		private void GoNext()
		{
			if (CheckProfileName())
			{
				// Stored before FromCheckProfileExist so that call sees the new name, trimmed as
				// the check trims it.
				BusinessLogic.ProfileName = textBoxProfileName.Text.Trim();
				// The page shows no next page itself; whatever follows is left to
				// FromCheckProfileExist, which is given the container.
				BusinessLogic.FromCheckProfileExist(this.PageContainer);
			}
		}

		/// <summary>
		/// CANCEL leads to OverwriteProfilePage rather than closing.
		/// </summary>
		private void OnGoBackClick(object sender, EventArgs e)
		{
			// Show OverwriteProfilePage
			this.PageContainer.ShowPage(typeof(OverwriteProfilePage));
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
		/// Runs on every edit, so an empty or whitespace-only name shows its error icon as soon as
		/// the box is cleared.
		/// </summary>
		private void OnTextChanged(object sender, System.EventArgs e)
		{
			CheckProfileName();
		}

		/// <summary>
		/// Accepts 1 to 63 characters after trimming; a name of only spaces counts as empty.
		/// MaxLength 63 limits typing, but not the text set from BusinessLogic in the constructor.
		/// </summary>
		private bool CheckProfileName()
		{
			bool ret = false;

			// Batches the note text and error icon updates into one layout pass.
			this.SuspendLayout();

			string textCompare = textBoxProfileName.Text.Trim();

			// A trimmed length of 64 or more gets the too-long error and leaves labelNote showing
			// its previous text.
			if (textCompare.Length < 64)
			{
				// The note quotes at most 32 characters: a 40-character name shows its first 32
				// followed by "...".
				labelNote.Text = Resource.GetString("TEMPLATE_PROFILENAME_NOTE") + 
					(textCompare.Length == 0 ? ("." ) : String.Format(", “{0}”.", textCompare.Length <= 32 ? textCompare : textCompare.Substring(0, 32) + "..."));

				// An empty trimmed name still refreshes the note, ending it with "." instead of
				// quoting a name, but returns false.
				if (textCompare.Length == 0)
					errorProvider.SetError(textBoxProfileName,  Resource.GetString("IDS_PROFILENAME_ENTER"));
				else
				{
					errorProvider.SetError(textBoxProfileName, "" );
					ret = true;
				}
			}
			else
				errorProvider.SetError(textBoxProfileName,  Resource.GetString("IDS_PROFILENAME_TOOLONG"));

			this.ResumeLayout();

			return ret;
		}

		#region Events
		
		/// <summary>
		/// Also runs when the constructor sets Checked to a value different from the designer
		/// default, writing that same value back.
		/// </summary>
		private void OnCheckedChanged(object sender, System.EventArgs e)
		{
			BusinessLogic.EnableCachedMode = checkBoxCachedExchangeMode.Checked;
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			this.labelNote = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxProfileName = new System.Windows.Forms.TextBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.checkBoxCachedExchangeMode = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.labelBoxCachedExchangeMode3 = new System.Windows.Forms.Label();
			this.labelNoteNote = new System.Windows.Forms.Label();
			this.linkLabelProfileName = new System.Windows.Forms.LinkLabel();
			this.linkLabelCachedMode = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// labelNote
			// 
			this.labelNote.Location = new System.Drawing.Point(48, 66);
			this.labelNote.Name = "labelNote";
			this.labelNote.Size = new System.Drawing.Size(346, 31);
			this.labelNote.TabIndex = 122;
            this.labelNote.Text = "This will create a completely new profile for you in Outlook entitled, “[VARIABLE NAME]”";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.Navy;
			this.label2.Location = new System.Drawing.Point(10, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(204, 23);
			this.label2.TabIndex = 121;
			this.label2.Text = "Enter New Profile Name";
			// 
			// textBoxProfileName
			// 
			this.textBoxProfileName.Location = new System.Drawing.Point(10, 104);
			this.textBoxProfileName.MaxLength = 63;
			this.textBoxProfileName.Name = "textBoxProfileName";
			this.textBoxProfileName.Size = new System.Drawing.Size(365, 22);
			this.textBoxProfileName.TabIndex = 120;
			this.textBoxProfileName.Text = "";
			this.textBoxProfileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnProfileNameKeyDown);
            this.textBoxProfileName.TextChanged += new System.EventHandler(this.OnTextChanged);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// checkBoxCachedExchangeMode
			// 
			this.checkBoxCachedExchangeMode.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxCachedExchangeMode.Checked = true;
			this.checkBoxCachedExchangeMode.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxCachedExchangeMode.Location = new System.Drawing.Point(357, 137);
			this.checkBoxCachedExchangeMode.Name = "checkBoxCachedExchangeMode";
			this.checkBoxCachedExchangeMode.Size = new System.Drawing.Size(19, 17);
			this.checkBoxCachedExchangeMode.TabIndex = 123;
			this.checkBoxCachedExchangeMode.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.checkBoxCachedExchangeMode.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
			// 
			// toolTip
			// 
			this.toolTip.AutomaticDelay = 0;
			this.toolTip.ShowAlways = true;
			// 
			// labelBoxCachedExchangeMode3
			// 
			this.labelBoxCachedExchangeMode3.AutoSize = true;
			this.labelBoxCachedExchangeMode3.Location = new System.Drawing.Point(349, 136);
			this.labelBoxCachedExchangeMode3.Name = "labelBoxCachedExchangeMode3";
			this.labelBoxCachedExchangeMode3.Size = new System.Drawing.Size(10, 18);
			this.labelBoxCachedExchangeMode3.TabIndex = 128;
			this.labelBoxCachedExchangeMode3.Text = "?";
			this.labelBoxCachedExchangeMode3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelNoteNote
			// 
			this.labelNoteNote.AutoSize = true;
			this.labelNoteNote.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.labelNoteNote.Location = new System.Drawing.Point(10, 66);
			this.labelNoteNote.Name = "labelNoteNote";
			this.labelNoteNote.Size = new System.Drawing.Size(39, 18);
			this.labelNoteNote.TabIndex = 129;
			this.labelNoteNote.Text = "Note:";
			// 
			// linkLabelProfileName
			// 
			this.linkLabelProfileName.AutoSize = true;
			this.linkLabelProfileName.LinkArea = new System.Windows.Forms.LinkArea(15, 12);
			this.linkLabelProfileName.LinkColor = System.Drawing.Color.Green;
			this.linkLabelProfileName.Location = new System.Drawing.Point(10, 42);
			this.linkLabelProfileName.Name = "linkLabelProfileName";
			this.linkLabelProfileName.Size = new System.Drawing.Size(200, 18);
			this.linkLabelProfileName.TabIndex = 130;
			this.linkLabelProfileName.TabStop = true;
			this.linkLabelProfileName.Text = "Enter your new profile name below.";
			this.linkLabelProfileName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnProfileNameClick);
			// 
			// linkLabelCachedMode
			// 
			this.linkLabelCachedMode.AutoSize = true;
			this.linkLabelCachedMode.LinkArea = new System.Windows.Forms.LinkArea(7, 20);
			this.linkLabelCachedMode.LinkColor = System.Drawing.Color.Green;
			this.linkLabelCachedMode.Location = new System.Drawing.Point(174, 136);
			this.linkLabelCachedMode.Name = "linkLabelCachedMode";
			this.linkLabelCachedMode.Size = new System.Drawing.Size(180, 18);
			this.linkLabelCachedMode.TabIndex = 131;
			this.linkLabelCachedMode.TabStop = true;
			this.linkLabelCachedMode.Text = "Enable Cached Exchange Mode?";
			this.linkLabelCachedMode.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnCachedClick);
			// 
			// EnterProfileNamePage
			// 
			this.Controls.Add(this.labelNoteNote);
			this.Controls.Add(this.labelBoxCachedExchangeMode3);
			this.Controls.Add(this.labelNote);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxProfileName);
			this.Controls.Add(this.checkBoxCachedExchangeMode);
			this.Controls.Add(this.linkLabelProfileName);
			this.Controls.Add(this.linkLabelCachedMode);
			this.Name = "EnterProfileNamePage";
			this.ResumeLayout(false);

		}
		#endregion

		private void OnProfileNameKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return takes the same path as PROCEED, so an invalid name only refreshes the error
			// icon.
			if (e.KeyCode == Keys.Return)
			{
				GoNext();
			}
		}

		private void OnProfileNameClick(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			using(TooltipForm form = new TooltipForm())
			{
				form.TooltipTitle = "Profile Name";
				form.TooltipDescription = @"A profile is what Outlook uses to remember which email accounts you use and where the data for each account is stored. This name will only be viewable by you.";
				form.ShowDialog(ParentForm);
			}
		}

		/// <summary>
		/// Modal help form, disposed once closed; its link is read from the KbLinkCachedMode
		/// setting each time it opens.
		/// </summary>
		private void OnCachedClick(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			using(TooltipForm form = new TooltipForm())
			{
				form.TooltipTitle = "Cached Exchange Mode";
				form.TooltipDescription = @"Cached Exchange Mode may improve the performance of Outlook on some internet connections. Cached Exchange Mode creates a local copy of the data stored on the Exchange Server. Outlook accesses this cached copy for most operations, speeding response times. Outlook and the Exchange Server synchronize the local and server data periodically.";
				form.TooltipLink = SettingsManager.Instance[SettingType.KbLinkCachedMode];
				form.ShowDialog(ParentForm);
			}
		}
	}
}
