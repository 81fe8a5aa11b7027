/*
 * Fetches the normatives of the child stored in SettingsService.CurrentChildId. Each item gets a
 * line chart built from its ChartDataSets and stored on the item itself, so a list view can bind
 * one chart per row. Charts are built only when the list is non-empty, and State reports loading,
 * offline, empty and error outcomes.
 */
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using LanlaLor.DAL;
using LanlaLor.DAL.DataObjects;
using LanlaLor.Services;
using LanlaLor.UI.Styles;
using Microcharts;
using SkiaSharp;

namespace LanlaLor.ViewModels
{
    public class NormativesViewModel : BaseViewModel
    {
        public List<NormativesObject> Normatives
        {
            get => Get<List<NormativesObject>>();
            set => Set(value);
        }

        public override async Task LoadDataAsync()
        {
            State = Consts.Loading;

            if (!InternetConnectionStatus)
            {
                State = Consts.InternetConnectionError;
                return;
            }

            var request = await DataService.AccountDataService.GetNormatives(SettingsService.CurrentChildId, CancellationToken);

            if (request.Status == RequestStatus.Ok && request.Data != null)
            {
                if (request.Data.Any())
                {
                    Normatives = request.Data.ToList();
                    
                    if (Normatives != null)
                        foreach (var item in Normatives)
                        {
                            // A fresh entry list per item keeps each chart's points separate.
                            var items = new List<ChartEntry>();
                            
                            // Each data point becomes one entry with Point as its value. The label
                            // is the date as yyyy-MM-dd. The value label uses the invariant
                            // culture, so 12.5 shows as "12.5" and not "12,5" on any device
                            // locale.
                            item.ChartDataSets.ForEach(model =>
                            {
                                items.Add(
                                    new ChartEntry(model.Point)
                                    {
                                        Label = model.Date.ToString("yyyy-MM-dd"),
                                        Color = SKColor.Parse(MainStyle.BlackColorHex),
                                        ValueLabel = model.Point.ToString(CultureInfo.InvariantCulture)
                                    });
                            });
                            
                            // Labels and value labels are horizontal, and points are joined by
                            // straight segments. All colours come from MainStyle.BlackColorHex.
                            var chart = new LineChart
                            {
                                Entries = items,
                                PointSize = 20,
                                LabelTextSize = 20,
                                LabelOrientation = Orientation.Horizontal,
                                ValueLabelOrientation = Orientation.Horizontal,
                                LineSize = 8,
                                LabelColor = SKColor.Parse(MainStyle.BlackColorHex),
                                LineMode = LineMode.Straight,
                            };
                            
                            // Attaching the chart to the item is what lets each row display its
                            // own graph.
                            item.NormativesChart = chart;
                        }
                    
                    State = Consts.Normal;
                    return;
                }

                // An Ok response with no items ends in NoData, and no charts are built.
                State = Consts.NoData;
                return;
            }

            State = Consts.Error;
        }
    }
}
