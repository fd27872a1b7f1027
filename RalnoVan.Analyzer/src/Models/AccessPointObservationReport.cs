using System.Collections.Generic;
using Microsoft.Practices.Prism.ViewModel;
using PacketModel;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.Shared.CoreWiFi;
using System.Windows.Input;
using Microsoft.Win32;
using RalnoVan.WiFi;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// Setters in this class assign their fields directly; whatever notification NotificationObject
    /// offers is used only where a setter calls it.
    /// </summary>
    public class AccessPointObservationReport : NotificationObject, IReportDelegate
    {
        private readonly IEventAggregator itsEventAggregator;
        /// <summary>
        /// The command that fires when the (un)expand button for the TL'DR pane.
        /// </summary>
        private ICommand itsTlDrExpandedCommand;
        /// <summary>
        /// Backing field for ItsTlDrExpandedFlag; it stays false until something sets it.
        /// </summary>
        private bool itsTlDrExpandFlag;
        private List<Observation> itsObservations;
        private WiFiAccessPoint itsWiFiAccessPoint;

        public AccessPointObservationReport(WiFiAccessPoint accessPoint, List<Observation> observations, IEventAggregator eventAggregator)
        {
            itsEventAggregator = eventAggregator;
            ItsWiFiAccessPoint = accessPoint;
            ItsObservations = observations;
            ItsAccessPointName = string.Format("{0} ({1})", accessPoint.ItsSsid, accessPoint.ItsBssid);
            ItsReportName = string.Format("{0} {1}.pdf", accessPoint.ItsSsid, accessPoint.ItsBssid.ToString().Replace(':', '-'));
            ItsTlDrExpandedCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(() =>
            {
                ItsTlDrExpandedFlag = !ItsTlDrExpandedFlag;
                RaisePropertyChanged("ItsTlDrExpandedFlag");
            });
        }

        /// <summary>
        /// The ssid, bssid, and vendor, pretty printed.
        /// </summary>
        public string ItsAccessPointName
        {
            // Only this class can assign the pretty-printed name, so outside code reads it but
            // never replaces it.
            get;
            private set;
        }

        /// <summary>
        /// The command that fires when the (un)expand button for the TL'DR pane.
        /// </summary>
        public ICommand ItsTlDrExpandedCommand
        {
            get { return itsTlDrExpandedCommand; }
            set { itsTlDrExpandedCommand = value; }
        }

        /// <summary>
        /// Whether the TL'DR pane is expanded.
        /// </summary>
        public bool ItsTlDrExpandedFlag
        {
            get { return itsTlDrExpandFlag; }
            set { itsTlDrExpandFlag = value; }
        }

        /// <summary>
        /// The collection of observations (and thus solutions) to resolve issues with the AP.
        /// </summary>
        public List<Observation> ItsObservations
        {
            get { return itsObservations; }
            set
            {
                // This compares references, so assigning the same list instance does nothing,
                // while a different list with equal contents still replaces the field.
                if (value == itsObservations)
                {
                    return;
                }
                itsObservations = value;
            }
        }

        /// <summary>
        /// This holds the name of the report as it would be written. Includes file extension.
        /// </summary>
        public string ItsReportName { get; private set; }

        /// <summary>
        /// The AP that this observation report pertains to.
        /// </summary>
        public WiFiAccessPoint ItsWiFiAccessPoint
        {
            get { return itsWiFiAccessPoint; }
            set
            {
                // Assigning the same access point instance does nothing; any other instance
                // replaces the field.
                if (value == itsWiFiAccessPoint)
                {
                    return;
                }
                itsWiFiAccessPoint = value;
            }
        }
    }
}
