using System.IO;
using System.Xml.Serialization;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    #region FadingModelInputPath
    /// <summary>
    /// A fading model input path
    /// </summary>
    public class FadingModelInputPath
    {
        /// <summary>
        /// Enable for this path
        /// </summary>
        public bool PathEnable;
        /// <summary>
        /// Fading type
        /// </summary>
        public FadingType FadingType;
        /// <summary>
        /// Rayliegh generation method
        /// </summary>
        public RayleighGenerationMethod RayleighGenerationMethod;
        /// <summary>
        /// Delay, in sec
        /// </summary>
        public double Delay;
        /// <summary>
        /// Loss, in dB
        /// </summary>
        public double Loss;

        #region MobileWiMAX
        /// <summary>
        /// Vehicle speed, in km/h
        /// </summary>
        public double VehicleSpeed;
        #endregion

        /// <summary>
        /// Doppler frequency, in Hz
        /// </summary>
        public double DopplerFrequency;

        #region ITU R M1225B
        /// <summary>
        /// Passing By Green car speed, in km/h
        /// </summary>
        public double PassingByCarsSpeed;

        /// <summary>
        /// Power line frequency, in Hz
        /// </summary>
        public double PowerLineFrequency;
        #endregion

        /// <summary>
        /// Rician factor, in dB
        /// </summary>
        public double RicianFactor;

        /// <summary>
        /// Average angle of arrival, in degrees
        /// </summary>
        public double AverageAoA;
        /// <summary>
        /// AoA of cluster (Path ), in degrees
        /// </summary>
        public double PathASofAoA;

        /// <summary>
        /// Average angle of depature, in degrees
        /// </summary>
        public double AverageAoD;
        /// <summary>
        /// AoD of cluster (Path ), in degrees
        /// </summary>
        public double PathASofAoD;

        /// <summary>
        /// LOS angle of arrival, in degrees
        /// </summary>
        public double LOSAoA;

        /// <summary>
        /// Phase shift, 0 to 360 degree
        /// </summary>
        public double PhaseShift;

        /// <summary>
        /// Use log normal
        /// </summary>
        public bool UseLogNormal;
        /// <summary>
        /// Standard deviation for Log Normal distribution
        /// </summary>
        public double StandardDeviation;
        /// <summary>
        /// Decorrelation length, in meters
        /// </summary>
        public double DecorrelationLength;

        /// <summary>
        /// The number of subpaths
        /// </summary>
        public int NumberofSubpath;
 
        /// <summary>
        /// The subpaths
        /// </summary>
        public FadingModelInputSubpath[] Subpaths;

        /// <summary>
        /// The Cross Polarization Ratio
        /// </summary>
        public double XPR;

        /// <summary>
        /// The correlation coefficients
        /// </summary>
        public Complex[,] CorrelationCoefficients;

        /// <summary>
        /// NLOS Power Imbalance, in dB
        /// </summary>
        public double[] NLOSPowerImbalance;

        /// <summary>
        /// LOS Power Imbalance, in dB
        /// </summary>
        public double[] LOSPowerImbalance;

        //#Chan-A ,#Chan-B
        /// <summary>
        /// Chan-A ,#Chan-B Control
        /// </summary>
        public bool UseFluorecent;
        /// <summary>
        /// #Chan-A ,#Chan-B Control Parameters
        /// </summary>
        public FadingModelOutputFluorecent FluorecentInfluenceParameters;
        /// <summary>
        /// Search standard deviation  
        /// </summary>
        public double GaussianDeviation = 0.1;
    }
    #endregion
}
