using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputMultipleProbeAntennaConfiguration
    /// <summary>
    /// A fading model input multiple probe antenna configuration
    /// </summary>
    public class FadingModelInputMultipleProbeAntennaConfiguration
    {

        /// <summary>
        /// MIMOOTAMultipleProbeAntennaPositionType
        /// </summary>
        public MIMOOTAMultipleProbeAntennaPositionType ProbeAntennaPositionType;

        /// <summary>
        /// MIMOOTAMultipleProbeAntennaPolarizationType
        /// </summary>
        public MIMOOTAMultipleProbeAntennaPolarizationType ProbeAntennaPolarizationType;

        /// <summary>
        /// Number of Probe Antenna 
        /// </summary>
        public int NumberofProbeAntenna;

        /// <summary>
        /// FadingModelInputMultipleProbeAntenna
        /// </summary>
        public FadingModelInputMultipleProbeAntenna[] ProbeAntennas;


        /// <summary>
        /// MIMOOTAAntennaRotationMode
        /// </summary>
        public MIMOOTAAntennaRotationMode AntRotationMode;

        /// <summary>
        /// Antenna Pattern interval angle
        /// </summary>
        public int AntennaPatternIntervalAngle;

        /// <summary>
        /// MIMO Antenna Gain Search
        /// </summary>
        public bool MIMOAntennaGainSearch;

        /// <summary>
        /// Rotation number of degree units that can be set the Alien
        /// </summary>
        public int AntennaRotationSearchNum;

        /// <summary>
        /// MIMOOTA Tx Antenna Pattern
        /// </summary>
        public MIMOOTAAntennaPattern MIMOOTATxAntennaPattern;

        /// <summary>
        /// Tx Phase Center Flag
        /// </summary>
        public bool TxPhaseCenterFlag;

        /// <summary>
        /// Tx Antennas
        /// </summary>
        public FadingModelInputAntenna [] TxAntennas;

        /// <summary>
        /// The Tx DUT antenna rotation angle
        /// </summary>
        public double TxAntennaRotationAngle;

        /// <summary>
        /// The Tx Reference antenna rotation angle
        /// </summary>
        public double TxReferenceRotationAngle;
	}
    #endregion
}
