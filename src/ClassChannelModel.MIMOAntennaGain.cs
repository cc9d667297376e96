/*
 * Turns the antenna setup of a fading emulator input into line-of-sight power and phase terms per
 * path and per Tx-Rx link, and then merges them with non-line-of-sight terms into one gain per
 * link. LOSPowerImbalanceCalculation builds a two-polarization complex field value for each Tx and
 * Rx antenna at the LOS departure and arrival angles. From those it returns the LOS power
 * imbalance per path and link, plus each link's LOS phase relative to the first antennas.
 * MIMOAntennaGainCalculation weights that LOS matrix and an NLOS matrix of the same layout by
 * normalized path power and Rician factor, and returns their mean. AngleRefine wraps degree angles
 * into [-180, 180] for the pattern lookup and for PASCal, which samples a Laplacian, Gaussian or
 * uniform power azimuth spectrum around a mean angle.
 */
using System;



namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    public partial class ClassChannelModel
    {

        //===========  Excute Channel Model ==========
        public double[,] LOSPowerImbalanceCalculation(
            FadingModelInputEmulator InputEmulator, out double[, ,] PhaseShift)
        {

            // With a custom antenna setup, the LOS angles on the input object are shifted here by
            // the antenna rotation angles and restored at the end of the method. The local copies
            // below are taken after this shift, so every pattern and spacing term uses the rotated
            // angles, and the caller sees the original values again on return.
            if (InputEmulator.CorrelationSource == CorrelationSource.FromCustomAntennaSetup)
            {
                //antenna angle rotation
                InputEmulator.LOSComponentAoA -= InputEmulator.AntennaConfiguration.RxAntennaRotationAngle;
                InputEmulator.LOSComponentAoD -= InputEmulator.AntennaConfiguration.TxAntennaRotationAngle;
            }

            //get numbers of antennas
            int N_tx, N_rx, N_paths;
            // Channels is indexed [rx, tx]; the path count is read from link [0, 0] and used for
            // every link.
            N_tx = InputEmulator.Channels.GetLength(1);
            N_rx = InputEmulator.Channels.GetLength(0);
            N_paths = InputEmulator.Channels[0, 0].Paths.Length;

            int n, i, k, l, m;
            // One row per path and one column per link, Tx-major: column tx * N_rx + rx.
            double[,] LOSImbalance = new double[N_paths, N_rx * N_tx];
            int N_numrxpat, N_numtxpat;
            double LOSComponentAoA = InputEmulator.LOSComponentAoA;
            double LOSComponentAoD = InputEmulator.LOSComponentAoD;
            int TxAntennaPattern, RxAntennaPattern;
            Complex[][,] TxFieldPattern;
            Complex[][,] RxFieldPattern;

            //LTE, WiMax and TGn antenna pattern panels
            ChannelFadingModel ChannelModel = InputEmulator.Model;
            // Picks the Tx and Rx pattern types set for the active model, with any other model
            // using the None settings; the cast integers select a case in the two switches below.
            switch (ChannelModel)
            {
                case ChannelFadingModel.MobileWiMax:
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.MobileWiMaxTxAntennaPattern;
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.MobileWiMaxRxAntennaPattern;
                    break;

                case ChannelFadingModel.LTE:
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.LteTxAntennaPattern;
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.LteRxAntennaPattern;
                    break;

                case ChannelFadingModel.TGn:
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.TgnTxAntennaPattern;
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.TgnRxAntennaPattern;
                    break;
                case ChannelFadingModel.None:
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.NoneTxAntennaPattern;
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.NoneRxAntennaPattern;
                    break;
                case ChannelFadingModel.DVB:
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.DvbTxAntennaPattern;
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.DvbRxAntennaPattern;
                    break;
                default:
                    TxAntennaPattern = (int)InputEmulator.AntennaConfiguration.NoneTxAntennaPattern;
                    RxAntennaPattern = (int)InputEmulator.AntennaConfiguration.NoneRxAntennaPattern;
                    break;

            }
            // Each antenna gets a [samples, 2] complex array whose two columns are the two
            // polarization components. Only row 0 is read by the path loop below, so every case
            // must leave the value at the LOS angle in row 0.
            TxFieldPattern = new Complex[N_tx][,];
            RxFieldPattern = new Complex[N_rx][,];

            switch (TxAntennaPattern)
            {
                // Unit gain split by the antenna's polarization angle in degrees: 0 gives (1, 0),
                // 90 gives about (0, 1), and 45 gives about (0.707, 0.707).
                case 0:// Isotropic Antenna,w/o polarization
                    N_numtxpat = 1;
                    for (k = 0; k < N_tx; k++)
                    {
                        TxFieldPattern[k] = new Complex[N_numtxpat, 2];
                        for (i = 0; i < N_numtxpat; i++)
                        {
                            TxFieldPattern[k][i, 0] = new Complex(Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[k].Polarization / 180 * Math.PI), 0);
                            TxFieldPattern[k][i, 1] = new Complex(Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[k].Polarization / 180 * Math.PI), 0);
                        }
                    }
                    break;
                case 1://Three Sector Antenna Panel
                    N_numtxpat = 1;
                    for (k = 0; k < N_tx; k++)
                    {
                        TxFieldPattern[k] = new Complex[N_numtxpat, 2];
                        for (i = 0; i < N_numtxpat; i++)
                        {
                            double ThreeSectorAntennaGain_Tx;
                            // The sector gain depends only on the LOS departure angle, so it is
                            // the same for every Tx antenna and only the polarization split
                            // differs.
                            ThreeSectorAntennaGain_Tx = ThreeSectorAntennaGain(LOSComponentAoD);
                            TxFieldPattern[k][i, 0] = new Complex(ThreeSectorAntennaGain_Tx * Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[k].Polarization / 180 * Math.PI), 0);
                            TxFieldPattern[k][i, 1] = new Complex(ThreeSectorAntennaGain_Tx * Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[k].Polarization / 180 * Math.PI), 0);
                        }
                    }
                    break;
                case 2://Six Sector Antenna Panel

                    N_numtxpat = 1;
                    for (k = 0; k < N_tx; k++)
                    {
                        TxFieldPattern[k] = new Complex[N_numtxpat, 2];
                        for (i = 0; i < N_numtxpat; i++)
                        {
                            double SixSectorAntennaGain_Tx;
                            SixSectorAntennaGain_Tx = SixSectorAntennaGain(LOSComponentAoD);
                            TxFieldPattern[k][i, 0] = new Complex(SixSectorAntennaGain_Tx * Math.Cos(InputEmulator.AntennaConfiguration.TxAntennas[k].Polarization / 180 * Math.PI), 0);
                            TxFieldPattern[k][i, 1] = new Complex(SixSectorAntennaGain_Tx * Math.Sin(InputEmulator.AntennaConfiguration.TxAntennas[k].Polarization / 180 * Math.PI), 0);
                        }
                    }
                    break;
                case 3://User defined Gain Pattern
                    // User patterns hold 360 samples at one-degree steps; fia maps sample index i
                    // to angle -180 + i, so index 0 is -180 and index 359 is 179.
                    N_numtxpat = 360;
                    double[] fia;
                    fia = new double[N_numtxpat];
                    for (i = 0; i < N_numtxpat; i++)
                    {
                        fia[i] = -180 + i;
                    }
                    for (k = 0; k < N_tx; k++)
                    {
                        TxFieldPattern[k] = new Complex[N_numtxpat, 2];


                        // Copies the whole input pattern into the antenna's own array. Row 0 is
                        // then overwritten with the value at the LOS angle, so InputPattern itself
                        // keeps its original row 0 for the interpolation below.
                        for (i = 0; i < N_numtxpat; i++)
                        {

                            TxFieldPattern[k][i, 0] = InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[i, 0];
                            TxFieldPattern[k][i, 1] = InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[i, 1];
                        }



                        double TxAngle;
                        // AngleRefine puts the departure angle in [-180, 180] so it can be
                        // compared with fia.
                        TxAngle = AngleRefine(LOSComponentAoD);

                        int N_num;
                        N_num = 0;
                        int LowAngleIdx_tx, HighAngleIdx_tx;
                        LowAngleIdx_tx = N_num;
                        HighAngleIdx_tx = N_numtxpat - 1;

                        // LowAngleIdx_tx ends as the last sample at or below the angle, and
                        // HighAngleIdx_tx as the first sample at or above it. For 12.3 degrees
                        // these are 192 (12) and 193 (13). An angle above 179 finds no sample at
                        // or above it, so the high index keeps its start value 359 and both
                        // indices are 359.
                        for (n = 0; n < N_numtxpat; n++)
                        {
                            if (fia[n] <= TxAngle)
                            {
                                LowAngleIdx_tx = n;
                            }
                        }
                        for (n = N_numtxpat - 1; n >= 0; n--)
                        {
                            if (fia[n] >= TxAngle)
                            {
                                HighAngleIdx_tx = n;
                            }
                        }

                        // Equal indices mean the angle falls on a sample or past 179, and that
                        // sample is used without interpolation.
                        if (LowAngleIdx_tx == HighAngleIdx_tx)
                        {
                            TxFieldPattern[k][0, 0] = TxFieldPattern[k][LowAngleIdx_tx, 0];
                            TxFieldPattern[k][0, 1] = TxFieldPattern[k][LowAngleIdx_tx, 1];
                        }
                        else
                        {

                            double FieldMag1_tx, FieldMag2_tx, phase1_tx, phase2_tx;
                            // Magnitude and phase are interpolated separately rather than real and
                            // imaginary parts, and the complex value is rebuilt from them.
                            FieldMag1_tx = Complex.mag(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[LowAngleIdx_tx, 0]);
                            FieldMag2_tx = Complex.mag(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[HighAngleIdx_tx, 0]);
                            phase1_tx = Math.Atan2(Complex.imag(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[LowAngleIdx_tx, 0]), Complex.real(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[LowAngleIdx_tx, 0]));
                            phase2_tx = Math.Atan2(Complex.imag(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[HighAngleIdx_tx, 0]), Complex.real(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[HighAngleIdx_tx, 0]));

                            // Moves the second phase by a full turn so the two phases differ by at
                            // most pi, and the interpolation follows the shorter arc. For phases
                            // of 170 and -170 degrees, -170 becomes 190 and the midpoint is 180
                            // instead of 0.
                            if (phase2_tx - phase1_tx > Math.PI)
                            {
                                phase2_tx = phase2_tx - 2 * Math.PI;
                            }
                            else if (phase2_tx - phase1_tx < -Math.PI)
                            {
                                phase2_tx = phase2_tx + 2 * Math.PI;
                            }

                            double FieldMagInterpolation_tx, phaseInterpolation_tx;
                            // Samples are one degree apart, so the index difference equals the
                            // angle difference and the fraction is the angle's distance past the
                            // low sample. At 12.3 degrees the fraction is 0.3, which takes 70
                            // percent of the low value and 30 percent of the high one.
                            FieldMagInterpolation_tx = FieldMag1_tx + (TxAngle - fia[LowAngleIdx_tx]) / (HighAngleIdx_tx - LowAngleIdx_tx) * (FieldMag2_tx - FieldMag1_tx);
                            phaseInterpolation_tx = phase1_tx + (TxAngle - fia[LowAngleIdx_tx]) / (HighAngleIdx_tx - LowAngleIdx_tx) * (phase2_tx - phase1_tx);
                            TxFieldPattern[k][0, 0] = new Complex(FieldMagInterpolation_tx * Math.Cos(phaseInterpolation_tx), FieldMagInterpolation_tx * Math.Sin(phaseInterpolation_tx));

                            // Same interpolation for the second polarization column; the phases
                            // are read again from InputPattern, whose row 0 was not replaced.
                            FieldMag1_tx = Complex.mag(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[LowAngleIdx_tx, 1]);
                            FieldMag2_tx = Complex.mag(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[HighAngleIdx_tx, 1]);
                            phase1_tx = Math.Atan2(Complex.imag(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[LowAngleIdx_tx, 1]), Complex.real(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[LowAngleIdx_tx, 1]));
                            phase2_tx = Math.Atan2(Complex.imag(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[HighAngleIdx_tx, 1]), Complex.real(InputEmulator.AntennaConfiguration.TxAntennas[k].InputPattern[HighAngleIdx_tx, 1]));

                            if (phase2_tx - phase1_tx > Math.PI)
                            {
                                phase2_tx = phase2_tx - 2 * Math.PI;
                            }
                            else if (phase2_tx - phase1_tx < -Math.PI)
                            {
                                phase2_tx = phase2_tx + 2 * Math.PI;
                            }

                            FieldMagInterpolation_tx = FieldMag1_tx + (TxAngle - fia[LowAngleIdx_tx]) / (HighAngleIdx_tx - LowAngleIdx_tx) * (FieldMag2_tx - FieldMag1_tx);
                            phaseInterpolation_tx = phase1_tx + (TxAngle - fia[LowAngleIdx_tx]) / (HighAngleIdx_tx - LowAngleIdx_tx) * (phase2_tx - phase1_tx);
                            TxFieldPattern[k][0, 1] = new Complex(FieldMagInterpolation_tx * Math.Cos(phaseInterpolation_tx), FieldMagInterpolation_tx * Math.Sin(phaseInterpolation_tx));


                        }
                    }
                    break;




            }



            // The receive side follows the same four cases as the transmit side, using the LOS
            // arrival angle and the Rx antennas.
            switch (RxAntennaPattern)
            {
                case 0: // Isotropic Antenna,w/o polarization
                    N_numrxpat = 1;
                    for (l = 0; l < N_rx; l++)
                    {
                        RxFieldPattern[l] = new Complex[N_numrxpat, 2];
                        for (i = 0; i < N_numrxpat; i++)
                        {
                            RxFieldPattern[l][i, 0] = new Complex(Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[l].Polarization / 180 * Math.PI), 0);
                            RxFieldPattern[l][i, 1] = new Complex(Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[l].Polarization / 180 * Math.PI), 0);
                        }
                    }
                    break;
                case 1: //Three Sector Antenna Panel
                    N_numrxpat = 1;
                    for (l = 0; l < N_rx; l++)
                    {
                        RxFieldPattern[l] = new Complex[N_numrxpat, 2];

                        for (i = 0; i < N_numrxpat; i++)
                        {
                            double ThreeSectorAntennaGain_Rx;
                            ThreeSectorAntennaGain_Rx = ThreeSectorAntennaGain(LOSComponentAoA);
                            RxFieldPattern[l][i, 0] = new Complex(ThreeSectorAntennaGain_Rx * Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[l].Polarization / 180 * Math.PI), 0);
                            RxFieldPattern[l][i, 1] = new Complex(ThreeSectorAntennaGain_Rx * Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[l].Polarization / 180 * Math.PI), 0);
                        }
                    }
                    break;
                case 2: //Six Sector Antenna Panel

                    N_numrxpat = 1;
                    for (l = 0; l < N_rx; l++)
                    {
                        RxFieldPattern[l] = new Complex[N_numrxpat, 2];
                        for (i = 0; i < N_numrxpat; i++)
                        {
                            double SixSectorAntennaGain_Rx;
                            SixSectorAntennaGain_Rx = SixSectorAntennaGain(LOSComponentAoA);
                            RxFieldPattern[l][i, 0] = new Complex(SixSectorAntennaGain_Rx * Math.Cos(InputEmulator.AntennaConfiguration.RxAntennas[l].Polarization / 180 * Math.PI), 0);
                            RxFieldPattern[l][i, 1] = new Complex(SixSectorAntennaGain_Rx * Math.Sin(InputEmulator.AntennaConfiguration.RxAntennas[l].Polarization / 180 * Math.PI), 0);
                        }

                    }
                    break;
                case 3://User defined Gain Pattern
                    N_numrxpat = 360;
                    double[] fia;

                    fia = new double[N_numrxpat];
                    for (i = 0; i < N_numrxpat; i++)
                    {
                        fia[i] = -180 + i;
                    }

                    for (l = 0; l < N_rx; l++)
                    {
                        RxFieldPattern[l] = new Complex[N_numrxpat, 2];

                        for (i = 0; i < N_numrxpat; i++)
                        {
                            RxFieldPattern[l][i, 0] = InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[i, 0];
                            RxFieldPattern[l][i, 1] = InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[i, 1];
                        }

                        double RxAngle;
                        // Arrival angle wrapped the same way as the departure angle so it can be
                        // looked up in fia.
                        RxAngle = AngleRefine(LOSComponentAoA);

                        int N_num;
                        N_num = 0;
                        int LowAngleIdx_rx, HighAngleIdx_rx;
                        LowAngleIdx_rx = N_num;
                        HighAngleIdx_rx = N_numrxpat - 1;

                        for (n = 0; n < N_numrxpat; n++)
                        {
                            if (fia[n] <= RxAngle)
                            {
                                LowAngleIdx_rx = n;
                            }
                        }
                        for (n = N_numrxpat - 1; n >= 0; n--)
                        {
                            if (fia[n] >= RxAngle)
                            {
                                HighAngleIdx_rx = n;
                            }
                        }

                        if (LowAngleIdx_rx == HighAngleIdx_rx)
                        {
                            RxFieldPattern[l][0, 0] = RxFieldPattern[l][LowAngleIdx_rx, 0];
                            RxFieldPattern[l][0, 1] = RxFieldPattern[l][LowAngleIdx_rx, 1];
                        }
                        else
                        {


                            double FieldMag1_rx, FieldMag2_rx, phase1_rx, phase2_rx;
                            FieldMag1_rx = Complex.mag(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[LowAngleIdx_rx, 0]);
                            FieldMag2_rx = Complex.mag(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[HighAngleIdx_rx, 0]);
                            phase1_rx = Math.Atan2(Complex.imag(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[LowAngleIdx_rx, 0]), Complex.real(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[LowAngleIdx_rx, 0]));
                            phase2_rx = Math.Atan2(Complex.imag(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[HighAngleIdx_rx, 0]), Complex.real(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[HighAngleIdx_rx, 0]));
                            if (phase2_rx - phase1_rx > Math.PI)
                            {
                                phase2_rx = phase2_rx - 2 * Math.PI;
                            }
                            else if (phase2_rx - phase1_rx < -Math.PI)
                            {
                                phase2_rx = phase2_rx + 2 * Math.PI;
                            }

                            double FieldMagInterpolation_rx, phaseInterpolation_rx;
                            FieldMagInterpolation_rx = FieldMag1_rx + (RxAngle - fia[LowAngleIdx_rx]) / (HighAngleIdx_rx - LowAngleIdx_rx) * (FieldMag2_rx - FieldMag1_rx);
                            phaseInterpolation_rx = phase1_rx + (RxAngle - fia[LowAngleIdx_rx]) / (HighAngleIdx_rx - LowAngleIdx_rx) * (phase2_rx - phase1_rx);
                            RxFieldPattern[l][0, 0] = new Complex(FieldMagInterpolation_rx * Math.Cos(phaseInterpolation_rx), FieldMagInterpolation_rx * Math.Sin(phaseInterpolation_rx));

                            FieldMag1_rx = Complex.mag(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[LowAngleIdx_rx, 1]);
                            FieldMag2_rx = Complex.mag(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[HighAngleIdx_rx, 1]);
                            phase1_rx = Math.Atan2(Complex.imag(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[LowAngleIdx_rx, 1]), Complex.real(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[LowAngleIdx_rx, 1]));
                            phase2_rx = Math.Atan2(Complex.imag(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[HighAngleIdx_rx, 1]), Complex.real(InputEmulator.AntennaConfiguration.RxAntennas[l].InputPattern[HighAngleIdx_rx, 1]));
                            if (phase2_rx - phase1_rx > Math.PI)
                            {
                                phase2_rx = phase2_rx - 2 * Math.PI;
                            }
                            else if (phase2_rx - phase1_rx < -Math.PI)
                            {
                                phase2_rx = phase2_rx + 2 * Math.PI;
                            }

                            FieldMagInterpolation_rx = FieldMag1_rx + (RxAngle - fia[LowAngleIdx_rx]) / (HighAngleIdx_rx - LowAngleIdx_rx) * (FieldMag2_rx - FieldMag1_rx);
                            phaseInterpolation_rx = phase1_rx + (RxAngle - fia[LowAngleIdx_rx]) / (HighAngleIdx_rx - LowAngleIdx_rx) * (phase2_rx - phase1_rx);
                            RxFieldPattern[l][0, 1] = new Complex(FieldMagInterpolation_rx * Math.Cos(phaseInterpolation_rx), FieldMagInterpolation_rx * Math.Sin(phaseInterpolation_rx));

                        }
                    }
                    break;
            }


            Complex[, ,] h_baradd;
            // For every path, a square of products between two links, where indices n and i each
            // decode Tx-major into one Tx and one Rx antenna.
            h_baradd = new Complex[N_paths, N_rx * N_tx, N_rx * N_tx];
            // PhaseShift is laid out [path, rx, tx], not in the Tx-major link columns used by the
            // other arrays.
            PhaseShift = new double[N_paths, N_rx, N_tx];
            for (m = 0; m < N_paths; m++)
            {

                for (n = 0; n < N_rx * N_tx; n++)
                {
                    for (i = 0; i < N_rx * N_tx; i++)
                    {
                        double tx_spacingx, tx_spacingy, rx_spacingx, rx_spacingy;
                        int txant1, txant2, rxant1, rxant2;

                        // Decodes the Tx-major link index; with N_rx = 2, n = 3 gives Tx 1 and Rx
                        // 1, and n = 2 gives Tx 1 and Rx 0.
                        txant1 = n / N_rx;
                        rxant1 = n - txant1 * N_rx;
                        txant2 = i / N_rx;
                        rxant2 = i - txant2 * N_rx;

                        // Spacings run from the first link's antennas to the second link's
                        // antennas on each side.
                        rx_spacingx = (InputEmulator.AntennaConfiguration.RxAntennas[rxant2].XCoordinate - InputEmulator.AntennaConfiguration.RxAntennas[rxant1].XCoordinate);
                        rx_spacingy = (InputEmulator.AntennaConfiguration.RxAntennas[rxant2].YCoordinate - InputEmulator.AntennaConfiguration.RxAntennas[rxant1].YCoordinate);
                        tx_spacingx = (InputEmulator.AntennaConfiguration.TxAntennas[txant2].XCoordinate - InputEmulator.AntennaConfiguration.TxAntennas[txant1].XCoordinate);
                        tx_spacingy = (InputEmulator.AntennaConfiguration.TxAntennas[txant2].YCoordinate - InputEmulator.AntennaConfiguration.TxAntennas[txant1].YCoordinate);

                        Complex h1, h2, h3;

                        // For each polarization, multiplies both patterns of the first link by the
                        // conjugates of the second link's patterns, then sums the two
                        // polarizations.
                        h1 = RxFieldPattern[rxant1][0, 0] * TxFieldPattern[txant1][0, 0] * Complex.conj(RxFieldPattern[rxant2][0, 0]) * Complex.conj(TxFieldPattern[txant2][0, 0]);
                        h2 = RxFieldPattern[rxant1][0, 1] * TxFieldPattern[txant1][0, 1] * Complex.conj(RxFieldPattern[rxant2][0, 1]) * Complex.conj(TxFieldPattern[txant2][0, 1]);
                        h3 = h1 + h2;
                        double dis, dis1, dis2;
                        // Projects each spacing onto the LOS direction as its length times the
                        // sine of the spacing angle plus the LOS angle in radians. The sum times
                        // -2 pi becomes the phase of the unit factor h4, so one unit of projected
                        // spacing is one full turn.
                        dis1 = Math.Sqrt(rx_spacingx * rx_spacingx + rx_spacingy * rx_spacingy) * Math.Sin(Math.Atan2(rx_spacingy, rx_spacingx) + LOSComponentAoA * Math.PI / 180);
                        dis2 = Math.Sqrt(tx_spacingx * tx_spacingx + tx_spacingy * tx_spacingy) * Math.Sin(Math.Atan2(tx_spacingy, tx_spacingx) + LOSComponentAoD * Math.PI / 180);
                        dis = -2 * Math.PI * (dis2 + dis1);

                        Complex h4;
                        h4 = new Complex(Math.Cos(dis), Math.Sin(dis));
                        // Nothing inside this path loop depends on m, so every path gets the same
                        // values here and in PhaseShift.
                        h_baradd[m, n, i] = h3 * h4;





                    }

                }
                // Phase of each link measured from Tx antenna 0 and Rx antenna 0, so link [0, 0]
                // has zero spacing and keeps only the pattern phase.
                for (k = 0; k < N_tx; k++)
                {
                    for (l = 0; l < N_rx; l++)
                    {
                        double tx_spacingx, tx_spacingy, rx_spacingx, rx_spacingy;
                        int i_rx, i_tx;

                        i_rx = 0;
                        i_tx = 0;
                        rx_spacingx = (InputEmulator.AntennaConfiguration.RxAntennas[l].XCoordinate - InputEmulator.AntennaConfiguration.RxAntennas[i_rx].XCoordinate);
                        rx_spacingy = (InputEmulator.AntennaConfiguration.RxAntennas[l].YCoordinate - InputEmulator.AntennaConfiguration.RxAntennas[i_rx].YCoordinate);
                        tx_spacingx = (InputEmulator.AntennaConfiguration.TxAntennas[k].XCoordinate - InputEmulator.AntennaConfiguration.TxAntennas[i_tx].XCoordinate);
                        tx_spacingy = (InputEmulator.AntennaConfiguration.TxAntennas[k].YCoordinate - InputEmulator.AntennaConfiguration.TxAntennas[i_tx].YCoordinate);

                        Complex h1, h2, h3;

                        h1 = RxFieldPattern[l][0, 0] * TxFieldPattern[k][0, 0];
                        h2 = RxFieldPattern[l][0, 1] * TxFieldPattern[k][0, 1];
                        h3 = h1 + h2;
                        double dis, dis1, dis2;
                        dis1 = Math.Sqrt(rx_spacingx * rx_spacingx + rx_spacingy * rx_spacingy) * Math.Sin(Math.Atan2(rx_spacingy, rx_spacingx) + LOSComponentAoA * Math.PI / 180);
                        dis2 = Math.Sqrt(tx_spacingx * tx_spacingx + tx_spacingy * tx_spacingy) * Math.Sin(Math.Atan2(tx_spacingy, tx_spacingx) + LOSComponentAoD * Math.PI / 180);

                        dis = (dis2 + dis1);

                        // The pattern phase of h3 in radians plus 2 pi times the projected
                        // spacing, converted to degrees. The two loops then wrap it into [-180,
                        // 180]; for example, 200 degrees becomes -160.
                        PhaseShift[m, l, k] = 180 / Math.PI * (Math.Atan2(h3.dImag, h3.dReal) + 2 * Math.PI * dis);
                        while (PhaseShift[m, l, k] > 180) { PhaseShift[m, l, k] = PhaseShift[m, l, k] - 360; }
                        while (PhaseShift[m, l, k] < -180) { PhaseShift[m, l, k] = PhaseShift[m, l, k] + 360; }


                    }
                }




            }
            // Only the diagonal is kept. When n equals i the spacing is zero and h4 is 1, so each
            // entry is |Rx0|^2 |Tx0|^2 + |Rx1|^2 |Tx1|^2 for that link. Isotropic antennas at 0
            // degrees give 1, and both at 45 degrees give 0.5.
            for (i = 0; i < N_paths; i++)
            {
                for (k = 0; k < N_tx * N_rx; k++)
                {
                    LOSImbalance[i, k] = Complex.mag(h_baradd[i, k, k]);
                }
            }
            // Undoes the rotation from the start of the method under the same condition, so the
            // input angles are back to their original values for later calls.
            if (InputEmulator.CorrelationSource == CorrelationSource.FromCustomAntennaSetup)
            {
                //antenna angle rotation
                InputEmulator.LOSComponentAoA += InputEmulator.AntennaConfiguration.RxAntennaRotationAngle;
                InputEmulator.LOSComponentAoD += InputEmulator.AntennaConfiguration.TxAntennaRotationAngle;

            }
            return LOSImbalance;





        }
        //======================
        public double AngleRefine(double angle_degree)
        {
            double angle;
            // Wraps a degree angle into [-180, 180]. The first step removes whole turns toward
            // zero, leaving a value in (-360, 360), and the second moves values at or past plus or
            // minus 180 by a full turn. For example, 190 gives -170, -190 gives 170, 540 gives
            // -180, and -180 itself gives 180.
            angle = angle_degree - (int)(angle_degree / 360) * 360;
            angle = angle - (int)(angle / 180) * 360;
            return angle;

        }


        //==============Power Azimuthal Spectrum======================
        public void PASCal(out double[] PAS_fia, double AS_deg, double MeanAngle, PowerAngularSpectrum PASType, double[] Az, int nAz)
        {

            // Describes the spectrum as one function with weight 1, the angular spread AS_deg in
            // CenterAngle and a tolerance of 180. The normalization call turns this into the
            // coefficient c1 and width c2 used below, and its out arguments replace the arrays
            // first assigned to Coefficient_new and Angle_new.
            int nFuncNum;
            double[] Coefficient = new double[1];
            Coefficient[0] = 1;
            double[] CenterAngle = new double[1];
            CenterAngle[0] = AS_deg;
            double[] Tolerance = new double[1];
            Tolerance[0] = 180;
            double[] Coefficient_new = new double[1];
            Coefficient_new[0] = 1;
            double[] Angle_new = new double[1];


            nFuncNum = 1;
            // Only the first nAz entries of Az are read, so Az must hold at least nAz values; an
            // entry stays 0 when the PAS type is not handled.
            PAS_fia = new double[nAz];


            normalization(out Coefficient_new, out Angle_new, nFuncNum, Coefficient, CenterAngle, Tolerance,
                        PASType);

            for (int i = 0; i < nAz; i++)
            {
                double b1, b2, c1, c2;
                // Az is in degrees, while MeanAngle is converted from radians. The offset is
                // wrapped, so an azimuth of 170 around a mean of -170 degrees gives -20, not 340.
                b1 = Az[i] - (MeanAngle) * 180 / Math.PI;
                b2 = AngleRefine(b1);
                c1 = Coefficient_new[0];
                c2 = Angle_new[0];

                switch (PASType)
                {
                    case PowerAngularSpectrum.Laplacian:
                        // Laplacian density of the wrapped offset. At zero offset it is c1 /
                        // (sqrt(2) c2), and it falls by a factor of e every c2 / sqrt(2) degrees.
                        PAS_fia[i] = c1 / (Math.Sqrt(2) * c2) * Math.Exp(-Math.Sqrt(2) * Math.Abs(b2) / c2);
                        break;
                    case PowerAngularSpectrum.Gaussian:
                        // Gaussian density with standard deviation c2 degrees, scaled by c1.
                        PAS_fia[i] = c1 / (Math.Sqrt(2 * Math.PI) * c2) * Math.Exp(-0.5 * Math.Pow(b2 / c2, 2));
                        break;
                    case PowerAngularSpectrum.Uniform:
                        // A uniform spectrum has the same value c1 at every azimuth.
                        PAS_fia[i] = c1;
                        break;
                    default:
                        // Other types only print a message, and the entry keeps its initial 0.
                        Console.WriteLine("This PAS Type does not supported!");
                        break;

                }

            }
        }


        //=========Antenna Gain Imbalance============
        public double MIMOAntennaGainCalculation(FadingModelInputEmulator InputEmulator_Copy,
            double[,] NLOSPowerImbalance,
            double[,] LOSPowerImbalance, out double[] ChannelPowerGain)
        {



            //get numbers of Txs and RxS 
            int N_paths_l = InputEmulator_Copy.Channels[0, 0].Paths.Length;
            // Merges the NLOS and LOS imbalance matrices, both laid out [path, Tx-major link],
            // into one power gain per link. Each path is weighted by its share of total power, and
            // each Rician path by its K factor. The per-link values go to ChannelPowerGain and
            // their mean is returned. The path count comes from link [0, 0], so every link needs
            // at least that many paths.
            int numRx, N_tx;

            numRx = InputEmulator_Copy.Channels.GetLength(0);
            N_tx = InputEmulator_Copy.Channels.GetLength(1);

            int N_channel = numRx * N_tx;
            ChannelPowerGain = new double[N_channel];

            double[] path_loss, PathPowerLinear;
            double Rician_Factor;
            double[] AntennaGainImbalance = new double[N_channel];

            int i;
            for (i = 0; i < N_channel; i++)
            {
                AntennaGainImbalance[i] = 0;
            }

            path_loss = new double[N_paths_l];
            PathPowerLinear = new double[N_paths_l];

            double sum_loss = 0;
            int i_path;
            // Path losses in dB are read from link [0, 0] only and applied to every link;
            // 10^(dB/10) turns them into linear power.
            for (i_path = 0; i_path < N_paths_l; i_path++)
            {
                path_loss[i_path] = InputEmulator_Copy.Channels[0, 0].Paths[i_path].Loss;
                PathPowerLinear[i_path] = Math.Pow(10, path_loss[i_path] / 10.0);
                sum_loss = sum_loss + PathPowerLinear[i_path];

            }


            int k;
            // Normalizes the path powers to sum to 1. Losses of 0 and -3 dB give linear powers of
            // 1 and about 0.501, which become about 0.666 and 0.334.
            for (k = 0; k < N_paths_l; k++)
            {
                PathPowerLinear[k] = PathPowerLinear[k] / sum_loss;
            }



            for (k = 0; k < N_paths_l; k++)
            {

                for (i_path = 0; i_path < N_channel; i_path++)
                {

                    // Channel index i_path is Tx-major, tx * numRx + rx, as the columns of the
                    // imbalance matrices passed in, so the link is [i_path % numRx, i_path / numRx].
                    if (InputEmulator_Copy.Channels[i_path % numRx, i_path / numRx].Paths[k].FadingType != FadingType.Rician)
                    {
                        // Non-Rician paths contribute only their NLOS imbalance, weighted by path
                        // power.
                        AntennaGainImbalance[i_path] = NLOSPowerImbalance[k, i_path] * PathPowerLinear[k] + AntennaGainImbalance[i_path];
                    }
                    else
                    {
                        // Converts the Rician factor from dB to linear K, and the path splits into
                        // K / (K + 1) LOS and 1 / (K + 1) NLOS power. A factor of 3 dB gives K of
                        // about 1.995, so about 0.666 LOS and 0.334 NLOS.
                        Rician_Factor = Math.Pow(10, InputEmulator_Copy.Channels[i_path % numRx, i_path / numRx].Paths[k].RicianFactor / 10);
                        AntennaGainImbalance[i_path] = AntennaGainImbalance[i_path] + 1 / (Rician_Factor + 1) * NLOSPowerImbalance[k, i_path] * PathPowerLinear[k] + Rician_Factor / (1 + Rician_Factor) * LOSPowerImbalance[k, i_path] * PathPowerLinear[k];

                    }

                }

            }




            double sum_AntennaGainImbalance;
            double MeanAntennaGainImbalance;

            sum_AntennaGainImbalance = 0;
            int j;
            for (j = 0; j < N_channel; j++)
            {
                sum_AntennaGainImbalance = AntennaGainImbalance[j] + sum_AntennaGainImbalance;
            }


            // Plain average over all links; ChannelPowerGain keeps the individual values in the
            // same Tx-major order.
            MeanAntennaGainImbalance = sum_AntennaGainImbalance / N_channel;

            for (j = 0; j < N_channel; j++)
            {
                ChannelPowerGain[j] = AntennaGainImbalance[j];
            }
            return MeanAntennaGainImbalance;



        }



    }





}
