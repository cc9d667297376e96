using System.IO;
using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputEmulator
    /// <summary>
    /// A fading model input emulator
    /// </summary>
    public class FadingModelInputEmulator
    {
        /// <summary>
        /// Number of Tx
        /// </summary>
        public int NumberofTx;

        /// <summary>
        /// Number of Rx
        /// </summary>
        public int NumberofRx;

        /// <summary>
        /// Channel fading models
        /// </summary>
        public FadingModelInputChannel[,] Channels;

        /// <summary>
        /// Link Direction
        /// </summary>
        public ChannelLinkDirection LinkDirection;

        /// <summary>
        /// Fading Model
        /// </summary>
        public ChannelFadingModel Model;

        /// <summary>
        /// The Rx Power angular spectrum
        /// </summary>
        public PowerAngularSpectrum PASRx;

        /// <summary>
        /// The Tx Power angular spectrum
        /// </summary>
        public PowerAngularSpectrum PASTx;

        /// <summary>
        /// Antenna configuration
        /// </summary>
        public FadingInputModelInputAntennaConfiguration AntennaConfiguration;

        /// <summary>
        /// Mobile WiMAX scenario
        /// </summary>
        public MobileWiMaxScenario MobileWiMaxScenario;

        /// <summary>
        /// WiMAX correlation type
        /// </summary>
        public MobileWiMaxCorrelationType MobileWiMaxCorrelationType;

        /// <summary>
        /// TGn scenario
        /// </summary>
        public TgnScenario TgnScenario;

        /// <summary>
        /// Correlation source
        /// </summary>
        public CorrelationSource CorrelationSource;

        /// <summary>
        /// Path configuration source
        /// </summary>
        public PathConfigurationSource PathConfigurationSource;


        /// <summary>
        /// LTE scenario
        /// </summary>
        public LteScenario LteScenario;

        /// <summary>
        /// LTE correlation type
        /// </summary>
        public LteCorrelationType LteCorrelationType;

        /// <summary>
        /// LTE Doppler type
        /// </summary>
        public LteDopplerType LteDopplerType;

        /// <summary>
        /// DVB scenario
        /// </summary>
        public DvbScenario DvbScenario;

        /// <summary>
        /// Echo delay
        /// </summary>
        public double EchoDelay;

        /// <summary>
        /// Echo loss
        /// </summary>
        public double EchoLoss;

        /// <summary>
        /// LOS component AoA
        /// </summary>
        public double LOSComponentAoA;

        /// <summary>
        /// LOS component AoD
        /// </summary>
        public double LOSComponentAoD;

        /// <summary>
        /// Seed
        /// </summary>
        public int Seed;

        /// <summary>
        /// Channel Frequency
        /// </summary>
        public double[,] ChannelFrequencies;
    }
    #endregion
}
