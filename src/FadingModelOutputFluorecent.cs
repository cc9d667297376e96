using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelOutputFluorecent
    /// <summary>
    /// A fading model output Fluorecent 
    /// </summary>
    public class FadingModelOutputFluorecent
    {
        /// <summary>
        /// The Amplitude of interference component at each sampling
        /// </summary>
        public double[] Amplitude;
		
        /// <summary>
        /// Standard deviation
        /// </summary>
        public double IcStandardDeviation;
		
        /// <summary>
        /// Mean
        /// </summary>
        public double IcMean;
		
        /// <summary>
        /// Dropping power flickering function
        /// </summary>
        public double DropInterval;
    }
    #endregion
}
