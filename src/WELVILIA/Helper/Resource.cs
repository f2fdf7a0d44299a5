using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace WELVILIA.Helper
{
	/// <summary>
	/// The wizard's buttons, images and strings.
	/// </summary>
	public class Resource
	{
		private Resource()
		{}

		/// <summary>
		/// A button titled with its name, 75 px wide as the button bar lays it out.
		/// </summary>
		public static System.Windows.Forms.Button GetButton(string name)
		{
			System.Windows.Forms.Button button = new System.Windows.Forms.Button();
			button.Text = name;
			button.Size = new System.Drawing.Size(75, 23);
			button.BackColor = System.Drawing.SystemColors.Control;
			return button;
		}

		/// <summary>
		/// An image embedded from the Images folder.
		/// </summary>
		public static Image GetImage(string name)
		{
			return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("WELVILIA.Images." + name));
		}

		public static string GetString(string name)
		{
			return OPH3.Properties.Resources.ResourceManager.GetString(name);
		}
	}
}
