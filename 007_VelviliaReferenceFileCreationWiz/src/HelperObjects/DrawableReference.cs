/*
 * Pairs a Reference with a CameraConfiguration as one bindable object. Both setters go through
 * NotifyIfModified with the property name as a string, so renaming a property means updating that
 * string too.
 */
using Velvilia.WavefrontToolkit.Utility;
using Velvilia.WaveFrontAPI;

namespace Velvilia.ReferenceFileCreationWizard.HelperObjects
{
    public class DrawableReference : NotificationObject
    {
        private CameraConfiguration _CamConfig;
        public CameraConfiguration CamConfig
        {
            get{return _CamConfig;}
            set{NotifyIfModified(ref _CamConfig, value, "CamConfig");}
        }

        private Reference _Reference;
        public Reference Reference
        {
            get { return _Reference; }
            set { NotifyIfModified(ref _Reference, value, "Reference"); }
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so construction also goes through
        /// NotifyIfModified.
        /// </summary>
        public DrawableReference(Reference reference, CameraConfiguration camConfig)
        {
            Reference = reference;
            CamConfig = camConfig;
        }
    }
}
