using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputMIMOOTAEmulator
    /// <summary>
    /// A fading model input emulator
    /// </summary>
    public class FadingModelInputMIMOOTAEmulator
    {
        /// <summary>
        /// Channel fading models
        /// </summary>
        public ChannelFadingModel Model;


        /// <summary>
        /// Number of Tx
        /// </summary>
        public int NumberofTx;

        /// <summary>
        /// Number of Rx
        /// </summary>
        public int NumberofRx;

        /// <summary>
        /// DUT (Device Under Test) antenna spacing
        /// </summary>
        public double DUTAntennaSpacing;

        /// <summary>
        /// MIMO OTA Channel
        /// </summary>
        public FadingModelInputMIMOOTAChannel MIMOOTAChannel;

        /// <summary>
        /// The Rx Power angular spectrum
        /// </summary>
        public PowerAngularSpectrum PASRx;

        /// <summary>
        /// The Tx Power angular spectrum
        /// </summary>
        public PowerAngularSpectrum PASTx;

        /// <summary>
        /// CorrelationSource
        /// </summary>
        public CorrelationSource TxCorrelationSource;

        /// <summary>
        /// PathConfigurationSource
        /// </summary>
        public PathConfigurationSource PathConfigurationSource;

        /// <summary>
        /// MIMO-OTA scenario
        /// </summary>
        public MIMOOTAScenario MIMOOTAScenario;

        /// <summary>
        /// MultipleProbeAntennaConfiguration
        /// </summary>
        public FadingModelInputMultipleProbeAntennaConfiguration MultipleProbeAntennaConfiguration;

        /// <summary>
        /// Seed
        /// </summary>
        public int Seed;


        /// <summary>
        /// Channel Frequency
        /// </summary>
        public double ChannelFrequency;

    }
    #endregion
}
