using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputAntennaConfiguration
    /// <summary>
    /// A fading model input antenna configuration
    /// </summary>
    public class FadingInputModelInputAntennaConfiguration
    {
        #region WiMAX
        /// <summary>
        /// Tx antenna configuration
        /// </summary>
        public MobileWiMaxAntennaConfiguration MobileWiMaxTxAntennaConfiguration;
        /// <summary>
        /// Rx antenna configuration
        /// </summary>
        public MobileWiMaxAntennaConfiguration MobileWiMaxRxAntennaConfiguration;
        /// <summary>
        /// Tx antenna pattern
        /// </summary>
        public MobileWiMaxAntennaPattern MobileWiMaxTxAntennaPattern;
        /// <summary>
        /// Rx antenna pattern
        /// </summary>
        public MobileWiMaxAntennaPattern MobileWiMaxRxAntennaPattern;
        #endregion

        #region TGn
        /// <summary>
        /// Tx antenna configuration
        /// </summary>
        public TgnAntennaConfiguration TgnTxAntennaConfiguration;
        /// <summary>
        /// Rx antenna configuration
        /// </summary>
        public TgnAntennaConfiguration TgnRxAntennaConfiguration;
        /// <summary>
        /// Tx antenna pattern
        /// </summary>
        public TgnAntennaPattern TgnTxAntennaPattern;
        /// <summary>
        /// Rx antenna pattern
        /// </summary>
        public TgnAntennaPattern TgnRxAntennaPattern;
        /// <summary>
        /// Tx Rx distance
        /// </summary>
        public double TgnTxRxDistance;
        #endregion

        #region LTE
        /// <summary>
        /// Tx antenna configuration
        /// </summary>
        public LteAntennaConfiguration LteTxAntennaConfiguration;
        /// <summary>
        /// Rx antenna configuration
        /// </summary>
        public LteAntennaConfiguration LteRxAntennaConfiguration;
        /// <summary>
        /// Tx antenna pattern
        /// </summary>
        public LteAntennaPattern LteTxAntennaPattern;
        /// <summary>
        /// Rx antenna pattern
        /// </summary>
        public LteAntennaPattern LteRxAntennaPattern;
        #endregion

        #region DVB
        /// <summary>
        /// Tx antenna configuration
        /// </summary>
        public DvbAntennaConfiguration DvbTxAntennaConfiguration;
        /// <summary>
        /// Rx antenna configuration
        /// </summary>
        public DvbAntennaConfiguration DvbRxAntennaConfiguration;
        /// <summary>
        /// Tx antenna pattern
        /// </summary>
        public DvbAntennaPattern DvbTxAntennaPattern;
        /// <summary>
        /// Rx antenna pattern
        /// </summary>
        public DvbAntennaPattern DvbRxAntennaPattern;
        #endregion
        #region None
        /// <summary>
        /// Tx antenna configuration
        /// </summary>
        public NoneAntennaConfiguration NoneTxAntennaConfiguration;
        /// <summary>
        /// Rx antenna configuration
        /// </summary>
        public NoneAntennaConfiguration NoneRxAntennaConfiguration;
        /// <summary>
        /// Tx antenna pattern
        /// </summary>
        public NoneAntennaPattern NoneTxAntennaPattern;
        /// <summary>
        /// Rx antenna pattern
        /// </summary>
        public NoneAntennaPattern NoneRxAntennaPattern;
        #endregion

        #region MIMOOTA
        /// <summary>
        /// Antenna Pattern interval angle
        /// </summary>
        public int AntennaPatternIntervalAngle;
        /// <summary>
        /// MIMO Antenna Gain Search
        /// </summary>
        public bool MIMOAntennaGainSearch;
        /// <summary>
        /// MIMOOTAAntennaRotationMode
        /// </summary>
        public MIMOOTAAntennaRotationMode AntRotationMode;
        /// <summary>
        /// Rotation number of degree units that can be set the Alien
        /// </summary>
        public int AntennaRotationSearchNum;
        /// <summary>
        /// Rx Antennas
        /// </summary>
        public FadingModelInputAntenna[] RxAntennas;
        /// <summary>
        /// The Rx DUT antenna rotation angle
        /// </summary>
        public double RxAntennaRotationAngle;
        /// <summary>
        /// The Rx Reference antenna rotation angle
        /// </summary>
        public double RxReferenceRotationAngle;
        /// <summary>
        /// Rx Phase Center Flag
        /// </summary>
        public bool RxPhaseCenterFlag;
        /// <summary>
        /// Tx Antennas
        /// </summary>
        public FadingModelInputAntenna[] TxAntennas;
        /// <summary>
        /// The Tx DUT antenna rotation angle
        /// </summary>
        public double TxAntennaRotationAngle;
        /// <summary>
        /// The Tx Reference antenna rotation angle
        /// </summary>
        public double TxReferenceRotationAngle;
        /// <summary>
        /// Tx Phase Center Flag
        /// </summary>
        public bool TxPhaseCenterFlag;
        #endregion
    }
    #endregion
}
