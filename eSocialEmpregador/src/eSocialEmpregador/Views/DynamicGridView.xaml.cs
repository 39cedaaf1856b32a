/*
 * Shows a list of description/value pairs as a two-column grid, and rebuilds every label whenever
 * DynamicRows is given a new value. Each item becomes one auto-sized row, with its description on
 * the left and its formatted value on the right. Both labels take their styling from application
 * resources. CorLabel is read only while the rows are built, so it must be set before DynamicRows
 * for the labels to use it.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using eSocialEmpregador.EntidadesSimplificadas.DTO;

namespace eSocialEmpregador.Views
{
    public partial class DynamicGridView : Grid
    {
        public DynamicGridView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler runs only when a different value is assigned; adding to or removing from the
        /// same list instance does not rebuild the grid.
        /// </summary>
        public static readonly BindableProperty DynamicRowsProperty = BindableProperty.Create(propertyName: "DynamicRows", returnType: typeof(List<DynamicGridViewItemDTO>), declaringType: typeof(DynamicGridView), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnDynamicRowsChanged);
        public List<DynamicGridViewItemDTO> DynamicRows
        {
            get { return (List<DynamicGridViewItemDTO>)GetValue(DynamicRowsProperty); }
            set { SetValue(DynamicRowsProperty, value); }
        }

        /// <summary>
        /// Holds the key of a resource, not a color itself; it has no change handler, so labels
        /// already built keep the key they were given.
        /// </summary>
        public static readonly BindableProperty CorLabelProperty = BindableProperty.Create(propertyName: "CorLabel", returnType: typeof(string), declaringType: typeof(DynamicGridView), defaultValue: default(string));
        public string CorLabel
        {
            get { return (string)GetValue(CorLabelProperty); }
            set { SetValue(CorLabelProperty, value); }
        }

        #region Metodos
        /// <summary>
        /// Children and rows from the previous list are removed first. A null or non-list value
        /// leaves the grid with no labels.
        /// </summary>
        private static void OnDynamicRowsChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var grid = (DynamicGridView)bindable;
            if (grid != null)
            {
                if (grid.Children != null)
                    grid.Children.Clear();
                grid.RowDefinitions.Clear();

                var dynamicItems = newvalue as List<DynamicGridViewItemDTO>;
                if (dynamicItems != null)
                {
                    // Starts at -1 and is incremented before use, so a two-item list fills rows 0
                    // and 1 and adds four labels.
                    int rowIndex = -1;
                    foreach (var item in dynamicItems)
                    {
                        //First column
                        var firstColumn = new Label()
                        {
                            Text = item.Descricao,
                            HorizontalTextAlignment = TextAlignment.Start,
                            HorizontalOptions = LayoutOptions.StartAndExpand
                        };
                        // A dynamic resource keeps the color in sync if the resource under the
                        // CorLabel key is later replaced.
                        firstColumn.SetDynamicResource(Label.TextColorProperty, grid.CorLabel);
                        firstColumn.SetDynamicResource(Label.FontSizeProperty, "Fonte15");

                        //Second column
                        var secondColumn = new Label()
                        {
                            Text = item.ValorFormatado,
                            HorizontalTextAlignment = TextAlignment.Start,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Margin = new Thickness(0,0,30,0)
                        };
                        secondColumn.SetDynamicResource(Label.TextColorProperty, grid.CorLabel);
                        secondColumn.SetDynamicResource(Label.FontSizeProperty, "Fonte15");

                        rowIndex++;
                        // Auto height sizes each row to its taller label.
                        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid.Children.Add(firstColumn, 0, rowIndex);
                        grid.Children.Add(secondColumn, 1, rowIndex);
                    }
                }
            }
        }
        #endregion
    }
}
