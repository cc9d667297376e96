using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputMultipleProbeAntenna

    /// <summary>
    /// A fading model input multiple probe antenna.
    /// </summary>
    public class FadingModelInputMultipleProbeAntenna
    {
        /// <summary>
        /// Probe Antenna Position
        /// </summary>
        public double ProbeAntennaPosition;

        /// <summary>
        /// MIMOOTAMultipleProbeAntennaPolarizationDirection
        /// </summary>
        public MIMOOTAMultipleProbeAntennaPolarizationDirection ProbeAntennaPolarizationDirection;

        /// <summary>
        /// power of probe antenna
        /// </summary>
        public double ProbeAntennaPower;

        /// <summary>
        /// Probe antenna weight factors
        /// </summary>
        public double[] ProbeAntennaWeightFactors;
	}
    #endregion
}
