using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Sylavel.Controls
{
	public class AdvancedListBoxItem : ListBoxItem
	{
		// Proprietà di dipendenza
		public static readonly DependencyProperty IsLosingSelectionProperty;
		public static readonly DependencyProperty IsGettingSelectionProperty;
		public static readonly DependencyProperty SelectionDirectionProperty;

		static AdvancedListBoxItem()
		{
			// AddOwner keeps the same property identity, so values the list box sets through its
			// keys are the ones read here.
			AdvancedListBoxItem.IsLosingSelectionProperty = AdvancedListBox.IsLosingSelectionProperty.AddOwner(typeof(AdvancedListBoxItem));
			AdvancedListBoxItem.IsGettingSelectionProperty = AdvancedListBox.IsGettingSelectionProperty.AddOwner(typeof(AdvancedListBoxItem));
			AdvancedListBoxItem.SelectionDirectionProperty = AdvancedListBox.SelectionDirectionProperty.AddOwner(typeof(AdvancedListBoxItem));
			
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AdvancedListBoxItem), 
				new FrameworkPropertyMetadata(typeof(AdvancedListBoxItem)));
		}

		/// <summary>
		/// Ottiene il Selector che contiene questo item
		/// </summary>
		internal Selector ParentSelector
		{
			// This is null when the item is not a container of a Selector.
			get { return ItemsControl.ItemsControlFromItemContainer(this) as Selector; }
		}
		
		/// <summary>
		/// Ottiene l'AdvancedListBox che contiene questo item
		/// </summary>
		private AdvancedListBox ParentListBox
		{
			get { return ParentSelector as AdvancedListBox; }
		}

		/// <summary>
		/// These are read-only. Only AdvancedListBox sets them, in OnSelectionChanged.
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Bindable(true)]
		public bool IsLosingSelection
		{
			get { return (bool)GetValue(IsLosingSelectionProperty); }
		}
		
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Bindable(true)]
		public bool IsGettingSelection
		{
			get { return (bool)GetValue(IsGettingSelectionProperty); }
		}
		
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Bindable(true)]
		public SelectionDirection SelectionDirection
		{
			get { return (SelectionDirection)GetValue(SelectionDirectionProperty); }
		}
		
        /// <summary>
        /// Il tasto sinistro del mouse viene rilasciato quando sono su questo item
        /// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// Processo l'evento
			e.Handled = true;

			// Ottengo il parent
			AdvancedListBox listBox = ParentListBox;
			// Nothing is forwarded when the parent is not an AdvancedListBox.
			if (listBox != null)
			{
				// Segnalo al parent il rilascio del tasto su questo item
				listBox.NotifyAdvancedListBoxItemMouseUp(this);
			}
			
			// Proseguo a gestire l'evento
			base.OnMouseLeftButtonUp(e);
		}
	}
}
