using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputAntenna
    /// <summary>
    /// A fading model input antenna.
    /// </summary>
    public class FadingModelInputAntenna
    {
        /// <summary>
        /// Polarization
        /// </summary>
        public double Polarization;

        /// <summary>
        /// X Coordination
        /// </summary>
        public double XCoordinate;

        /// <summary>
        /// Y Coordination
        /// </summary>
        public double YCoordinate;

        /// <summary>
        /// InputPattern
        /// </summary>
        public Complex[,] InputPattern;
    }
    #endregion
}
