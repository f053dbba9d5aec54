/*
 * Backs an admin statistics screen with two data grids and two stacked column charts, and lets the
 * user save a chart as an image. When a LesStatistiquesViewModel becomes the binding context, it
 * is given MiseAJourTableau as a callback. That method rebuilds the columns of both grids and the
 * series of both charts from the lists carried by the first element it receives. The list it last
 * received is kept so the save button can tell whether any data has been loaded. A seven-entry
 * palette taken from application resources colours the chart series in turn.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Popup;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Mopups.Services;
using Jalvoto.Glam.Models.DTO;
using System;
using System.Collections.Generic;
using Syncfusion.Maui.Charts;
using Syncfusion.Maui.DataGrid;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesStatistiques
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesStatistiquesView : ContentView
    {
        /// <summary>
        /// Holds the list from the latest MiseAJourTableau call; Button_ClickedGraph only checks
        /// whether it is empty.
        /// </summary>
        List<ElementListeStatistiques> StockDataTab = new List<ElementListeStatistiques>();

        /// <summary>
        /// Read once from application resources when the view is built. Series strokes cycle
        /// through these entries in order.
        /// </summary>
        readonly List<Color> colors = new List<Color>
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
        /// Rebuilds grid columns and chart series from scratch on each call. All structure comes
        /// from objects[0], while every series is bound to the whole list.
        /// </summary>
        public void MiseAJourTableau(List<ElementListeStatistiques> objects)
        {
             this.StockDataTab = objects;
             // Clearing first keeps repeated calls from piling extra columns and series onto those
             // already shown.
             dataGride.Columns.Clear();
             dataGridCA.Columns.Clear();
             GraphTechnicien.Series = new ChartSeriesCollection();
             GraphCA.Series = new ChartSeriesCollection();
             // With an empty list, the grids and charts are left cleared.
             if (objects.Count != 0)
             {
                 // Inserts two copies of each value in front of itself, so every value ends up
                 // three times in a row. For example, [a,b] becomes [a,a,a,b], then [a,a,a,b,b,b].
                 // The step of 3 jumps past the copies to the next original value. This changes
                 // the caller's list in place.
                 for(int i = 0; i < objects[0]._VisiteTechn.Count; i += 3)
                 {
                    objects[0]._VisiteTechn.Insert(i, objects[0]._VisiteTechn[i]);
                    objects[0]._VisiteTechn.Insert(i, objects[0]._VisiteTechn[i]);
                 }
                 for(int i = 0; i < objects[0].ChiffreAffaireGraph.Count; i += 3)
                 {
                    objects[0].ChiffreAffaireGraph.Insert(i, objects[0].ChiffreAffaireGraph[i]);
                    objects[0].ChiffreAffaireGraph.Insert(i, objects[0].ChiffreAffaireGraph[i]);
                 }
                // The month column is added first, so it is the leftmost column in both grids.
                dataGride.Columns.Add(new DataGridTextColumn
                {
                    HeaderText = "Mois",
                    MappingName = "Mois",
                });
                 dataGridCA.Columns.Add(new DataGridTextColumn
                {
                    HeaderText = "Mois",
                    MappingName = "Mois",
                });
                int j = 0;
                // Appending a "Total" entry makes it the last item. The loops below stop at
                // Count-1, so it gets a grid column but no chart series.
                objects[0].StatsCA.Add(new Jalvoto.Glam.Models.DTO.ElementListeStatistiquesChiffreDaffaire { Type_product="Total" });
                objects[0].StatsTechnicien.Add(new ElementListeTechnicienStatistiques { TechnitienStats = "Total" });
                for (int i = 0; i < objects[0].StatsCA.Count-1; i++)
                {
                    dataGridCA.Columns.Add(new DataGridTextColumn
                    {
                        HeaderText = objects[0].StatsCA[i].Type_product,
                        MappingName = "ChiffreAffaire_OneByOne"
                    });
                    // Every series reads the same X and Y paths from the full list and differs
                    // only in label and stroke colour.
                    var stack = new StackingColumnSeries
                    {
                        ItemsSource = objects,
                        YBindingPath = "ChiffreAffaire_OneByOneGraph",
                        XBindingPath = "Mois",
                        Label = objects[0].StatsCA[i].Type_product,
                        Stroke = colors[j++],
                    };
                    GraphCA.Series.Add(stack);
                    // Réinitialisation de l'index
                    if (j == colors.Count)
                    {
                        j = 0;
                    }
                }
                // The Total column is added after the loop so it ends up as the rightmost revenue
                // column.
                dataGridCA.Columns.Add(new DataGridTextColumn
                {
                    HeaderText = objects[0].StatsCA[objects[0].StatsCA.Count - 1].Type_product,
                    MappingName = "ChiffreAffaire_OneByOne"
                });
                // Restarts the palette so the first technician series uses the first colour,
                // whatever the number of revenue series. With seven colours, an eighth series
                // wraps back to colour one.
                j = 0;
                for (int i = 0; i < objects[0].StatsTechnicien.Count-1; i++)
                {
                    dataGride.Columns.Add(new DataGridTextColumn
                    {
                        HeaderText = objects[0].StatsTechnicien[i].TechnitienStats,
                        MappingName = "CatTechn_OneByOne"
                    });
                    var stack = new StackingColumnSeries
                    {
                        ItemsSource = objects,
                        YBindingPath = "VisiteTechn_OneByOne",
                        XBindingPath = "Mois",
                        Label = objects[0].StatsTechnicien[i].TechnitienStats,
                        Stroke = colors[j++],
                    };
                    GraphTechnicien.Series.Add(stack);
                    // Réinitialisation de l'index
                    if (j == colors.Count)
                    {
                        j = 0;
                    }
                }

                // Adds the appended Total entry as the last technician column, again with no chart
                // series.
                dataGride.Columns.Add(new DataGridTextColumn
                {
                    HeaderText = objects[0].StatsTechnicien[objects[0].StatsTechnicien.Count - 1].TechnitienStats,
                    MappingName = "CatTechn_OneByOne"
                });
            }
        }

        protected override void OnBindingContextChanged()
        {
            // Handing the view model this method lets it push new statistics into the view. Views
            // bound to any other context are left unwired.
            if (this.BindingContext is LesStatistiquesViewModel vm)
            {
                vm.ActionvueMiseAJourTableau = MiseAJourTableau;
            }
            base.OnBindingContextChanged();
        }

        private async void Calendar_Clicked(object sender, EventArgs e)
        {
            // Opens the calendar popup without waiting for any choice to be returned here.
            await MopupService.Instance.PushAsync(new CalendarPopupView());
        }

        private void Button_ClickedGraph(object sender, EventArgs e)
        {
            try
            {
                // Nothing is saved until MiseAJourTableau has received a non-empty list.
                if (StockDataTab.Count != 0){
                    // The star-rating chart is saved only when its grid is shown and the visit
                    // grid is not. The revenue chart is saved when its grid is shown; any other
                    // state saves the visit chart.
                    if (!dataGride.IsVisible && dataGrid.IsVisible)
                    {
                        // The background is set to white before capture. The file name gets a
                        // timestamp down to the second.
                        GraphCat.BackgroundColor = Colors.White;
                        GraphCat.SaveAsImage("MeublesClasses_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
                    } else if (!dataGride.IsVisible && dataGridCA.IsVisible)
                    {
                        GraphCA.BackgroundColor = Colors.White;
                        GraphCA.SaveAsImage("ChiffreAffaire_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
                    } else
                    {
                        GraphTechnicien.BackgroundColor = Colors.White;
                        GraphTechnicien.SaveAsImage("VisiteTechnitien_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
