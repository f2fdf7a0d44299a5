using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using OPH3.Helper;

namespace OPH3.Framework
{
	/// <summary>
	/// Shows one page at a time above a bar of that page's buttons, aligned to the right.
	/// </summary>
	public class PageContainer : DockPanel
	{
		private readonly StackPanel buttonPanel = new StackPanel();
		private readonly Grid pageArea = new Grid();
		private readonly Dictionary<string, Page> pages = new Dictionary<string, Page>();

		public PageContainer()
		{
			buttonPanel.Orientation = Orientation.Horizontal;
			buttonPanel.HorizontalAlignment = HorizontalAlignment.Right;
			buttonPanel.Margin = new Thickness(0, 10, 10, 10);
			SetDock(buttonPanel, Dock.Bottom);
			Children.Add(buttonPanel);
			Children.Add(pageArea);
		}

		public Page CurrentPage { get; private set; }

		public void ShowPage(Type type)
		{
			// Each page type is created once, keyed by its full name, and then reused. The true flag
			// allows a non-public constructor.
			Page page;
			if (!pages.TryGetValue(type.FullName, out page))
			{
				page = (Page)Activator.CreateInstance(type, true);
				page.PageContainer = this;
				page.Visibility = Visibility.Collapsed;
				pageArea.Children.Add(page);
				pages.Add(type.FullName, page);
			}

			if (CurrentPage != null)
				CurrentPage.Visibility = Visibility.Collapsed;
			buttonPanel.Children.Clear();
			foreach (UIElement button in page.Buttons)
				buttonPanel.Children.Add(button);

			CurrentPage = page;
			page.Visibility = Visibility.Visible;
			Logging.WriteLine("Page [{0}] display", type.FullName);
		}

		public void Exit(bool prompt)
		{
			// Does nothing unless the container sits in a MainWindow.
			MainWindow mainWindow = FindMainWindow(this) as MainWindow;
			if (mainWindow != null)
			{
				mainWindow.ReadyToClose = !prompt;
				mainWindow.CloseMe();
			}
		}

		public static Window FindMainWindow(DependencyObject element)
		{
			return Window.GetWindow(element);
		}
	}
}
