/*
 * Lays out items in side-by-side columns, each a plain ItemsControl inside the template's grdRoot
 * UniformGrid, and puts each new item into the column that is currently shortest. InitPanel builds
 * the columns only once the template part is set in OnApplyTemplate and the control is loaded, so
 * it runs on Loaded and again whenever Columns changes or the items are reset. After that, added
 * and removed items are mirrored into the columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ProjectBalance31.CustomCtrl
{
	[TemplatePart(Name = "grdRoot", Type = typeof(UniformGrid))]
	public class WaterfallControl : ItemsControl
	{
		private UniformGrid grdRoot;

		/// <summary>
		/// The column controls in left-to-right order, cleared and refilled in step with grdRoot's
		/// children by InitPanel.
		/// </summary>
		private List<ItemsControl> itemsContorls;

		/// <summary>
		/// Defaults to 3; the change callback rejects values below 1 and rebuilds the columns.
		/// </summary>
		public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeof(WaterfallControl), new PropertyMetadata(3, OnColumnsChanged));

		public int Columns
		{
			get
			{
				return (int)GetValue(ColumnsProperty);
			}
			set
			{
				SetValue(ColumnsProperty, value);
			}
		}

		private static void OnColumnsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			int columns = (int)e.NewValue;
			// For example, setting Columns to 0 throws here before any rebuild.
			if (columns < 1)
			{
				throw new ArgumentOutOfRangeException("Columns");
			}
			(sender as WaterfallControl).Columns = columns;
			(sender as WaterfallControl).InitPanel();
		}

		public WaterfallControl()
		{
			Loaded += WaterfallControl_Loaded;
			itemsContorls = new List<ItemsControl>();
		}

		private void WaterfallControl_Loaded(object sender, RoutedEventArgs e)
		{
			InitPanel();
		}

		private void InitPanel()
		{
			if (!IsLoaded)
			{
				return;
			}
			if (grdRoot == null)
			{
				return;
			}
			grdRoot.Children.Clear();
			itemsContorls.Clear();
			for (int i = 0; i < Columns; i++)
			{
				ItemsControl itemsControl = new ItemsControl();
				// Columns copy the host's ItemTemplate at build time, so a template set later
				// reaches them only at the next rebuild.
				itemsControl.ItemTemplate = ItemTemplate;
				itemsControl.VerticalAlignment = VerticalAlignment.Top;
				grdRoot.Children.Add(itemsControl);
				itemsContorls.Add(itemsControl);
			}
			if (ItemsSource != null)
			{
				// Items are re-added one by one in source order, each to the shortest column at
				// that moment.
				foreach (object value in ItemsSource)
				{
					AddChild(value);
				}
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			grdRoot = (UniformGrid)GetTemplateChild("grdRoot");
		}

		protected override void AddChild(object value)
		{
			// Each item goes to the currently shortest column, which keeps columns balanced. With
			// no columns built yet the item is left to InitPanel, which fills them once loaded.
			ItemsControl itemsControl = itemsContorls.OrderBy(t => t.ActualHeight).FirstOrDefault();
			if (itemsControl == null)
			{
				return;
			}
			itemsControl.Items.Add(value);
			// Forces the new item to be measured now so that ActualHeight is current when the next
			// item picks its column; without it, several items added in a row would all see the
			// same heights and pile into one column.
			itemsControl.UpdateLayout();
		}

		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Add and Remove are mirrored into the columns, and Reset (a new items source or a
			// cleared list) rebuilds them; Replace and Move leave the columns as they are.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
			{
				InitPanel();
				return;
			}
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add || e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				System.Collections.IList changedItems = e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ? e.NewItems : e.OldItems;
				if (changedItems == null)
				{
					return;
				}
				foreach (object value in changedItems)
				{
					if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
					{
						AddChild(value);
						continue;
					}
					// Which column holds an item is not recorded, so removal is tried in every
					// column.
					foreach (ItemsControl itemsContorl in itemsContorls)
					{
						itemsContorl.Items.Remove(value);
					}
				}
			}
		}
	}
}
