/*
 * Reads an antenna pattern file and returns two complex field values for each whole azimuth degree
 * from -180 to 179 at one requested elevation. The header is read as keyword/value lines up to
 * end_<parameters>, and its sampling description is checked. The data rows that follow are read
 * into one table, ordered slice by slice in theta. A 2D file is interpolated only in phi over its
 * single slice. Otherwise each azimuth is rotated into the file's (phi, theta) frame, each
 * neighbouring theta slice is interpolated in phi, and the two results are blended linearly in
 * theta. GetOneSlice turns a slice into linear magnitudes and radian phases for PatternInter, and
 * GetSampleNumber sizes the table.
 */
using System;
using System.Globalization;
using System.IO;

namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    /// <summary>
    /// 天线方向图文件解析类
    /// </summary>
    /// <remarks>
    /// 主要负责解析符合"Antenna Model Pattern Format"描述文件格式的Pattern文件。
    /// 解析结果是360个点的天线方向图数据（比如对于方位角为-180到179，间隔为1度的情况）
    /// </remarks>
    public static class AntennaPatternParser
    {
        /// <summary>
        /// 将符合"Antenna Model Pattern Format"描述文件格式的Pattern文件(其中的方位角度/仰角/天线方向图数据)解析出来
        /// </summary>
        /// <param name="FileName"> 天线方向图描述文件的文件名  </param>
        /// <param name="ElevationAngle">独立的调用函数输入的面片角度 </param>
        /// <returns> 360个方位角的天线方向图数据 </returns>
        public static Complex[,] GetPatternData(string FileName, double ElevationAngle)
        {
            // Row i holds azimuth i - 180 degrees. Column 0 comes from the slice's magV/phaV pair
            // and column 1 from its magH/phaH pair.
            Complex[,] PatternData = new Complex[360, 2];
            // Header fields that never appear keep their defaults: 0 for numbers and null for
            // strings. If pattern_type is left null, GetOneSlice fills nothing, so every output
            // stays zero.
            PatternFileParameters pattern_parameters = new PatternFileParameters();
            using StreamReader file_pattern = new StreamReader(File.OpenRead(FileName));
            string line;
            string[] array_strings = new string[1];
            char[] cs_delim = { ' ', ',', '\t' };
            // A missing terminator ends in InvalidDataException instead of a
            // NullReferenceException from Trim on a null line.
            line = file_pattern.ReadLine() ?? throw new InvalidDataException("Pattern file has no end_<parameters> line");
            // The first line is read before the loop and never passed to the switch. Keywords are
            // matched case-insensitively, and values are lowercased for the string comparisons
            // made later. Runs of delimiters count as one.
            while (line.Trim().ToLower() != "end_<parameters>")
            {
                line = file_pattern.ReadLine() ?? throw new InvalidDataException("Pattern file has no end_<parameters> line");
                // A blank line yields no tokens and falls through to the default case. A keyword
                // without a value raises IndexOutOfRangeException, except complex, mag_phase and
                // real_imag, which read only the keyword token.
                array_strings = line.Split(cs_delim, StringSplitOptions.RemoveEmptyEntries);
                switch (array_strings.Length > 0 ? array_strings[0].ToLower() : "")
                {
                    case "format":
                        pattern_parameters.format = array_strings[1].ToLower();
                        break;
                    case "phi_min":
                        // Numbers are parsed with the invariant culture, so the decimal separator
                        // is always a dot; text that is not a number throws FormatException.
                        pattern_parameters.phi_min = Double.Parse(array_strings[1], CultureInfo.InvariantCulture);
                        break;
                    case "phi_max":
                        pattern_parameters.phi_max = Double.Parse(array_strings[1], CultureInfo.InvariantCulture);
                        break;
                    case "phi_inc":
                        pattern_parameters.phi_inc = Double.Parse(array_strings[1], CultureInfo.InvariantCulture);
                        break;
                    case "theta_min":
                        pattern_parameters.theta_min = Double.Parse(array_strings[1], CultureInfo.InvariantCulture);
                        break;
                    case "theta_max":
                        pattern_parameters.theta_max = Double.Parse(array_strings[1], CultureInfo.InvariantCulture);
                        break;
                    case "theta_inc":
                        pattern_parameters.theta_inc = Double.Parse(array_strings[1], CultureInfo.InvariantCulture);
                        break;
                    // These three are flag lines with no value, so the keyword itself is what gets
                    // stored.
                    case "complex":
                        pattern_parameters.comp = array_strings[0].ToLower();
                        break;
                    case "mag_phase":
                        pattern_parameters.pattern_type = array_strings[0].ToLower();
                        break;
                    case "real_imag":
                        pattern_parameters.pattern_type = array_strings[0].ToLower();
                        break;
                    case "pattern":
                        pattern_parameters.pattern = array_strings[1].ToLower();
                        break;
                    case "magnitude":
                        pattern_parameters.magnitude = array_strings[1].ToLower();
                        break;
                    case "direction":
                        pattern_parameters.direction = array_strings[1].ToLower();
                        break;
                    case "phase":
                        pattern_parameters.phase = array_strings[1].ToLower();
                        break;
                    case "polarization":
                        pattern_parameters.polarization = array_strings[1].ToLower();
                        break;
                    case "netinputpower":
                        pattern_parameters.NetInputPower = Double.Parse(array_strings[1], CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                } // switch
            } // while

            //check 1- if it is a 2D pattern data file
            bool path2D_flag = false;
            // Exact equality selects the 2D path. A header with no theta lines leaves both values
            // at 0, so it is treated as 2D.
            if (pattern_parameters.theta_min == pattern_parameters.theta_max)
            {
                path2D_flag = true;
                Console.WriteLine("This file only contains 2D pattern data");
            }
            // The checks here only print a message and parsing continues. An impossible range is
            // rejected later, when GetSampleNumber throws.
            if (pattern_parameters.theta_min > pattern_parameters.theta_max)
            {
                Console.WriteLine("Parameter description error:theta_max should >= theta_min");
            }

            //check 2- check the validity of the azimuth sample description
            if (pattern_parameters.phi_min >= pattern_parameters.phi_max)
            {
                Console.WriteLine("Parameter description error:phi_max should > phi_min");
            }
            if (pattern_parameters.phi_inc <= 0)
            {
                Console.WriteLine("Parameter description error:Phi_inc should > 0");
            }

            //every data line holds six numbers with their delimiters and a line break, i.e. at least 12 bytes
            long max_data_lines = Math.Min(file_pattern.BaseStream.Length / 12 + 1, int.MaxValue);
            // The file-size bound keeps a header with a tiny increment from sizing all_data beyond
            // what the file could hold. The length counts the header too, so the bound is loose.
            int phi_sample_number = GetSampleNumber(pattern_parameters.phi_min, pattern_parameters.phi_max, pattern_parameters.phi_inc, max_data_lines);

            //check 3- check the validity of the elevation sample description
            //and avoid zero input of theta_inc for the 2D-flag reading 
            int theta_sample_number;
            if (path2D_flag)
            {
                // A 2D file has exactly one slice of phi_sample_number rows, and theta_inc is
                // ignored.
                theta_sample_number = 1;
            }
            else
            {
                if (pattern_parameters.theta_inc <= 0)
                {
                    Console.WriteLine("Parameter description error:theta_inc should > 0");
                }
                theta_sample_number = GetSampleNumber(pattern_parameters.theta_min, pattern_parameters.theta_max, pattern_parameters.theta_inc, max_data_lines);
            }

            // The product is formed in long so it cannot overflow int before the comparison;
            // 100000 by 100000 would. Once this check passes, the int product on the next line
            // fits.
            if ((long)theta_sample_number * phi_sample_number > max_data_lines)
            {
                throw new InvalidDataException("Sampling description does not fit the pattern data in the file");
            }

            //List all datas in a file 
            int iTotalLineInFile = theta_sample_number * phi_sample_number;
            int iTotalColumnInFile = 6;
            double[,] all_data = new double[iTotalLineInFile, iTotalColumnInFile];
            int count_line = 0;
            // The first line after the terminator is taken as the first data row. No blank or
            // comment lines are skipped, and a row with fewer than six tokens throws
            // IndexOutOfRangeException.
            line = file_pattern.ReadLine();
            // Rows beyond the expected count are ignored. Missing rows stay zero in all_data.
            while (line != null && count_line < iTotalLineInFile)
            {
                array_strings = line.Split(cs_delim, StringSplitOptions.RemoveEmptyEntries);
                for (int count_col = 0; count_col < iTotalColumnInFile; count_col++)
                {
                    all_data[count_line, count_col] = double.Parse(array_strings[count_col], CultureInfo.InvariantCulture);
                }
                // Only the two angle columns are converted to degrees, so every angle comparison
                // below works in degrees. Phase units are handled separately in GetOneSlice.
                if (pattern_parameters.direction == "radian" || pattern_parameters.direction == "radians")
                {
                    all_data[count_line, 0] = all_data[count_line, 0] * 180 / Math.PI;
                    all_data[count_line, 1] = all_data[count_line, 1] * 180 / Math.PI;
                }
                count_line++;
                line = file_pattern.ReadLine();
            }
            file_pattern.Close();

            //check 4 - check if the number of points match the parameters description
            if (iTotalLineInFile != count_line)
            {
                // A shortfall only prints a warning, and interpolation then uses the zero rows.
                Console.WriteLine("Sampling points number read from file does not match the file description format");
            }


            /*
             * theta_A indicates in total three field components in which E-theta and E-Phi contain V and H polarization records
             * while E_A contains circular ploarization component like Agilent Wireless E6967A script component 
             * and etc.xxx.pln format.Thus the following program:
             *       Get ELEVATION SLICE data for three polarization records
             *       determine the elevation slice number for interpolation
             * Calculate V/H/A(M/P) value for each angle of 360 points
            */
            int decPhiNum;
            double[] decPhi = new double[phi_sample_number];
            double[] decTheta = new double[theta_sample_number];
            for (decPhiNum = 0; decPhiNum < phi_sample_number; decPhiNum++)
            {
                // The phi grid is taken from the first slice and used for every slice. The bracket
                // searches in PatternInter expect it to be ascending.
                decPhi[decPhiNum] = all_data[decPhiNum, 1];
            }
            for (int decThetaNum = 0; decThetaNum < theta_sample_number; decThetaNum++)
            {
                // Each slice's theta is read from its first row, so the searches below also expect
                // decTheta to be ascending.
                decTheta[decThetaNum] = all_data[decThetaNum * phi_sample_number, 0];
            }
            int nELslice = 0;
            // These four buffers are shared by every GetOneSlice call, and each call overwrites
            // them in place.
            double[] magELEV = new double[phi_sample_number];
            double[] magELEH = new double[phi_sample_number];
            double[] phaELEV = new double[phi_sample_number];
            double[] phaELEH = new double[phi_sample_number];
            if (path2D_flag)
            {
                nELslice = 0;
                GetOneSlice(pattern_parameters, all_data, nELslice, phi_sample_number, ref magELEV, ref magELEH, ref phaELEV, ref phaELEH);
                for (int i = 0; i < 360; i++)
                {
                    // i = 0 gives -180 and i = 359 gives 179.
                    decPhiNum = i - 180;
                    PatternData[i, 0] = PatternInter(decPhiNum, phi_sample_number, decPhi, magELEV, phaELEV);
                    PatternData[i, 1] = PatternInter(decPhiNum, phi_sample_number, decPhi, magELEH, phaELEH);
                }
            }
            else
            {
                {
                    double temp_a, temp_b;
                    for (int i = 0; i < 360; i++)
                    {
                        decPhiNum = i - 180;
                        // The azimuth phi and the requested elevation are mapped to a file azimuth
                        // temp_a and polar angle temp_b. With elevation 90, temp_a = phi and
                        // temp_b = 90. With elevation 0 and phi = 30, temp_a = atan2(0.5, 0) = 90
                        // and temp_b = acos(cos 30) = 30.
                        temp_a = Math.Atan2(Math.Sin(decPhiNum * Math.PI / 180), Math.Sin(ElevationAngle * Math.PI / 180) * Math.Cos(decPhiNum * Math.PI / 180));
                        temp_a = temp_a * 180.0 / Math.PI;
                        temp_b = Math.Acos(Math.Cos(decPhiNum * Math.PI / 180) * Math.Cos(ElevationAngle * Math.PI / 180));
                        temp_b = temp_b * 180.0 / Math.PI;
                        // At or beyond either end of the theta grid, the nearest end slice is used
                        // alone, with no blending in theta.
                        if (temp_b <= decTheta[0] || temp_b >= decTheta[theta_sample_number - 1])
                        {
                            if (temp_b <= decTheta[0])
                            {
                                nELslice = 0;
                            }
                            if (temp_b >= decTheta[theta_sample_number - 1])
                            {
                                nELslice = theta_sample_number - 1;
                            }
                            GetOneSlice(pattern_parameters, all_data, nELslice, phi_sample_number, ref magELEV, ref magELEH, ref phaELEV, ref phaELEH);
                            PatternData[i, 0] = PatternInter(temp_a, phi_sample_number, decPhi, magELEV, phaELEV);
                            PatternData[i, 1] = PatternInter(temp_a, phi_sample_number, decPhi, magELEH, phaELEH);
                        }
                        else
                        {
                            Complex E11, E12, E21, E22;
                            double dTh1, dTh2;
                            double E11M, E21M, E11P, E21P, E22M, E22P, E12M, E12P;
                            double Em, Ep;
                            // Finds j with decTheta[j] <= temp_b < decTheta[j + 1]. If no interval
                            // matches, nELslice keeps its previous value.
                            for (int j = 0; j < theta_sample_number - 1; j++)
                            {
                                if (temp_b >= decTheta[j] && temp_b < decTheta[j + 1])
                                {
                                    nELslice = j;
                                    break;
                                }
                            }
                            // E11 and E12 must be taken before the second GetOneSlice call,
                            // because that call overwrites the shared buffers.
                            GetOneSlice(pattern_parameters, all_data, nELslice, phi_sample_number, ref magELEV, ref magELEH, ref phaELEV, ref phaELEH);
                            E11 = PatternInter(temp_a, phi_sample_number, decPhi, magELEV, phaELEV);
                            E12 = PatternInter(temp_a, phi_sample_number, decPhi, magELEH, phaELEH);
                            dTh1 = decTheta[nELslice];
                            GetOneSlice(pattern_parameters, all_data, nELslice + 1, phi_sample_number, ref magELEV, ref magELEH, ref phaELEV, ref phaELEH);
                            E21 = PatternInter(temp_a, phi_sample_number, decPhi, magELEV, phaELEV);
                            E22 = PatternInter(temp_a, phi_sample_number, decPhi, magELEH, phaELEH);
                            dTh2 = decTheta[nELslice + 1];
                            // Blending is done on magnitude and phase rather than on real and
                            // imaginary parts. Atan2 returns phases in -pi to pi.
                            E11M = Math.Sqrt(E11.dReal * E11.dReal + E11.dImag * E11.dImag);
                            E21M = Math.Sqrt(E21.dReal * E21.dReal + E21.dImag * E21.dImag);
                            E11P = Math.Atan2(E11.dImag, E11.dReal);
                            E21P = Math.Atan2(E21.dImag, E21.dReal);
                            // The second phase is moved by a full turn so the two differ by at
                            // most pi. For 170 and -170 degrees, -170 becomes 190, and the
                            // midpoint is 180 instead of 0.
                            if ((E21P - E11P) > Math.PI) E21P = E21P - 2 * Math.PI;
                            else if ((E21P - E11P) < (-Math.PI)) E21P = E21P + 2 * Math.PI;
                            // The weight is (temp_b - dTh1) / (dTh2 - dTh1), from 0 up to but not
                            // including 1. For dTh1 = 30, dTh2 = 40 and temp_b = 33, the weight is
                            // 0.3.
                            Em = E11M + (temp_b - dTh1) / (dTh2 - dTh1) * (E21M - E11M);
                            Ep = E11P + (temp_b - dTh1) / (dTh2 - dTh1) * (E21P - E11P);
                            // The blended magnitude and phase are turned back into a complex
                            // value.
                            PatternData[i, 0] = new Complex(Em * Math.Cos(Ep), Em * Math.Sin(Ep));
                            E12M = Math.Sqrt(E12.dReal * E12.dReal + E12.dImag * E12.dImag);
                            E22M = Math.Sqrt(E22.dReal * E22.dReal + E22.dImag * E22.dImag);
                            E12P = Math.Atan2(E12.dImag, E12.dReal);
                            E22P = Math.Atan2(E22.dImag, E22.dReal);
                            if ((E22P - E12P) > Math.PI) E22P = E22P - 2 * Math.PI;
                            else if ((E22P - E12P) < (-Math.PI)) E22P = E22P + 2 * Math.PI;
                            Em = E12M + (temp_b - dTh1) / (dTh2 - dTh1) * (E22M - E12M);
                            Ep = E12P + (temp_b - dTh1) / (dTh2 - dTh1) * (E22P - E12P);
                            PatternData[i, 1] = new Complex(Em * Math.Cos(Ep), Em * Math.Sin(Ep));
                        }
                    }
                }
            }
            return PatternData;  //用于将数据返还到相关的主调程序
        }
        /// <summary>
        /// 依据PatternFile文件格式解释结论将场量划分为规范的水平垂直偏振组件vm/hm vp/hp（请参见：Antenna Model Pattern Format.pdf)
        /// </summary>
        /// <param name="FileParameter">PatternFileParameters结构体</param>
        /// <param name="patternData">天线方向图数据</param>
        /// <param name="iSlice">选用的分层</param>
        /// <param name="phiNum">相位角抽样的数量</param>
        /// <param name="magV">垂直极化方式的幅度</param>
        /// <param name="magH">水平极化方式的幅度</param>
        /// <param name="phaV">垂直极化方式的相位</param>
        /// <param name="phaH">水平极化方式的相位</param>
        static private void GetOneSlice(PatternFileParameters FileParameter, double[,] patternData, int iSlice, int phiNum, ref double[] magV, ref double[] magH, ref double[] phaV, ref double[] phaH)
        {
            // Slice iSlice covers rows iSlice * phiNum through iSlice * phiNum + phiNum - 1. The
            // arrays must hold at least phiNum elements. If pattern_type is neither mag_phase nor
            // real_imag, the arrays are left as they were.
            if (FileParameter.pattern_type == "mag_phase")
            {
                for (int j = 0; j < phiNum; j++)
                {
                    //pattern definition
                    magV[j] = patternData[iSlice * phiNum + j, 2];
                    // In mag_phase rows, columns 2 and 3 are the two magnitudes and columns 4 and
                    // 5 their phases.
                    magH[j] = patternData[iSlice * phiNum + j, 3];
                    phaV[j] = patternData[iSlice * phiNum + j, 4];
                    phaH[j] = patternData[iSlice * phiNum + j, 5];

                    //magnitude definition
                    if (FileParameter.magnitude == "db")
                    {
                        // A dB value becomes a linear amplitude as 10^(x/20), so -6 dB gives about
                        // 0.501. Any other magnitude unit is used as read.
                        magV[j] = Math.Pow(10, magV[j] / 20);
                        magH[j] = Math.Pow(10, magH[j] / 20);
                    }

                    //phase definition
                    if (FileParameter.phase == "degree" || FileParameter.phase == "degrees")
                    {
                        // Degrees are turned into radians. Any other phase unit is taken as
                        // radians already.
                        phaV[j] = phaV[j] * Math.PI / 180;
                        phaH[j] = phaH[j] * Math.PI / 180;
                    }
                }
            }

            // In real_imag rows, columns 2 and 3 form the first complex value and columns 4 and 5
            // the second. The magnitude and phase keywords have no effect here.
            if (FileParameter.pattern_type == "real_imag")
            {
                for (int j = 0; j < phiNum; j++)
                {
                    //pattern definition
                    magV[j] = Math.Sqrt(patternData[iSlice * phiNum + j, 2] * patternData[iSlice * phiNum + j, 2] + patternData[iSlice * phiNum + j, 3] * patternData[iSlice * phiNum + j, 3]);
                    magH[j] = Math.Sqrt(patternData[iSlice * phiNum + j, 4] * patternData[iSlice * phiNum + j, 4] + patternData[iSlice * phiNum + j, 5] * patternData[iSlice * phiNum + j, 5]);
                    phaV[j] = Math.Atan2(patternData[iSlice * phiNum + j, 3], patternData[iSlice * phiNum + j, 2]);
                    phaH[j] = Math.Atan2(patternData[iSlice * phiNum + j, 5], patternData[iSlice * phiNum + j, 4]);
                }
            }
        }
        /// <summary>
        /// 依据最小值、最大值和间距计算抽样的数量
        /// </summary>
        /// <param name="minValue">最小值</param>
        /// <param name="maxValue">最大值</param>
        /// <param name="increment">间距</param>
        /// <param name="maxSamples">文件能容纳的最大抽样数量</param>
        static private int GetSampleNumber(double minValue, double maxValue, double increment, long maxSamples)
        {
            // The count includes both ends, so min -180, max 179 and inc 1 give 360. A fractional
            // count is truncated, allowing for rounding in the division (0.3 / 0.1 is 2.999...).
            // A zero or NaN increment yields infinity or NaN, which fails the range check and
            // throws.
            double samples = (maxValue - minValue) / increment + 1;
            // The negated test also rejects NaN. Because maxSamples is at most int.MaxValue, the
            // cast below cannot overflow.
            if (!(samples >= 1 && samples <= maxSamples))
            {
                throw new InvalidDataException("Sampling description does not fit the pattern data in the file");
            }
            return (int)(samples + 1e-9);
        }
        /// <summary>
        /// 在相邻的方位角抽样之间对天线方向图的幅度和相位进行线性插值
        /// </summary>
        /// <param name="agl">指定插值用的方位角</param>
        /// <param name="aglNum">方位角抽样的数量</param>
        /// <param name="aglSamp">方位角抽样值</param>
        /// <param name="mag">天线方向图的幅度</param>
        /// <param name="pha">天线方向图的相位</param>
        static private Complex PatternInter(double agl, int aglNum, double[] aglSamp, double[] mag, double[] pha)
        {
            // If no interval matches, iG stays 0 and the first interval is extrapolated.
            int iG = 0;
            // A single shift of one turn brings angles from Atan2 or the azimuth loop toward the
            // sample range. With samples 0 to 359, -90 becomes 270.
            if (agl < aglSamp[0])
            {
                agl += 360.0;
            }
            if (agl > aglSamp[0] + 360.0)
            {
                agl -= 360;
            }
            double a1, a2, b1, b2, g1, g2;
            // An angle from the last sample to the first sample plus 360, both included,
            // interpolates across the wrap, pairing the last sample with the first.
            if (agl >= aglSamp[aglNum - 1] && agl <= (aglSamp[0] + 360.0))
            {
                // With samples -180 to 179 and agl = 179.5, g1 = 179 and g2 = 180, giving weight
                // 0.5. agl = 180 gives weight 1, which is the first sample's value.
                a1 = mag[aglNum - 1];
                a2 = mag[0];
                b1 = pha[aglNum - 1];
                b2 = pha[0];
                g1 = aglSamp[aglNum - 1];
                g2 = aglSamp[0] + 360.0;
            }
            else
            {
                for (int i = 0; i < aglNum - 1; i++)
                {
                    if (agl >= aglSamp[i] && agl < aglSamp[i + 1])
                    {
                        iG = i;
                        break;
                    }
                }
                a1 = mag[iG];
                a2 = mag[iG + 1];
                b1 = pha[iG];
                b2 = pha[iG + 1];
                g1 = aglSamp[iG];
                g2 = aglSamp[iG + 1];
            }

            // The phase is unwrapped as in the theta blend, so the interpolation takes the shorter
            // way around the circle.
            if ((b2 - b1) > Math.PI) b2 = b2 - 2 * Math.PI;
            else if ((b2 - b1) < (-Math.PI)) b2 = b2 + 2 * Math.PI;

            // Magnitude and phase are interpolated linearly with the same weight (agl - g1) / (g2
            // - g1).
            double cm = a1 + (agl - g1) / (g2 - g1) * (a2 - a1);
            double cp = b1 + (agl - g1) / (g2 - g1) * (b2 - b1);

            // The interpolated polar value is returned as real and imaginary parts.
            return new Complex(cm * Math.Cos(cp), cm * Math.Sin(cp));
        }
    } //end of class AntennaPatternParser
} //end of namespace MimoChannelModel
