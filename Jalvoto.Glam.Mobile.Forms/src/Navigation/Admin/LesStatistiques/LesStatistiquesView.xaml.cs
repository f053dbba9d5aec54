/*
 * Builds the statistics screen's two data grids and two stacked column charts from a list the view
 * model hands over, and saves a chart as an image on request. When the binding context is a
 * LesStatistiquesViewModel, OnBindingContextChanged stores MiseAJourTableau in that model's
 * ActionvueMiseAJourTableau, which is how data reaches the view. MiseAJourTableau keeps the list
 * in StockDataTab and rebuilds the columns and series from its first element. Button_ClickedGraph
 * later checks StockDataTab to decide whether any chart can be saved.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques;
using Jalvoto.Glam.Mobile.Forms.Popup;
using Jalvoto.Glam.Models.DTO;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesStatistiques
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesStatistiquesView
    {
        /// <summary>
        /// Starts as an empty list rather than null, so Button_ClickedGraph can test Count before
        /// any data arrives. MiseAJourTableau replaces it with the caller's own list, not a copy.
        /// </summary>
        List<ElementListeStatistiques> StockDataTab = new List<ElementListeStatistiques>();

        /// <summary>
        /// Seven series colours, read from the application resources when the view is constructed.
        /// MiseAJourTableau cycles through them by index.
        /// </summary>
        private readonly List<Color> colors = new List<Color>
        {
            (Color)Application.Current.Resources["CouleurElement1Stats"],
            (Color)Application.Current.Resources["CouleurElement2Stats"],
            (Color)Application.Current.Resources["CouleurElement3Stats"],
            (Color)Application.Current.Resources["CouleurElement4Stats"],
            (Color)Application.Current.Resources["CouleurElement5Stats"],
            (Color)Application.Current.Resources["CouleurElement6Stats"],
            (Color)Application.Current.Resources["CouleurElement7Stats"],
        };
        public LesStatistiquesView()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Everything is rebuilt from scratch on each call, with headers and series labels taken
        /// from the first element only. An empty list leaves both grids without columns and both
        /// charts without series.
        /// </summary>
        public void MiseAJourTableau(List<ElementListeStatistiques> objects)
        {
            StockDataTab = objects;
            dataGride.Columns.Clear();
            dataGridCA.Columns.Clear();

            GraphTechnicien.Series = new ChartSeriesCollection();
            GraphCA.Series = new ChartSeriesCollection();

            if (objects.Count != 0)
            {
                // Each pass inserts two copies of the entry at i in front of it and then jumps
                // past all three, so every original entry ends up three times in a row. For
                // example, [a, b] becomes [a, a, b], then [a, a, a, b], then [a, a, a, b, b, b].
                // The list is changed in place, so passing the same objects again triples it
                // again.
                for (int i = 0; i < objects[0]._VisiteTechn.Count; i+=3)
                {
                    objects[0]._VisiteTechn.Insert(i, objects[0]._VisiteTechn[i]);
                    objects[0]._VisiteTechn.Insert(i, objects[0]._VisiteTechn[i]);
                }
                
                // The same tripling is applied to the revenue graph values, with Count re-read on
                // every pass as the list grows.
                for (int i = 0; i < objects[0].ChiffreAffaireGraph.Count; i+=3)
                {
                    objects[0].ChiffreAffaireGraph.Insert(i, objects[0].ChiffreAffaireGraph[i]);
                    objects[0].ChiffreAffaireGraph.Insert(i, objects[0].ChiffreAffaireGraph[i]);
                }
                
                dataGride.Columns.Add(new GridTextColumn{ HeaderText = "Mois", MappingName = "Mois" });
                dataGridCA.Columns.Add(new GridTextColumn{ HeaderText = "Mois", MappingName = "Mois" });

                var liAAfficher = 0;
                
                // The Total rows are appended to the caller's lists. The loops below stop one
                // short of Count, so Total gets a grid column but no chart series.
                objects[0].StatsCA.Add(new ElementListeStatistiquesChiffreDaffaire { Type_product = "Total"});
                objects[0].StatsTechnicien.Add(new ElementListeTechnicienStatistiques{TechnitienStats = "Total"});
                
                // Every product except the trailing Total gets a revenue grid column and its own
                // stacked series on GraphCA, labelled with the product type.
                for (int i = 0; i < objects[0].StatsCA.Count - 1; i++)
                {
                    dataGridCA.Columns.Add(new GridTextColumn
                                           {
                                               HeaderText = objects[0].StatsCA[i].Type_product,
                                               MappingName = "ChiffreAffaire_OneByOne"
                                           });
                    
                    StackingColumnSeries Series2 = new StackingColumnSeries()
                                                   {
                                                       ItemsSource = objects,
                                                       YBindingPath = "ChiffreAffaire_OneByOneGraph",
                                                       XBindingPath = "Mois",
                                                       Label = objects[0].StatsCA[i].Type_product,
                                                       Color = colors[liAAfficher++]
                                                   };
                    
                    GraphCA.Series.Add(Series2);
                    
                    // Wraps the colour index so that more than seven series reuse colours. With
                    // nine products, the colours used are indexes 0 to 6, then 0 and 1.
                    if (liAAfficher == colors.Count)
                    {
                        liAAfficher = 0;
                    }

                }
                
                // The last entry here is always the Total added above, so it becomes the final
                // column.
                dataGridCA.Columns.Add(new GridTextColumn
                                       {
                                           HeaderText = objects[0].StatsCA[objects[0].StatsCA.Count - 1].Type_product,
                                           MappingName = "ChiffreAffaire_OneByOne"
                                       });
                
                
                //----------------------------------------------------Start Cat
                liAAfficher = 0;
                // Same pattern for technicians. The colour index is restarted first, so both
                // charts begin on the first colour.
                for (int i = 0; i < objects[0].StatsTechnicien.Count - 1; i++)
                {
                    dataGride.Columns.Add(new GridTextColumn
                                          {
                                              HeaderText = objects[0].StatsTechnicien[i].TechnitienStats,
                                              MappingName = "CatTechn_OneByOne"
                                          });
                    
                    StackingColumnSeries Series2 = new StackingColumnSeries()
                                                   {
                                                       ItemsSource = objects,
                                                       YBindingPath = "VisiteTechn_OneByOne",
                                                       XBindingPath = "Mois",
                                                       Label = objects[0].StatsTechnicien[i].TechnitienStats,
                                                       Color = colors[liAAfficher++]
                                                   };
                    
                    GraphTechnicien.Series.Add(Series2);
                    
                    if (liAAfficher == colors.Count)
                    {
                        liAAfficher = 0;
                    }

                }
                
                dataGride.Columns.Add(new GridTextColumn
                                       {
                                           HeaderText = objects[0].StatsTechnicien[objects[0].StatsTechnicien.Count - 1].TechnitienStats,
                                           MappingName = "CatTechn_OneByOne"
                                       });
                //----------------------------------------------------END Cat
            }
        }

        protected override void OnBindingContextChanged()
        {
            // Only this view model type receives the callback. Any other binding context leaves
            // MiseAJourTableau unconnected and the grids and charts empty.
            if (BindingContext is LesStatistiquesViewModel vm)
            {
                vm.ActionvueMiseAJourTableau = MiseAJourTableau;
            }
            
            base.OnBindingContextChanged();
        }
        
        private async void Calendar_Clicked(object sender, EventArgs e)
        {
            // The handler is async void because it is an event handler. The calendar popup is
            // pushed on top of this page.
            await PopupNavigation.Instance.PushAsync(new CalendarPopupView());
        }
        
        private void Button_ClickedGraph(object sender, EventArgs e)
        {
            // Nothing is saved until MiseAJourTableau has received a non-empty list.
            if (StockDataTab.Count != 0)
            {
                // Which chart is saved depends on grid visibility. The ratings chart is saved only
                // when the visit grid is hidden and the ratings grid is visible; the revenue chart
                // when the visit grid is hidden and the revenue grid is visible. In every other
                // case the visit chart is saved.
                if (!dataGride.IsVisible && dataGrid.IsVisible)
                {
                    // The chart background is set to white before saving and stays white
                    // afterwards.
                    GraphCat.BackgroundColor = Color.White;
                
                    // A fixed date format keeps the culture's slashes and colons out of the file
                    // name.
                    GraphCat.SaveAsImage("MeublesClasses_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")); 
                }
                else if (!dataGride.IsVisible && dataGridCA.IsVisible)
                {
                    GraphCA.BackgroundColor = Color.White;
                    GraphCA.SaveAsImage("ChiffreAffaire_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
                }
                else
                {
                    GraphTechnicien.BackgroundColor = Color.White;
                
                    GraphTechnicien.SaveAsImage("VisiteTechnitien_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));    
                }
            }

        }
    }
}
