using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelOutputEmulator
    /// <summary>
    /// A Fading model output emulator
    /// </summary>
    public class FadingModelOutputEmulator
    {
        /// <summary>
        /// Channel fading models
        /// </summary>
        public FadingModelOutputChannel[,] Channels;

        /// <summary>
        /// Initial MIMO (Multiple-In-Multiple-Out) System Antenna gain
        /// </summary>
        public double MIMOAntennaGain;

        /// <summary>
        /// The max MIMO System Antenna gain 
        /// </summary>
        public double MaxMIMOAntennaGain;

        /// <summary>
        /// The min MIMO System Antenna gain
        /// </summary>
        public double MinMIMOAntennaGain;

        /// <summary>
        /// Reference MIMO.OTAAntenna Gain
        /// </summary>
        public double ReferenceMIMOAntennaGain;

        /// <summary>
        /// The weight factors in probe antenna. 
        /// </summary>
        public double[,] WeightFactor;

        /// <summary>
        /// The optimize results of Final Antenna gain,Search location of Probe antenna and Weighted Average for selected Probe antenna
        /// </summary>
        public double[,] OptResults;

        /// <summary>
        /// To store the seed value for analysis export
        /// </summary>
        public int Seed;
    }
    #endregion
}
