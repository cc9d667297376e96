namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
    /// <summary>
    /// 主要负责解析符合Antenna Pattern Model Format 描述文件格式的Pattern文件。
    /// </summary>
    /// <remarks>用作为模型输入参数类内部使用</remarks>
    internal class PatternFileParameters
    {
        #region internal variables
        /// <summary>
        /// format
        /// </summary>
        /// <value>数据文件的格式</value>
        public string format;
        /// <summary>
        /// phi_min
        /// </summary>
        /// <value>方位角的最小值</value>
        public double phi_min;
        /// <summary>
        /// phi_max
        /// </summary>
        /// <value>方位角的最大值</value>
        public double phi_max;
        /// <summary>
        /// phi_inc
        /// </summary>
        /// <value>方位角的间距</value>
        public double phi_inc;
        /// <summary>
        /// theta_min
        /// </summary>
        /// <value>仰角的最小值</value>
        public double theta_min;
        /// <summary>
        /// theta_max
        /// </summary>
        /// <value>仰角的最大值</value>
        public double theta_max;
        /// <summary>
        /// theta_inc
        /// </summary>
        /// <value>仰角的间距</value>
        public double theta_inc;
        /// <summary>
        /// complex
        /// </summary>
        /// <value>复数的表示形式</value>
        public string comp;
        /// <summary>
        /// pattern_type
        /// </summary>
        /// <value>场量数据的表述方式（幅度/相位、实部/虚部)</value>
        public string pattern_type;
        /// <summary>
        /// pattern
        /// </summary>
        /// <value>场量数据的幅度表述方式</value>
        public string pattern;
        /// <summary>
        /// magnitude
        /// </summary>
        /// <value>天线方向性图的幅度单位</value>
        /// <remarks> V/sqrt(W) 或者 dB </remarks>
        public string magnitude;
        /// <summary>
        /// direction
        /// </summary>
        /// <value>角度的单位</value>
        /// <remarks> Degree 或者 Radian </remarks>
        public string direction;
        /// <summary>
        /// phase
        /// </summary>
        /// <value>天线方向性图的相位单位</value>
        /// <remarks> Degree 或者 Radian </remarks>
        public string phase;
        /// <summary>
        /// polarization
        /// </summary>
        /// <value>场量的极化分量定义</value>
        public string polarization;
        /// <summary>
        /// NetInputPower
        /// </summary>
        /// <value>天线方向性图的信号功率</value>
        /// <remarks>单位是dbm</remarks>
        public double NetInputPower;
        #endregion internal variables
    } //end of PatternFileParameters
}
