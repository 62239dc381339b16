/*
 * Holds the conditions recorded with a shot: the shot date and weather as text, and wind speed,
 * air temperature, humidity and distance as floats. Every setter stores the value and raises
 * OnPropertyChanged. No unit conversion or range check is applied, so values appear exactly as
 * assigned.
 */
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    public class TargetEnvironmentModel : BaseViewModel
    {
        private string shotDate;

        public string ShotDate
        {
            get { return shotDate; }
            set
            {
                shotDate = value;
                OnPropertyChanged("ShotDate");
            }
        }
        
        private string weather;

        public string Weather
        {
            get { return weather; }
            set
            {
                weather = value;
                OnPropertyChanged("Weather");
            }
        }
        /// <summary>
        /// Numeric fields start at 0 until set, which a bound view cannot tell apart from a real
        /// zero reading.
        /// </summary>
        private float windSpeed;

        public float WindSpeed
        {
            get { return windSpeed; }
            set
            {
                windSpeed = value;
                OnPropertyChanged("WindSpeed");
            }
        }
        private float temperature;

        public float Temperature
        {
            get { return temperature; }
            set
            {
                temperature = value;
                OnPropertyChanged("Temperature");
            }
        }
        private float humidity;

        public float Humidity
        {
            get { return humidity; }
            set
            {
                humidity = value;
                OnPropertyChanged("Humidity");
            }
        }

        private float distance;

        public float Distance
        {
            get { return distance; }
            set
            {
                distance = value;
                OnPropertyChanged("Distance");
            }
        }
    }
}
