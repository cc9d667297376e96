/*
 * Computes antenna gains and, per propagation path, a MIMO antenna correlation matrix for the
 * fading channel models. The sector gain helpers map an angle to a gain through a fixed
 * main-lobe/side-lobe pattern. NLOSCorrelationCalculation uses those helpers, or each antenna's
 * own pattern table, to sample every Tx and Rx antenna's two polarization components over a
 * 360-degree angle grid. It then weights them by each path's power angular spectrum from PASCal,
 * by the pair's position phase and by the XPR power split, and returns one conjugate-symmetric
 * matrix per path together with its diagonal magnitudes. It changes the InputEmulator while it
 * runs: path angles are shifted by the antenna rotations and shifted back, and the pattern
 * interval is clamped to 1..5 and stays clamped.
 */
using System;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
/// <summary>
/// Channel Object provides the calculation method with different sub-set of input condition.
/// All indepedent child models must have a format test script for data validity. 
/// Child model must override output data for GUI display.
/// </summary>
public partial class ClassChannelModel
{
    #region Antenna Gain Calculation
    /// <summary>
    /// Returns a power gain, not the square-rooted amplitude that ThreeSectorAntennaGain and
    /// SixSectorAntennaGain return. Omni gives 1 whatever the angle. A sector pattern gives
    /// 10^(-Ag_max/10·(x/phi_3dB)²) inside the main lobe, where x is phi_deg, or AverageAngle_deg
    /// when the angular spread is at most 5 degrees. Outside the main lobe it gives the flat
    /// side-lobe floor 10^(-A/10). Any other pattern value logs a message and returns 0.
    /// </summary>
    public double AntennaGainCalculation(NoneAntennaPattern AntennaPattern, double phi_deg, double AS_sigma_deg,
                                        double AverageAngle_deg)
    {
        double Gaeb = 0;
        double phi_3dB_deg = 0;
        double A_dB_dB = 0;
        double Ag_max_dB = 0;

        // Only the two sector cases set the pattern constants; the omni case sets the result
        // directly, and the constants stay 0 for it.
        switch (AntennaPattern)
        {
            case NoneAntennaPattern.OmniDirectional:
                Gaeb = 1;
                break;
            case NoneAntennaPattern.ThreeSectorAntenna:
                Ag_max_dB = 12;
                A_dB_dB = 20;
                phi_3dB_deg = 70;
                break;
            case NoneAntennaPattern.SixSectorAntenna:
                Ag_max_dB = 12;
                A_dB_dB = 23;
                phi_3dB_deg = 35;
                break;
            // An unknown pattern falls through with Gaeb still 0, and the sector block below is
            // skipped, so the method returns 0 rather than throwing.
            default:
                System.Console.WriteLine("Wrong Tx Antenna Pattern Type!");
                break;

        }

        // Omni has already fixed Gaeb to 1, so only sector patterns reach the lobe arithmetic;
        // this also keeps the division by phi_3dB_deg away from the zero it holds for other
        // patterns.
        if (AntennaPattern == NoneAntennaPattern.ThreeSectorAntenna || AntennaPattern == NoneAntennaPattern.SixSectorAntenna)
        {
            double phi_lim;
            // phi_lim is the angle where the main-lobe loss equals the side-lobe floor, since
            // Ag_max·(phi_lim/phi_3dB)² = A. Three-sector: 70·sqrt(20/12) ≈ 90.4 degrees;
            // six-sector: 35·sqrt(23/12) ≈ 48.5 degrees. At phi_lim both branches give the same
            // gain, so the pattern has no step there.
            phi_lim = phi_3dB_deg * Math.Sqrt(A_dB_dB / Ag_max_dB); // Window length

            if (phi_deg >= -phi_lim && phi_deg <= phi_lim) // Main Lobe
            {
                // The main-lobe test above still uses phi_deg. When the spread is narrow, the gain
                // is taken at the cluster's average angle instead, so the whole path gets one
                // gain. Example for three-sector with AverageAngle_deg = 35: 10^(-1.2·0.25) ≈
                // 0.50.
                if (AS_sigma_deg <= 5) // <== To Us wide beam to Rx antennas
                {
                    Gaeb = Math.Pow(10.0,-(Ag_max_dB / 10.0) * Math.Pow((AverageAngle_deg / phi_3dB_deg),2));
                }
                else
                    Gaeb = Math.Pow(10.0, -(Ag_max_dB / 10.0) * Math.Pow((phi_deg / phi_3dB_deg), 2));
            }
            else // Side Lobes
            {
                // Side-lobe floor: 10^(-2) = 0.01 for three-sector and 10^(-2.3) ≈ 0.005 for
                // six-sector.
                Gaeb = Math.Pow(10.0, -(A_dB_dB / 10.0));
            }
        }

        return Gaeb;
    }

    /// <summary>
    /// Same computation as the NoneAntennaPattern overload, selected by the TgnAntennaPattern enum
    /// type. The constants and formulas are identical, so any change to one should be reflected in
    /// the other.
    /// </summary>
    public double AntennaGainCalculation(TgnAntennaPattern AntennaPattern, double phi_deg, double AS_sigma_deg,
                                        double AverageAngle_deg)
    {
        double Gaeb = 0;
        double phi_3dB_deg = 0;
        double A_dB_dB = 0;
        double Ag_max_dB = 0;

        switch (AntennaPattern)
        {
            case TgnAntennaPattern.OmniDirectional:
                Gaeb = 1;
                break;
            case TgnAntennaPattern.ThreeSectorAntenna:
                Ag_max_dB = 12;
                A_dB_dB = 20;
                phi_3dB_deg = 70;
                break;
            case TgnAntennaPattern.SixSectorAntenna:
                Ag_max_dB = 12;
                A_dB_dB = 23;
                phi_3dB_deg = 35;
                break;
            default:
                System.Console.WriteLine("Wrong Tx Antenna Pattern Type!");
                break;

        }

        if (AntennaPattern == TgnAntennaPattern.ThreeSectorAntenna || AntennaPattern == TgnAntennaPattern.SixSectorAntenna)
        {
            double phi_lim;
            phi_lim = phi_3dB_deg * Math.Sqrt(A_dB_dB / Ag_max_dB); // Window length

            if (phi_deg >= -phi_lim && phi_deg <= phi_lim) // Main Lobe
            {
                if (AS_sigma_deg <= 5) // <== To Us wide beam to Rx antennas
                {
                    Gaeb = Math.Pow(10.0, -(Ag_max_dB / 10.0) * Math.Pow((AverageAngle_deg / phi_3dB_deg), 2));
                }
                else
                    Gaeb = Math.Pow(10.0, -(Ag_max_dB / 10.0) * Math.Pow((phi_deg / phi_3dB_deg), 2));
            }
            else // Side Lobes
            {
                Gaeb = Math.Pow(10.0, -(A_dB_dB / 10.0));
            }
        }

        return Gaeb;
    }

    /// <summary>
    /// Converts a dB power value to linear as 10^(dB/10); for example, -3 dB gives ≈ 0.501 and 0 dB
    /// gives 1. It has no failing branch and always returns true.
    /// </summary>
    protected bool PDPLinearization(double dPDP_In_dB, out double dPDP_In_Linear)
    {
        dPDP_In_Linear = 0;

        dPDP_In_Linear = Math.Pow(10, dPDP_In_dB / 10);

        return true;
    }

    /// <summary>
    /// Being virtual, a derived model can supply its own defaults. This version only logs and
    /// returns a newly constructed configuration.
    /// </summary>
    protected virtual FadingInputModelInputAntennaConfiguration LoadDefaultAntennaConfiguration(FadingModelInputEmulator InputEmulator_temp)
    {
        System.Console.WriteLine("Progress in ClassChannelModel::LoadDefaultAntennaConfiguration()");
        return new FadingInputModelInputAntennaConfiguration();
    }

    /// <summary>
    /// This version logs and returns an array of length 1 whose only element is still null. Callers
    /// must not index into it unless an override fills it.
    /// </summary>
    protected virtual Complex[][,] AntennaSpatialCorrelation(FadingModelInputEmulator InputEmulator)
    {
        System.Console.WriteLine("Progress in TGnChannelModel::AntennaSpatialCorrelation()");
        Complex[][,] dAntennaCorrelationCoef = new Complex[1][,];
        return  dAntennaCorrelationCoef;
    }

    /// <summary>
    /// This version logs and returns a 1×1 matrix holding 0.
    /// </summary>
    protected virtual double[,] AntennaPolarizationCorrelation(FadingModelInputEmulator InputEmulator)
    {
        System.Console.WriteLine("Progress in TGnChannelModel::AntennaPolarizationCorrelation()");
        double[,] dAntennaCorrelationCoef = new double[1, 1];
        return dAntennaCorrelationCoef;
    }

    /// <summary>
    /// Amplitude pattern of the three-sector antenna with the window phi_lim ≈ 90.4 degrees.
    /// Example: an angle of 70 gives power 10^(-1.2) ≈ 0.063 and amplitude ≈ 0.251; any angle
    /// beyond ±90.4 gives power 0.01 and amplitude 0.1. Unlike AntennaGainCalculation, it has no
    /// angular-spread switch.
    /// </summary>
    public double ThreeSectorAntennaGain(double angle_degree)
    {
        double Ag_max_dB = 12;  // Maximum gain isolation factor from antenna
        double A_dB_dB = 20;    // Maximum atteunation isolation factor from antenna
        double phi_3dB_deg = 70; // Half power beamwidth of the antenna
        double Gaeb;

        double phi_lim;
        phi_lim = phi_3dB_deg * Math.Sqrt(A_dB_dB / Ag_max_dB); // Window length

        // The inclusive bounds mean exactly ±phi_lim counts as main lobe. The value there equals
        // the side-lobe floor, so the choice does not change the result.
        if (angle_degree >= -phi_lim && angle_degree <= phi_lim) // Main Lobe
        {
            Gaeb = Math.Pow(10.0, -(Ag_max_dB / 10.0) * (angle_degree / phi_3dB_deg) * (angle_degree / phi_3dB_deg));
        }
        else
        {
            Gaeb = Math.Pow(10.0, -(A_dB_dB / 10.0));
        }

        // The square root turns power into field amplitude, because NLOSCorrelationCalculation
        // multiplies two of these values together to form a power-like product.
        return Math.Sqrt(Gaeb);
    }

    /// <summary>
    /// Same shape as ThreeSectorAntennaGain with a 35-degree half-power width and a 23 dB floor,
    /// giving a main-lobe window of ±48.5 degrees. Example: an angle of 35 gives power 10^(-1.2)
    /// and amplitude ≈ 0.251; outside the window the amplitude is 10^(-1.15) ≈ 0.071.
    /// </summary>
    public double SixSectorAntennaGain(double angle_degree)
    {
        double Ag_max_dB = 12;  // Maximum gain isolation factor from antenna
        double A_dB_dB = 23;    // Maximum atteunation isolation factor from antenna
        double phi_3dB_deg = 35; // Half power beamwidth of the antenna
        double Gaeb;

        double phi_lim;
        phi_lim = phi_3dB_deg * Math.Sqrt(A_dB_dB / Ag_max_dB); // Window length

        if (angle_degree >= -phi_lim && angle_degree <= phi_lim) // Main Lobe
        {
            Gaeb = Math.Pow(10.0, -(Ag_max_dB / 10.0) * (angle_degree / phi_3dB_deg) * (angle_degree / phi_3dB_deg));
        }
        else
        {
            Gaeb = Math.Pow(10.0, -(A_dB_dB / 10.0));
        }

        return Math.Sqrt(Gaeb);
    }
    #endregion

    /// <summary>
    /// These virtual steps, in this class, only write a progress line; the bool versions always
    /// report success.
    /// </summary>
    virtual protected void ModelCalculation() { System.Console.WriteLine("Progress in ClassChannelModel::AntennaPolarizationCorrelation()");}
    virtual protected bool DopplerParameterCalculation() { System.Console.WriteLine("Progress in ClassChannelModel::DopplerParameterCalculation()"); return true; }
    virtual protected bool LoadDefaultAntennaConfiguration() { System.Console.WriteLine("Progress in ClassChannelModel::LoadDefaultAntennaConfiguration()"); return true; }
    /// <summary>
    /// Override this function because the calculation of LOS parameter has different way 
    /// </summary>
    /// <returns></returns>
    virtual protected bool LOSParameterCalculation() { System.Console.WriteLine("Progress in ClassChannelModel::LOSParameterCalculation()"); return true; }
    virtual protected bool ShadowFadingParameterCalculation() { System.Console.WriteLine("Progress in ClassChannelModel::ShadowFadingParameterCalculation()"); return true; }

    /// <summary>
    /// Returns the OutputEmulator member as it stands; it is not formatted or copied here.
    /// </summary>
    virtual protected FadingModelOutputEmulator GetOutputData() { System.Console.WriteLine("Progress in ClassChannelModel::GetOutputData()"); return OutputEmulator; }
    virtual protected bool FormatOutputData() { System.Console.WriteLine("Progress in ClassChannelModel::FormatOutputData()"); return true; }


    /// <summary>
    /// Builds, for each path, an (N_tx·N_rx)×(N_tx·N_rx) correlation matrix between antenna pairs.
    /// It integrates over a grid of Tx and Rx angles the product of the two pairs' polarization
    /// responses, the XPR weights, the position phase and the path's normalized PAS weights.
    /// NLOSPowerImbalance receives the magnitude of each matrix's diagonal. The Tx and Rx arrays
    /// are indexed by Channels.GetLength(1) and GetLength(0), and every channel is assumed to share
    /// the path list of Channels[0,0].
    /// </summary>
    public Complex[][,] NLOSCorrelationCalculation(FadingModelInputEmulator InputEmulator, out double[,] NLOSPowerImbalance)
    {
        int i, j, l;

        // Path angles are moved into the antennas' rotated frame before sampling and restored by
        // the mirror-image loop at the end. Any new early return between the two loops must also
        // undo this shift, or the caller's angles stay rotated.
        if (InputEmulator.CorrelationSource == CorrelationSource.FromCustomAntennaSetup)
        {
            for (i = 0; i < InputEmulator.NumberofRx; i++)
            {
                for (j = 0; j < InputEmulator.NumberofTx; j++)
                {
                    for (l = 0; l < InputEmulator.Channels[i, j].Paths.Length; l++)
                    {
                        InputEmulator.Channels[i, j].Paths[l].AverageAoA -= InputEmulator.AntennaConfiguration.RxAntennaRotationAngle;
                        InputEmulator.Channels[i, j].Paths[l].LOSAoA -= InputEmulator.AntennaConfiguration.RxAntennaRotationAngle;
                        InputEmulator.Channels[i, j].Paths[l].AverageAoD -= InputEmulator.AntennaConfiguration.TxAntennaRotationAngle;
                    }
                }
            }
        }

        // Path count, XPR and the path angles below are all read from Channels[0,0]. Other
        // channels only affect the rotation shift, not the result.
        int N_tx = InputEmulator.Channels.GetLength(1);
        int N_rx = InputEmulator.Channels.GetLength(0);
        int m_iPathNum = InputEmulator.Channels[0, 0].Paths.Length;

        // XPR comes from the first path only and is negated, so an XPR of 8 dB becomes -8 dB here.
        // One XPR is used for every path.
        double dXPR_dB = -InputEmulator.Channels[0, 0].Paths[0].XPR;
        PowerAngularSpectrum PShapeRx = InputEmulator.PASRx;
        PowerAngularSpectrum PShapeTx = InputEmulator.PASTx;

        // The XPR ratio x = 10^(dXPR_dB/10) splits power into a co-polar weight 1/(1+x) and a
        // cross-polar weight x/(1+x), which add to 1. For XPR 8 dB, x ≈ 0.158, so V_VV = H_HH ≈
        // 0.863 and V_HH = H_VV ≈ 0.137.
        double V_VV = 1.0 / (1.0 + Math.Pow(10, dXPR_dB / 10));
        double H_HH = 1.0 / (1.0 + Math.Pow(10, dXPR_dB / 10));
        double V_HH = Math.Pow(10, dXPR_dB / 10) / (1.0 + Math.Pow(10, dXPR_dB / 10));
        double H_VV = Math.Pow(10, dXPR_dB / 10) / (1.0 + Math.Pow(10, dXPR_dB / 10));

        double theta_i_AoA;
        double theta_i_AoD;
        double sigma_AoA;
        double sigma_AoD;

        Complex[,,] hTxAntenna;
        Complex[,,] hTxAntenna_conj;
        Complex[,,] hRxAntenna;
        Complex[,,] hRxAntenna_conj;

        // One square matrix per path, explicitly zeroed below. Every entry is later overwritten by
        // the pair loop, which writes both triangles and the diagonal.
        Complex[][,] dAntennaCorrelationCoef_temp = new Complex[m_iPathNum][,];

        for (int iPathi = 0; iPathi < m_iPathNum; iPathi++)
        {
            dAntennaCorrelationCoef_temp[iPathi] = new Complex[N_tx * N_rx, N_tx * N_rx];
        }

        for (int iPathi = 0; iPathi < m_iPathNum; iPathi++)
        {
            for (int iRow = 0; iRow < N_tx * N_rx; iRow++)
                for (int iCol = 0; iCol < N_tx * N_rx; iCol++)
                {
                    dAntennaCorrelationCoef_temp[iPathi][iRow, iCol] = new Complex(0, 0);
                }
        }

        int m_iRxAngleNum, m_iTxAngleNum;
        double[] Phi_RX_AngleSet;
        double[] Phi_TX_AngleSet;

        int iMethod_TxAntenna;
        int iMethod_RxAntenna;

        // Each model keeps its own pattern enums. The cast to int makes them comparable in the
        // switches below, so the numeric values of every model's enum must line up with cases 0–3.
        // An unlisted model uses the None patterns.
        switch (InputEmulator.Model)
        {
            case ChannelFadingModel.MobileWiMax:
                iMethod_TxAntenna = (int)InputEmulator.AntennaConfiguration.MobileWiMaxTxAntennaPattern;
                iMethod_RxAntenna = (int)InputEmulator.AntennaConfiguration.MobileWiMaxRxAntennaPattern;
                break;
            case ChannelFadingModel.LTE:
                iMethod_TxAntenna = (int)InputEmulator.AntennaConfiguration.LteTxAntennaPattern;
                iMethod_RxAntenna = (int)InputEmulator.AntennaConfiguration.LteRxAntennaPattern;
                break;
            case ChannelFadingModel.TGn:
                iMethod_TxAntenna = (int)InputEmulator.AntennaConfiguration.TgnTxAntennaPattern;
                iMethod_RxAntenna = (int)InputEmulator.AntennaConfiguration.TgnRxAntennaPattern;
                break;
            case ChannelFadingModel.None:
                iMethod_TxAntenna = (int)InputEmulator.AntennaConfiguration.NoneTxAntennaPattern;
                iMethod_RxAntenna = (int)InputEmulator.AntennaConfiguration.NoneRxAntennaPattern;
                break;
            case ChannelFadingModel.DVB:
                iMethod_TxAntenna = (int)InputEmulator.AntennaConfiguration.DvbTxAntennaPattern;
                iMethod_RxAntenna = (int)InputEmulator.AntennaConfiguration.DvbRxAntennaPattern;
                break;
            default:
                iMethod_TxAntenna = (int)InputEmulator.AntennaConfiguration.NoneTxAntennaPattern;
                iMethod_RxAntenna = (int)InputEmulator.AntennaConfiguration.NoneRxAntennaPattern;
                break;
        }

        // The interval is clamped to 1..5 degrees in place on the shared configuration, so the
        // caller sees the clamped value afterwards. Because the division below is integer, an
        // interval that does not divide 360 leaves the grid short of the full circle; 7, however,
        // clamps to 5.
        InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle = Math.Min(InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 5);
        InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle = Math.Max(InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 1);

        // Example: an interval of 5 gives 72 Tx angles from -180 to 175; an interval of 1 gives
        // 360 angles from -180 to 179.
        m_iTxAngleNum = 360 / InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
        switch (iMethod_TxAntenna)
        {
            case 0:
                Phi_TX_AngleSet = new double[m_iTxAngleNum];
                for (int m = 0; m < m_iTxAngleNum; m++)
                {
                    Phi_TX_AngleSet[m] = -180 + m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
                }
                hTxAntenna = new Complex[N_tx, m_iTxAngleNum, 2];
                hTxAntenna_conj = new Complex[N_tx, m_iTxAngleNum, 2];
                for (int u = 0; u < N_tx; u++)
                {
                    for (int m = 0; m < m_iTxAngleNum; m++)
                    {
                        // With no directional gain, the pattern is only the polarization split:
                        // component 0 is cos and component 1 is sin of the antenna's polarization
                        // angle in degrees. A polarization of 0 gives (1, 0), and 45 gives
                        // (≈0.707, ≈0.707).
                        hTxAntenna[u, m, 0] = new Complex(Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180.0 * Math.PI), 0);
                        hTxAntenna_conj[u, m, 0] = Complex.conj(hTxAntenna[u, m, 0]);
                        hTxAntenna[u, m, 1] = new Complex(Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180.0 * Math.PI), 0);
                        hTxAntenna_conj[u, m, 1] = Complex.conj(hTxAntenna[u, m, 1]);
                    }
                }
                break;
            case 1:
                Phi_TX_AngleSet = new double[m_iTxAngleNum];
                for (int m = 0; m < m_iTxAngleNum; m++)
                {
                    Phi_TX_AngleSet[m] = -180 + m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
                }
                hTxAntenna = new Complex[N_tx, m_iTxAngleNum, 2];
                hTxAntenna_conj = new Complex[N_tx, m_iTxAngleNum, 2];
                for (int u = 0; u < N_tx; u++)
                {
                    for (int m = 0; m < m_iTxAngleNum; m++)
                    {
                        // The sector amplitude scales both polarization components. The pattern
                        // points along the grid's 0-degree angle, and the rotation shift applied
                        // earlier moves the path angles, not the pattern.
                        double ThreeSectorGain = ThreeSectorAntennaGain(Phi_TX_AngleSet[m]);

                        hTxAntenna[u, m, 0] = new Complex(ThreeSectorGain * Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180.0 * Math.PI), 0);
                        hTxAntenna_conj[u, m, 0] = Complex.conj(hTxAntenna[u, m, 0]);
                        hTxAntenna[u, m, 1] = new Complex(ThreeSectorGain * Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180.0 * Math.PI), 0);
                        hTxAntenna_conj[u, m, 1] = Complex.conj(hTxAntenna[u, m, 1]);
                    }
                }
                break;
            case 2:
                Phi_TX_AngleSet = new double[m_iTxAngleNum];
                for (int m = 0; m < m_iTxAngleNum; m++)
                {
                    Phi_TX_AngleSet[m] = -180 + m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
                }
                hTxAntenna = new Complex[N_tx, m_iTxAngleNum, 2];
                hTxAntenna_conj = new Complex[N_tx, m_iTxAngleNum, 2];
                for (int u = 0; u < N_tx; u++)
                {
                    for (int m = 0; m < m_iTxAngleNum; m++)
                    {
                        double SixSectorGain = SixSectorAntennaGain(Phi_TX_AngleSet[m]);

                        hTxAntenna[u, m, 0] = new Complex(SixSectorGain * Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180.0 * Math.PI), 0);
                        hTxAntenna_conj[u, m, 0] = Complex.conj(hTxAntenna[u, m, 0]);
                        hTxAntenna[u, m, 1] = new Complex(SixSectorGain * Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[u].Polarization / 180.0 * Math.PI), 0);
                        hTxAntenna_conj[u, m, 1] = Complex.conj(hTxAntenna[u, m, 1]);
                    }
                }
                break;
            case 3:
                // Custom pattern: InputPattern row m·interval is paired with angle m·interval −
                // 180, so row 0 is -180 degrees. The table needs at least 360 − interval + 1 rows
                // and two columns holding the two polarization components.
                m_iTxAngleNum = 360 / InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
                Phi_TX_AngleSet = new double[m_iTxAngleNum];
                for (int m = 0; m < m_iTxAngleNum; m++)
                {
                    Phi_TX_AngleSet[m] = m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle - 180;
                }
                hTxAntenna = new Complex[N_tx, m_iTxAngleNum, 2];
                hTxAntenna_conj = new Complex[N_tx, m_iTxAngleNum, 2];
                for (int u = 0; u < N_tx; u++)
                {
                    for (int m = 0; m < m_iTxAngleNum; m++)
                    {
                        hTxAntenna[u, m, 0] = InputEmulator.AntennaConfiguration.TxAntennas[u].InputPattern[m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 0];
                        hTxAntenna_conj[u, m, 0] = Complex.conj(hTxAntenna[u, m, 0]);
                        hTxAntenna[u, m, 1] = InputEmulator.AntennaConfiguration.TxAntennas[u].InputPattern[m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 1];
                        hTxAntenna_conj[u, m, 1] = Complex.conj(hTxAntenna[u, m, 1]);
                    }
                }
                break;
            // An unrecognized method allocates the grid and response arrays without filling any
            // response value.
            default:
                Phi_TX_AngleSet = new double[m_iTxAngleNum];
                hTxAntenna = new Complex[N_tx, m_iTxAngleNum, 2];
                hTxAntenna_conj = new Complex[N_tx, m_iTxAngleNum, 2];
                break;

        }

        InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle = Math.Min(InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 5);
        InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle = Math.Max(InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 1);

        // The interval was clamped above and is unchanged here, so the Rx grid has the same length
        // and angles as the Tx grid.
        m_iRxAngleNum = 360 / InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;

        switch (iMethod_RxAntenna)
        {
            case 0:
                Phi_RX_AngleSet = new double[m_iRxAngleNum];
                for (int m = 0; m < m_iRxAngleNum; m++)
                {
                    Phi_RX_AngleSet[m] = -180 + m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
                }
                hRxAntenna = new Complex[N_rx, m_iRxAngleNum, 2];
                hRxAntenna_conj = new Complex[N_rx, m_iRxAngleNum, 2];
                for (int s = 0; s < N_rx; s++)
                {
                    for (int m = 0; m < m_iRxAngleNum; m++)
                    {
                        hRxAntenna[s, m, 0] = new Complex(Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[s].Polarization / 180.0 * Math.PI), 0);
                        hRxAntenna_conj[s, m, 0] = Complex.conj(hRxAntenna[s, m, 0]);
                        hRxAntenna[s, m, 1] = new Complex(Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[s].Polarization / 180.0 * Math.PI), 0);
                        hRxAntenna_conj[s, m, 1] = Complex.conj(hRxAntenna[s, m, 1]);
                    }
                }
                break;
            case 1:
                Phi_RX_AngleSet = new double[m_iRxAngleNum];
                for (int m = 0; m < m_iRxAngleNum; m++)
                {
                    Phi_RX_AngleSet[m] = -180 + m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
                }
                hRxAntenna = new Complex[N_rx, m_iRxAngleNum, 2];
                hRxAntenna_conj = new Complex[N_rx, m_iRxAngleNum, 2];
                for (int s = 0; s < N_rx; s++)
                {
                    for (int m = 0; m < m_iRxAngleNum; m++)
                    {
                        double ThreeSectorGain = ThreeSectorAntennaGain(Phi_RX_AngleSet[m]);

                        hRxAntenna[s, m, 0] = new Complex(ThreeSectorGain * Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[s].Polarization / 180.0 * Math.PI), 0);
                        hRxAntenna_conj[s, m, 0] = Complex.conj(hRxAntenna[s, m, 0]);
                        hRxAntenna[s, m, 1] = new Complex(ThreeSectorGain * Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[s].Polarization / 180.0 * Math.PI), 0);
                        hRxAntenna_conj[s, m, 1] = Complex.conj(hRxAntenna[s, m, 1]);
                    }
                }
                break;
            case 2:
                Phi_RX_AngleSet = new double[m_iRxAngleNum];
                for (int m = 0; m < m_iRxAngleNum; m++)
                {
                    Phi_RX_AngleSet[m] = -180 + m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
                }
                hRxAntenna = new Complex[N_rx, m_iRxAngleNum, 2];
                hRxAntenna_conj = new Complex[N_rx, m_iRxAngleNum, 2];
                for (int s = 0; s < N_rx; s++)
                {
                    for (int m = 0; m < m_iRxAngleNum; m++)
                    {
                        double SixSectorGain = SixSectorAntennaGain(Phi_RX_AngleSet[m]);

                        hRxAntenna[s, m, 0] = new Complex(SixSectorGain * Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[s].Polarization / 180.0 * Math.PI), 0);
                        hRxAntenna_conj[s, m, 0] = Complex.conj(hRxAntenna[s, m, 0]);
                        hRxAntenna[s, m, 1] = new Complex(SixSectorGain * Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[s].Polarization / 180.0 * Math.PI), 0);
                        hRxAntenna_conj[s, m, 1] = Complex.conj(hRxAntenna[s, m, 1]);
                    }
                }
                break;
            case 3:
                // Same row-to-angle mapping as the Tx custom case, using RxAntennas' InputPattern.
                m_iRxAngleNum = 360 / InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle;
                Phi_RX_AngleSet = new double[m_iRxAngleNum];
                for (int m = 0; m < m_iRxAngleNum; m++)
                {
                    Phi_RX_AngleSet[m] = m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle - 180;
                }
                hRxAntenna = new Complex[N_rx, m_iRxAngleNum, 2];
                hRxAntenna_conj = new Complex[N_rx, m_iRxAngleNum, 2];
                for (int s = 0; s < N_rx; s++)
                {
                    for (int m = 0; m < m_iRxAngleNum; m++)
                    {
                        hRxAntenna[s, m, 0] = InputEmulator.AntennaConfiguration.RxAntennas[s].InputPattern[m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 0];
                        hRxAntenna_conj[s, m, 0] = Complex.conj(hRxAntenna[s, m, 0]);
                        hRxAntenna[s, m, 1] = InputEmulator.AntennaConfiguration.RxAntennas[s].InputPattern[m * InputEmulator.AntennaConfiguration.AntennaPatternIntervalAngle, 1];
                        hRxAntenna_conj[s, m, 1] = Complex.conj(hRxAntenna[s, m, 1]);
                    }
                }
                break;
            default:
                Phi_RX_AngleSet = new double[m_iRxAngleNum];
                hRxAntenna = new Complex[N_rx, m_iRxAngleNum, 2];
                hRxAntenna_conj = new Complex[N_rx, m_iRxAngleNum, 2];
                break;
        }

        // The arrays allocated inside the loop are replaced by PASCal's out parameter. Each path's
        // Tx and Rx PAS are then divided by their own sum so that the weights on each grid add to
        // 1.
        double[][] AngleTxAntPattern = new double[m_iPathNum][];
        double[][] AngleRxAntPattern = new double[m_iPathNum][];
        for (int iChannelID = 0; iChannelID < m_iPathNum; iChannelID++)
        {
            // AoA and AoD are converted to radians for PASCal, while the angular spreads are
            // passed unchanged.
            theta_i_AoA = InputEmulator.Channels[0, 0].Paths[iChannelID].AverageAoA * Math.PI / 180;
            theta_i_AoD = InputEmulator.Channels[0, 0].Paths[iChannelID].AverageAoD * Math.PI / 180;
            sigma_AoA = InputEmulator.Channels[0, 0].Paths[iChannelID].PathASofAoA;
            sigma_AoD = InputEmulator.Channels[0, 0].Paths[iChannelID].PathASofAoD;

            AngleTxAntPattern[iChannelID] = new double[m_iTxAngleNum];
            AngleRxAntPattern[iChannelID] = new double[m_iRxAngleNum];

            PASCal(out AngleTxAntPattern[iChannelID], sigma_AoD, theta_i_AoD, PShapeTx, Phi_TX_AngleSet, m_iTxAngleNum);
            double dMaxValueTx = 0;
            for (int iAngleIndex = 0; iAngleIndex < m_iTxAngleNum; iAngleIndex++)
            {
                dMaxValueTx += AngleTxAntPattern[iChannelID][iAngleIndex];
            }
            // After this step, a uniform 72-point PAS would give each angle a weight of 1/72. The
            // sum is not checked before dividing.
            for (int iAngleIndex = 0; iAngleIndex < m_iTxAngleNum; iAngleIndex++)
            {
                AngleTxAntPattern[iChannelID][iAngleIndex] = AngleTxAntPattern[iChannelID][iAngleIndex] / dMaxValueTx;
            }

            PASCal(out AngleRxAntPattern[iChannelID], sigma_AoA, theta_i_AoA, PShapeRx, Phi_RX_AngleSet, m_iRxAngleNum);
            double dMaxValueRx = 0;
            for (int iAngleIndex = 0; iAngleIndex < m_iRxAngleNum; iAngleIndex++)
            {
                dMaxValueRx += AngleRxAntPattern[iChannelID][iAngleIndex];
            }
            for (int iAngleIndex = 0; iAngleIndex < m_iRxAngleNum; iAngleIndex++)
            {
                AngleRxAntPattern[iChannelID][iAngleIndex] = AngleRxAntPattern[iChannelID][iAngleIndex] / dMaxValueRx;
            }
        }

        Complex H_R_TtxR = new Complex(0, 0);
        Complex H_R_VrVt = new Complex(0, 0);
        Complex H_R_HrHt = new Complex(0, 0);
        Complex sumofbeta_R_TtxR = new Complex(0, 0);

        Complex[] H_R_TtxR_PathSeparated = new Complex[m_iPathNum];

        Complex Temp_a1 = new Complex(0, 0);
        Complex Temp_a2 = new Complex(0, 0);

        double[] angle_rx_ant_pos = new double[m_iRxAngleNum];
        double[] angle_tx_ant_pos = new double[m_iTxAngleNum];

        Complex expAngle = new Complex(0, 0);

        // Only the upper triangle n ≥ m is computed; the lower triangle is filled with conjugates
        // below, which halves the work and keeps the matrix conjugate-symmetric.
        for (int m = 0; m < N_tx * N_rx; m++)
        {
            for (int n = m; n < N_tx * N_rx; n++)
            {

                // The flat index decodes as Tx index = m / N_rx and Rx index = m mod N_rx. With
                // N_rx = 2, index 3 gives Tx 1 and Rx 1, and index 2 gives Tx 1 and Rx 0.
                int uIn = m / N_rx;
                int sIn = m - uIn * N_rx;
                int uOu = n / N_rx;
                int sOu = n - uOu * N_rx;

                // For a custom Rx pattern flagged as phase-centred, the position phase is zeroed,
                // so the pair's correlation comes only from the pattern values.
                if (iMethod_RxAntenna == 3 && InputEmulator.AntennaConfiguration.RxPhaseCenterFlag)
                {
                    for (int iAngleIndex = 0; iAngleIndex < m_iRxAngleNum; iAngleIndex++)
                    {
                        angle_rx_ant_pos[iAngleIndex] = 0;
                    }
                }
                else
                {
                    // The position phase uses the projection of the pair's separation onto each
                    // grid direction, d·sin(angle of separation + grid angle). Example: a
                    // separation of (0.5, 0) at grid angle 90 degrees gives 0.5. The phase below
                    // multiplies this by -2π, so coordinates act in units where 1 is a full cycle.
                    double dDistance_Rx = InputEmulator.AntennaConfiguration.RxAntennas[sOu].XCoordinate - InputEmulator.AntennaConfiguration.RxAntennas[sIn].XCoordinate;
                    double dDeltaYRx = InputEmulator.AntennaConfiguration.RxAntennas[sOu].YCoordinate - InputEmulator.AntennaConfiguration.RxAntennas[sIn].YCoordinate;
                    double ddRx = Math.Sqrt(dDistance_Rx * dDistance_Rx + dDeltaYRx * dDeltaYRx);
                    double dPhiRx = Math.Atan2(dDeltaYRx, dDistance_Rx);
                    for (int iAngleIndex = 0; iAngleIndex < m_iRxAngleNum; iAngleIndex++)
                    {
                        angle_rx_ant_pos[iAngleIndex] = ddRx * Math.Sin(dPhiRx + Phi_RX_AngleSet[iAngleIndex] * Math.PI / 180);
                    }
                }

                if (iMethod_TxAntenna == 3 && InputEmulator.AntennaConfiguration.TxPhaseCenterFlag)
                {
                    for (int iAngleIndex = 0; iAngleIndex < m_iTxAngleNum; iAngleIndex++)
                    {
                        angle_tx_ant_pos[iAngleIndex] = 0;
                    }
                }
                else
                {
                    // Same projection for the Tx pair. When uIn equals uOu, the distance is 0 and
                    // every entry is 0.
                    double dDistance_Tx = InputEmulator.AntennaConfiguration.TxAntennas[uOu].XCoordinate - InputEmulator.AntennaConfiguration.TxAntennas[uIn].XCoordinate;
                    double dDeltaYTx = InputEmulator.AntennaConfiguration.TxAntennas[uOu].YCoordinate - InputEmulator.AntennaConfiguration.TxAntennas[uIn].YCoordinate;
                    double ddTx = Math.Sqrt(dDistance_Tx * dDistance_Tx + dDeltaYTx * dDeltaYTx);
                    double dPhiTx = Math.Atan2(dDeltaYTx, dDistance_Tx);
                    for (int iAngleIndex = 0; iAngleIndex < m_iTxAngleNum; iAngleIndex++)
                    {
                        angle_tx_ant_pos[iAngleIndex] = ddTx * Math.Sin(dPhiTx + Phi_TX_AngleSet[iAngleIndex] * Math.PI / 180);
                    }
                }

                // The per-path accumulators restart for every antenna pair; reusing the previous
                // pair's sums would mix pairs.
                for (int iPathi = 0; iPathi < m_iPathNum; iPathi++)
                {
                    H_R_TtxR_PathSeparated[iPathi] = new Complex(0, 0);
                }

                for (int iAngle_TX = 0; iAngle_TX < m_iTxAngleNum; iAngle_TX++)
                {

                    for (int iAngle_RX = 0; iAngle_RX < m_iRxAngleNum; iAngle_RX++)
                    {
                        // The first index of each pair is used as is and the second is conjugated,
                        // giving entry (m, n) = Σ a_m·conj(a_n)-style products.
                        Complex H_BS_VrHrHt_HBS = hRxAntenna[sIn, iAngle_RX, 0];
                        Complex H_BS_VrHrVt_VBS = hRxAntenna[sIn, iAngle_RX, 1];
                        Complex H_BS_VsHsHt_HBS_conj = hRxAntenna_conj[sOu, iAngle_RX, 0];
                        Complex H_BS_VsHsVt_VBS_conj = hRxAntenna_conj[sOu, iAngle_RX, 1];

                        Complex H_SS_VThtsVt_WTs = hTxAntenna[uIn, iAngle_TX, 0];
                        Complex H_SS_VTvtsHt_WTs = hTxAntenna[uIn, iAngle_TX, 1];
                        Complex H_SS_VUhtuHt_WUs_conj = hTxAntenna_conj[uOu, iAngle_TX, 0];
                        Complex H_SS_VUvtuVt_WUs_conj = hTxAntenna_conj[uOu, iAngle_TX, 1];

                        // The Rx product uses component 1 of both Rx antennas, written out as a
                        // complex multiply on the mutable dReal and dImag fields.
                        H_R_VrVt.dReal = H_BS_VrHrVt_VBS.dReal * H_BS_VsHsVt_VBS_conj.dReal - H_BS_VrHrVt_VBS.dImag * H_BS_VsHsVt_VBS_conj.dImag;
                        H_R_VrVt.dImag = H_BS_VrHrVt_VBS.dReal * H_BS_VsHsVt_VBS_conj.dImag + H_BS_VrHrVt_VBS.dImag * H_BS_VsHsVt_VBS_conj.dReal;

                        H_R_HrHt.dReal = H_BS_VrHrHt_HBS.dReal * H_BS_VsHsHt_HBS_conj.dReal - H_BS_VrHrHt_HBS.dImag * H_BS_VsHsHt_HBS_conj.dImag;
                        H_R_HrHt.dImag = H_BS_VrHrHt_HBS.dReal * H_BS_VsHsHt_HBS_conj.dImag + H_BS_VrHrHt_HBS.dImag * H_BS_VsHsHt_HBS_conj.dReal;

                        // Temp_a1 pairs Tx component 0 and Temp_a2 pairs Tx component 1, each as
                        // Tx-in times the conjugate of Tx-out.
                        Temp_a1.dReal = H_SS_VThtsVt_WTs.dReal * H_SS_VUhtuHt_WUs_conj.dReal - H_SS_VThtsVt_WTs.dImag * H_SS_VUhtuHt_WUs_conj.dImag;
                        Temp_a1.dImag = H_SS_VThtsVt_WTs.dReal * H_SS_VUhtuHt_WUs_conj.dImag + H_SS_VThtsVt_WTs.dImag * H_SS_VUhtuHt_WUs_conj.dReal;

                        Temp_a2.dReal = H_SS_VTvtsHt_WTs.dReal * H_SS_VUvtuVt_WUs_conj.dReal - H_SS_VTvtsHt_WTs.dImag * H_SS_VUvtuVt_WUs_conj.dImag;
                        Temp_a2.dImag = H_SS_VTvtsHt_WTs.dReal * H_SS_VUvtuVt_WUs_conj.dImag + H_SS_VTvtsHt_WTs.dImag * H_SS_VUvtuVt_WUs_conj.dReal;

                        // The Rx and Tx products are combined with the XPR weights. Rx component 0
                        // with Tx component 0, and Rx component 1 with Tx component 1, get the
                        // co-polar weight V_VV = H_HH. The two crossed combinations get the
                        // cross-polar weight V_HH = H_VV. With XPR 8 dB, matched components carry
                        // ≈ 0.863 and crossed ones ≈ 0.137.
                        H_R_TtxR.dReal = (H_R_HrHt.dReal * Temp_a1.dReal - H_R_HrHt.dImag * Temp_a1.dImag) * V_VV + (H_R_HrHt.dReal * Temp_a2.dReal - H_R_HrHt.dImag * Temp_a2.dImag) * V_HH
                            + (H_R_VrVt.dReal * Temp_a1.dReal - H_R_VrVt.dImag * Temp_a1.dImag) * H_VV + (H_R_VrVt.dReal * Temp_a2.dReal - H_R_VrVt.dImag * Temp_a2.dImag) * H_HH;
                        H_R_TtxR.dImag = (H_R_HrHt.dReal * Temp_a1.dImag + H_R_HrHt.dImag * Temp_a1.dReal) * V_VV + (H_R_HrHt.dReal * Temp_a2.dImag + H_R_HrHt.dImag * Temp_a2.dReal) * V_HH
                            + (H_R_VrVt.dReal * Temp_a1.dImag + H_R_VrVt.dImag * Temp_a1.dReal) * H_VV + (H_R_VrVt.dReal * Temp_a2.dImag + H_R_VrVt.dImag * Temp_a2.dReal) * H_HH;

                        // The combined Tx and Rx projection sets the phase. For a diagonal entry
                        // both projections are 0, so the phase is 1 and the diagonal stays real
                        // and non-negative.
                        double dExpPhase = -2 * Math.PI * (angle_tx_ant_pos[iAngle_TX] + angle_rx_ant_pos[iAngle_RX]);
                        expAngle.dReal = Math.Cos(dExpPhase);
                        expAngle.dImag = Math.Sin(dExpPhase);
                        sumofbeta_R_TtxR.dReal = H_R_TtxR.dReal * expAngle.dReal - H_R_TtxR.dImag * expAngle.dImag;
                        sumofbeta_R_TtxR.dImag = H_R_TtxR.dReal * expAngle.dImag + H_R_TtxR.dImag * expAngle.dReal;

                        // The angle-pair term is shared by every path; only the PAS weight product
                        // differs. Computing the term once and spreading it across all paths
                        // avoids redoing the polarization arithmetic per path.
                        for (int iPathi = 0; iPathi < m_iPathNum; iPathi++)
                        {
                            double dProduct = AngleTxAntPattern[iPathi][iAngle_TX] * AngleRxAntPattern[iPathi][iAngle_RX];
                            H_R_TtxR_PathSeparated[iPathi].dReal += sumofbeta_R_TtxR.dReal * dProduct;
                            H_R_TtxR_PathSeparated[iPathi].dImag += sumofbeta_R_TtxR.dImag * dProduct;
                        }
                    }
                }

                for (int iPathi = 0; iPathi < m_iPathNum; iPathi++)
                {
                    dAntennaCorrelationCoef_temp[iPathi][m, n] = H_R_TtxR_PathSeparated[iPathi];

                    // Diagonal entries are written once; each off-diagonal entry gets its
                    // conjugate mirrored across the diagonal.
                    if (n > m)
                    {
                        dAntennaCorrelationCoef_temp[iPathi][n, m] = Complex.conj(H_R_TtxR_PathSeparated[iPathi]);
                    }
                }
            }
        }

        // For each path, the diagonal magnitudes give each antenna pair's relative power under
        // that path's PAS and the XPR split.
        NLOSPowerImbalance = new double[m_iPathNum, N_tx * N_rx];
        for (int iPathi = 0; iPathi < m_iPathNum; iPathi++)
        {
            for (int m = 0; m < N_tx * N_rx; m++)
            {
                NLOSPowerImbalance[iPathi, m] = Complex.mag(dAntennaCorrelationCoef_temp[iPathi][m, m]);
            }
        }

        // This undoes the rotation shift from the start, under the same condition, so the caller's
        // path angles come back to their original values. The clamped pattern interval is not
        // restored.
        if (InputEmulator.CorrelationSource == CorrelationSource.FromCustomAntennaSetup)
        {
            for (i = 0; i < InputEmulator.NumberofRx; i++)
            {
                for (j = 0; j < InputEmulator.NumberofTx; j++)
                {
                    for (l = 0; l < InputEmulator.Channels[i, j].Paths.Length; l++)
                    {
                        InputEmulator.Channels[i, j].Paths[l].AverageAoA += InputEmulator.AntennaConfiguration.RxAntennaRotationAngle;
                        InputEmulator.Channels[i, j].Paths[l].LOSAoA += InputEmulator.AntennaConfiguration.RxAntennaRotationAngle;
                        InputEmulator.Channels[i, j].Paths[l].AverageAoD += InputEmulator.AntennaConfiguration.TxAntennaRotationAngle;
                    }
                }
            }
        }

        // The array is indexed [path][row, column], with rows and columns using the Tx-major flat
        // index decoded above.
        return dAntennaCorrelationCoef_temp;
    }

}; // End of ClassChannelModel
} // End of namespace
