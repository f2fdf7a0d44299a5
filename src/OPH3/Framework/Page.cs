using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using OPH3.Helper;

namespace OPH3.Framework
{
	/// <summary>
	/// A wizard page: its content, and the buttons that its PageContainer shows while the page is
	/// shown.
	/// </summary>
	public class Page : UserControl
	{
		private readonly List<UIElement> buttons = new List<UIElement>();

		public Page()
		{
			IsVisibleChanged += OnPageVisibleChanged;
		}

		/// <summary>
		/// Identifies the page's layout; set in XAML.
		/// </summary>
		public string UpdateGuid { get; set; }

		/// <summary>
		/// Gets the focus each time the page is shown.
		/// </summary>
		public UIElement DefaultControl { get; set; }

		/// <summary>
		/// Set by the container that shows the page.
		/// </summary>
		public PageContainer PageContainer { get; internal set; }

		public IList<UIElement> Buttons
		{
			get { return buttons.AsReadOnly(); }
		}

		public UIElement AddButton(string name, Action<object> click)
		{
			// The click is logged before the page's own action runs.
			UIElement button = Resource.GetButton(name, sender =>
			{
				Logging.WriteLine("User click [{0}] button on page [{1}]", name, GetType().Name);
				click(sender);
			});
			buttons.Add(button);
			return button;
		}

		protected void OnCloseClicked(object sender, EventArgs e)
		{
			// Passing true leaves the main window not marked ready to close, so it asks first.
			PageContainer.Exit(true);
		}

		private void OnPageVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Deferred, so that the page's own handlers may pick DefaultControl first.
			if (IsVisible)
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
				{
					if (DefaultControl != null)
						DefaultControl.Focus();
				}));
			}
		}
	}
}
