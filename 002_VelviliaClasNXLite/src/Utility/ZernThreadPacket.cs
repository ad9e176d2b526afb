/*
 * Groups the inputs for one Zernike computation: coefficients, flagged image locations, order,
 * radius and center, plus a Sums list that starts empty.
 */
using Velvilia.WaveFrontAPI;
using System;
using System.Collections.Generic;

namespace Velvilia.ClasNXLite.Utility
{
    public class ZernThreadPacket
    {
        public ZernThreadPacket(List<double> coeffs, List<Tuple<bool, ImageSpace>> locs, uint zernOrder, double zernRadius, double zernXCenter, double zernYCenter)
        {
            Sums = new List<double>();
            // Both lists are kept by reference, not copied, so later changes by the caller show
            // through this packet.
            Coefficients = coeffs;
            Locations = locs;
            ZernikeOrder = zernOrder;
            ZernikeRadius = zernRadius;
            ZernikeXCenter = zernXCenter;
            ZernikeYCenter = zernYCenter;
        }
        public List<double> Sums { get; private set; }
        public List<double> Coefficients { get; private set; }
        public List<Tuple<bool, ImageSpace>> Locations { get; private set; }
        public uint ZernikeOrder { get; private set; }
        public double ZernikeRadius { get; private set; }
        public double ZernikeXCenter { get; private set; }
        public double ZernikeYCenter { get; private set; }
    }
}
