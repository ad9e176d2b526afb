using Velvilia.WaveFrontAPI;
using Velvilia.WavefrontToolkit.Utility;

namespace Velvilia.ClasNXLite.Models
{
    /// <summary>
    /// A mask region as the mask editor shows it: its id and whether its lenslets are included.
    /// </summary>
    public class RegionModel : NotificationObject
    {
        private bool _Association;

        public RegionModel(Region region)
        {
            RegionID = region.RegionID;
            Association = region.Association;
        }

        public uint RegionID { get; private set; }

        public bool Association
        {
            get { return _Association; }
            set { NotifyIfModified(ref _Association, value); }
        }
    }
}
