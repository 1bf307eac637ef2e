/*
 * Runs a WPF window showing an AdvancedListBox of four strings, and on each selection change
 * writes the selected item and its container's selection direction into the window title.
 */
using System;
using System.Windows;
using Sylavel.Controls;

namespace AdvancedListBoxExample
{
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Application application = new Application();
			Window window = new Window { Title = "AdvancedListBox" };
			AdvancedListBox listBox = new AdvancedListBox { ItemsSource = new[] { "Uno", "Due", "Tre", "Quattro" } };

			// Scrivo nel titolo l'item selezionato e la direzione di spostamento della selezione
			listBox.SelectionChanged += (sender, e) =>
			{
				// The as-cast yields null when no AdvancedListBoxItem container is found, and the
				// title then falls back to None.
				AdvancedListBoxItem container = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as AdvancedListBoxItem;
				window.Title = listBox.SelectedItem + " " + (container != null ? container.SelectionDirection : SelectionDirection.None);
			};

			window.Content = listBox;
			application.Run(window);
		}
	}
}
