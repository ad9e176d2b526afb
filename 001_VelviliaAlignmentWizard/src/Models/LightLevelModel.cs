/*
 * Bindable light-level state: minimum, maximum and average intensity readings, and an integration
 * time that is passed on to the camera. The integration time setter is the only member with side
 * effects. It calls the API before updating its field, so the API must be assigned first.
 */
using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;
namespace Velvilia.AlignmentWizard.Models
{
    public class LightLevelModel : NotificationObject
    {

        private WaveFrontAPI.WaveFrontAPI _API;
        public WaveFrontAPI.WaveFrontAPI API
        {
            get { return _API; }
            set { NotifyIfModified(ref _API, value, "API"); }
        }

        private int _MinIntensity;
        public int MinIntensity
        {
            get { return _MinIntensity; }
            set { NotifyIfModified(ref _MinIntensity, value, "MinIntensity"); }
        }

        private int _MaxIntensity;
        public int MaxIntensity
        {
            get { return _MaxIntensity; }
            set { NotifyIfModified(ref _MaxIntensity, value, "MaxIntensity"); }
        }

        private int _AverageIntensity;
        public int AverageIntensity
        {
            get { return _AverageIntensity; }
            set { NotifyIfModified(ref _AverageIntensity, value, "AverageIntensity"); }
        }

        private double _IntegrationTime;
        public double IntegrationTime
        {
            get { return _IntegrationTime; }
            set 
            {
                // The camera is called only when the value differs. If API is still null, this
                // throws. If SetCamExposure throws, the field keeps its old value and no
                // notification is raised.
                if (value != _IntegrationTime)
                    API.SetCamExposure(value);
                NotifyIfModified(ref _IntegrationTime, value, "IntegrationTime"); 
            }
        }
    }
}
