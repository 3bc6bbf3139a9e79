/*
 * Shows vehicles as pins on a map, with a "Me" pin for the device's last known location, and links
 * the map to the job list, search, login and job detail pages. The page is reused through a static
 * instance from getMe. showJobList rebuilds the pins from Job.vehicleList and fits the view to
 * them through setMapCenter. The Me pin lives in a field so it survives each rebuild.
 */
using System;
using Newtonsoft.Json.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Essentials;
using SimpleMap;

using App.Portable.Utils;
using App.Portable.Models;

namespace App.Portable.Views
{
    public partial class JobMapPage : ContentPage
    {
        /// <summary>
        /// Single shared instance, created on the first getMe call and kept for the rest of the
        /// run.
        /// </summary>
        static JobMapPage me = null;
        CustomPin mePin;

        /// <summary>
        /// Returns the shared page, building it once; when setOrder is true it also sets
        /// JobListPage.isListPage to false.
        /// </summary>
        public static JobMapPage getMe(Boolean setOrder)
        {
            if (me == null)
            {
                me = new JobMapPage();
            }
            if (setOrder) JobListPage.isListPage = false;
            return me;
        }

       public JobMapPage()
        {
            InitializeComponent();
            // Runs without being awaited, so the constructor returns before the location lookup
            // ends and the Me pin can show up after the vehicle pins.
            showMyCurrentLocation();
        }

        public void OnPinInfoWindowClicked(object sender, PinClickedEventArgs e)
        {
            // The pin label holds the vehicle's fleetNo; if no first job is found for it, the
            // click does nothing.
            Job job = Job.getFirstJobInVehicle(((Pin)sender).Label);
            if (job == null) return;
           
           Navigation.PushAsync( new JobPage(job));
        }

        public void searchButtonClicked(object sender, EventArgs e)
        {
            SearchPage.gotoSearchPage(this);
        }

        public async void listButtonClicked(object sender, EventArgs e)
        {
            // Putting the list page under this page and then popping makes the list take this
            // page's place on the stack instead of stacking on top.
            Navigation.InsertPageBefore(JobListPage.getMe(true), this);
            await Navigation.PopAsync();
        }

        public void logoutButtonClicked(object sender, EventArgs e)
        {
            JobListPage.gotoLoginPage(this);
        }

        public void showJobList()
        {
            mapRoot.Pins.Clear();           
            // The Me pin is made only once, by showMyCurrentLocation, so it is put back here.
            if (mePin != null) mapRoot.Pins.Add(mePin);

            // The bounds start at values no coordinate can reach; setMapCenter reads an unchanged
            // start value as "no pins placed".
            double minlat = 1000;
            double maxlat = -1000;
            double minlon = 1000;
            double maxlon = -1000;

             for (int i = 0; i < Tools.countArray(Job.vehicleList); i++)
            {

                JObject vehicle = (JObject)Job.vehicleList[i];

                double y = Tools.getDouble(vehicle, "latitude");
                double x = Tools.getDouble(vehicle, "longtitude");

                // A zero in either coordinate skips the vehicle: it gets no pin and does not widen
                // the bounds.
                if (y != 0 && x != 0)
                {
                    var pin = new CustomPin
                    {
                        Position = new Position(y, x),
                        Label = Tools.getString(vehicle, "fleetNo"),
                        Type = PinType.Place,
                        Address = Job.getJobRefListInVehicle(vehicle), 
                        Icon = "vehicle.png"
                    };

                    pin.InfoWindowClicked += OnPinInfoWindowClicked;

                    mapRoot.Pins.Add(pin);

                    minlat = Math.Min(minlat, y);
                    maxlat = Math.Max(maxlat, y);
                    minlon = Math.Min(minlon, x);
                    maxlon = Math.Max(maxlon, x);
                }
            }

            setMapCenter(minlat, maxlat, minlon, maxlon);
           
        }

        public void clearAll() { 
            mapRoot.Pins.Clear();
        }

        private void setMapCenter(double laMin, double laMax, double loMin, double loMax)
        {            
            // With no vehicle placed, the map keeps its current region.
            if (laMin == 1000 || laMax == -1000 || loMin == 1000 || loMax == -1000) return;

            double laCenter = (laMin + laMax) / 2;
            double loCenter = (loMin + loMax) / 2;
            Position center = new Position(laCenter, loCenter);
            // dy is the distance from the center to the southern edge and dx to the western edge;
            // with latitudes 10 to 12 the center is 11 and dy spans one degree of latitude.
            double dy = Tools.calculateGeoDistance(loCenter, laCenter, loCenter, laMin);
            double dx = Tools.calculateGeoDistance(loCenter, laCenter, loMin, laCenter);
            // The larger half-extent, turned from metres into kilometres, becomes the radius, so
            // every pin fits in the region.
            double distance = Math.Max(dy, dx) / 1000.0;
            mapRoot.MoveToRegion(MapSpan.FromCenterAndRadius(center, Distance.FromKilometers(distance)));
        }
     
         private async void showMyCurrentLocation()
        {

          
            try
            {
                // This gives back a cached fix without starting a new reading, and it can be null,
                // in which case no Me pin is made.
                var location = await Geolocation.GetLastKnownLocationAsync();

                if (location != null)
                {
                    Position me = new Position(location.Latitude, location.Longitude);

                    if (mePin == null)
                    {

                        mePin = new CustomPin
                        {
                            Position = me,
                            Label = "Me",
                            Type = PinType.Generic,
                            Icon = "driver.png"
                        };

                        mapRoot.Pins.Add(mePin);

                    }                                      
                    else
                    {
                        // Later calls move the existing pin rather than adding a second one.
                        mePin.Position = me;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so it never leaves this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
