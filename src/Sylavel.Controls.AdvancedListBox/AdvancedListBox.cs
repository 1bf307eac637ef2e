/*
 * AdvancedListBox uses AdvancedListBoxItem as its item container and, on each selection change,
 * marks the container leaving the selection and the one entering it with read-only flags and a
 * direction taken from their indices. Both containers are kept in fields, so the next change
 * clears their flags before it marks new ones. AdvancedListBoxItem registers the same properties
 * through AddOwner and forwards left-button releases here, where in Single mode without Ctrl the
 * released item becomes selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylavel.Controls
{
    public enum SelectionDirection
    {
        None,
        Up,
        Down
    }

	public class AdvancedListBox : ListBox
	{
		/// <summary>
		/// The keys are internal, so only code in this assembly can set these values; outside code
		/// can only read them through the DependencyProperty fields.
		/// </summary>
		internal static readonly DependencyPropertyKey IsLosingSelectionPropertyKey;
		internal static readonly DependencyPropertyKey IsGettingSelectionPropertyKey;
		internal static readonly DependencyPropertyKey SelectionDirectionPropertyKey;
		internal static readonly DependencyProperty IsLosingSelectionProperty;
		internal static readonly DependencyProperty IsGettingSelectionProperty;
		internal static readonly DependencyProperty SelectionDirectionProperty;
		
		// Campi privati
		private DependencyObject removeUiItem;
		/// <summary>
		/// These hold the containers marked by the last OnSelectionChanged. Each is null when
		/// nothing was marked or the container had not been generated.
		/// </summary>
		private DependencyObject addUiItem;

		static AdvancedListBox()
		{
			// The defaults false, false and None are what ClearValue brings back when a container
			// stops being the losing or gaining one.
			AdvancedListBox.IsLosingSelectionPropertyKey = DependencyProperty.RegisterReadOnly("IsLosingSelection", typeof(bool), typeof(AdvancedListBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal));
			AdvancedListBox.IsGettingSelectionPropertyKey = DependencyProperty.RegisterReadOnly("IsGettingSelection", typeof(bool), typeof(AdvancedListBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal));
			AdvancedListBox.SelectionDirectionPropertyKey = DependencyProperty.RegisterReadOnly("SelectionDirection", typeof(SelectionDirection), typeof(AdvancedListBox), new FrameworkPropertyMetadata(SelectionDirection.None, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal));

			AdvancedListBox.IsLosingSelectionProperty = AdvancedListBox.IsLosingSelectionPropertyKey.DependencyProperty;
			AdvancedListBox.IsGettingSelectionProperty = AdvancedListBox.IsGettingSelectionPropertyKey.DependencyProperty;
			AdvancedListBox.SelectionDirectionProperty = AdvancedListBox.SelectionDirectionPropertyKey.DependencyProperty;
			
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AdvancedListBox), 
				new FrameworkPropertyMetadata(typeof(AdvancedListBox)));
		}

		protected override DependencyObject GetContainerForItemOverride()
		{
			// Containers created here are what receive the flags and report mouse releases.
			return new AdvancedListBoxItem();
		}

		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			// An item that is already a ListBoxItem is its own container. Unless it is an
			// AdvancedListBoxItem, it does not report mouse releases.
			return item is ListBoxItem;
		}

        /// <summary>
        /// Il selector sta cambiando la selezione corrente
        /// </summary>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			// Se già presente resetto il valore precedente
			if (removeUiItem != null)
			{
				// This clears the previous marks, so an older container does not keep stale flags
				// alongside the new pair.
				removeUiItem.ClearValue(AdvancedListBox.IsLosingSelectionPropertyKey);
				removeUiItem.ClearValue(AdvancedListBox.IsGettingSelectionPropertyKey);
				removeUiItem.ClearValue(AdvancedListBox.SelectionDirectionPropertyKey);
				removeUiItem = null;
			}
			
			// Se già presente resetto il valore precedente
			if (addUiItem != null)
			{
				addUiItem.ClearValue(AdvancedListBox.IsLosingSelectionPropertyKey);
				addUiItem.ClearValue(AdvancedListBox.IsGettingSelectionPropertyKey);
				addUiItem.ClearValue(AdvancedListBox.SelectionDirectionPropertyKey);
				addUiItem = null;
			}
			
			// Indici della selezione precedente e successiva (-1 se assenti)
			int removeIndex = -1;
			int addIndex = -1;
			
			// Se ci sono selezioni precedenti
			if (e.RemovedItems.Count > 0)
			{
				// Only the first removed and first added item are used. ContainerFromItem gives
				// null when no container exists for the item, and then no flags are set.
				removeIndex = Items.IndexOf(e.RemovedItems[0]);
				removeUiItem = ItemContainerGenerator.ContainerFromItem(e.RemovedItems[0]);
				if (removeUiItem != null)
				{
					removeUiItem.SetValue(AdvancedListBox.IsLosingSelectionPropertyKey, true);
					removeUiItem.SetValue(AdvancedListBox.IsGettingSelectionPropertyKey, false);
				}
			}
			
			// Se ci sono selezioni successive
			if (e.AddedItems.Count > 0)
			{
				addIndex = Items.IndexOf(e.AddedItems[0]);
				addUiItem = ItemContainerGenerator.ContainerFromItem(e.AddedItems[0]);
				if (addUiItem != null)
				{
					addUiItem.SetValue(AdvancedListBox.IsGettingSelectionPropertyKey, true);
					addUiItem.SetValue(AdvancedListBox.IsLosingSelectionPropertyKey, false);
				}
			}
			
			// Ottengo informazioni sulla direzione di spostamento della selezione
			SelectionDirection direction = SelectionDirection.None;
			// For example, a move from index 2 to index 5 gives Down, and 5 to 2 gives Up. A first
			// selection (-1 to 3), a plain deselect (4 to -1) and equal indices all give None.
			if (addIndex > removeIndex && removeIndex >= 0)
				direction = SelectionDirection.Down;
			else if (addIndex < removeIndex && addIndex >= 0)
                direction = SelectionDirection.Up;
			
			// Imposto la direzione di spostamento
			if (removeUiItem != null)
				removeUiItem.SetValue(AdvancedListBox.SelectionDirectionPropertyKey, direction);
			// Both containers get the same direction, so their animations can agree.
			if (addUiItem != null)
				addUiItem.SetValue(AdvancedListBox.SelectionDirectionPropertyKey, direction);
			
			// Proseguo a gestire l'evento
			base.OnSelectionChanged(e);
		}

		#region Eventi a livello del container figlio
		
		internal void NotifyAdvancedListBoxItemMouseUp(AdvancedListBoxItem advancedListBoxItem)
		{
			// This maps the container back to its data item in the Items collection.
			object item = ItemContainerGenerator.ItemFromContainer(advancedListBoxItem);
			// In selezione multipla o estesa, o con Ctrl premuto, la selezione è già gestita alla pressione del tasto
			if (item != null && this.SelectionMode == SelectionMode.Single && (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
			{
				// Setting SelectedItem lets the base Selector raise the change that runs
				// OnSelectionChanged above.
				this.SelectedItem = item;
			}
		}

		#endregion
	}
}
