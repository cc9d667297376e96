/*
 * Declares the option sets for configuring a MIMO fading channel: the standard family, link
 * direction, channel mode, correlation and path sources, per-standard scenarios, antenna layouts
 * and patterns, fading and Rayleigh spectrum types, and parameter check, read and write levels. No
 * member has an explicit value, so each member's underlying int is its position counted from zero.
 * Inserting or reordering members shifts the value of every later member.
 */
namespace Agilent.WelvoTix.Apps.Fading.MimoChannelModel
{
	/// <summary>
	/// None sits at position 4, so the default value 0 is MobileWiMax, not None. A zero-initialized
	/// field of this type therefore selects MobileWiMax.
	/// </summary>
	public enum ChannelFadingModel
	{
		
		MobileWiMax,
		
		TGn,
		
		LTE,
		
		DVB,
		
		None,
		
		MultiProbeOTA
	}
	public enum ChannelLinkDirection
	{
		
		Downlink,
		
		Uplink
	}
	public enum ChannelMode
	{
		
		PassThru,
		
		Normal,
		
		Dynamic
	}
	public enum CorrelationSource
	{
		
		FromStandard,
		
		FromCustomAntennaSetup,
		
		CustomCorrelationMatrix
	}
	public enum DvbAntennaConfiguration
	{
		
		UniformLinearArray,
		
		UserSpecified
	}
	public enum DvbAntennaPattern
	{
		
		OmniDirectional,
		
		ThreeSectorAntenna,
		
		SixSectorAntenna,
		
		UserDefine,
		
		Uncorrelated
	}
	public enum DvbScenario
	{
		
		DVBTP1,
		
		DVBHPortableIndoor,
		
		DVBHPortableOutdoor,
		
		DVBTU6,
		
		DVBSFN
	}
	/// <summary>
	/// Unlike ChannelFadingModel, None comes first here, so default(FadingType) is None.
	/// </summary>
	public enum FadingType
	{
		
		None,
		
		Rayleigh,
		
		Rician,
		
		Suzuki
	}
	public enum LteAntennaConfiguration
	{
		
		UniformLinearArray,
		
		UserSpecified
	}
	/// <summary>
	/// Every per-standard antenna pattern enum (Dvb, Lte, MIMOOTA, MobileWiMax, None, Tgn) lists
	/// the same five names in the same order, so their values match; for example, Uncorrelated is 4
	/// in each.
	/// </summary>
	public enum LteAntennaPattern
	{
		
		OmniDirectional,
		
		ThreeSectorAntenna,
		
		SixSectorAntenna,
		
		UserDefine,
		
		Uncorrelated
	}
	public enum LteCorrelationType
	{
		
		FromAntennaConfiguration,
		
		Low,
		
		Medium,
		
		High,
		
		FromMIMOOTAStandard
	}
	public enum LteDopplerType
	{
		
		Low,
		
		Medium,
		
		High
	}
	/// <summary>
	/// The last fifteen names repeat MIMOOTAScenario in the same order but shifted by three. For
	/// example, SCMEMicroLowSpeed is 3 here and 0 there, so converting between the two needs the
	/// name, not a cast of the int.
	/// </summary>
	public enum LteScenario
	{
		
		ExtendedPedestrianA,
		
		ExtendedVehiclarA,
		
		ExtendedTypicalUrban,
		
		SCMEMicroLowSpeed,
		
		SCMEMicroMiddleSpeed,
		
		ModifiedSCMEMicroLowSpeed,
		
		ModifiedSCMEMicroMiddleSpeed,
		
		SCMEMacroLowSpeed,
		
		SCMEMacroMiddleSpeed,
		
		ModifiedWINNERIIOutdoorToIndoor,
		
		SCMEMicroBasedSingleClusterLowSpeedNarrowASAoA,
		
		SCMEMicroBasedSingleClusterLowSpeedWideASAoA,
		
		SCMEMicroBasedSingleClusterMiddleSpeedNarrowASAoA,
		
		SCMEMicroBasedSingleClusterMiddleSpeedWideASAoA,
		
		Uniform2DLowSpeed,
		
		Uniform2DMiddleSpeed,
		
		EPABasedSingleClusterLowSpeed,
		
		EPABasedSingleClusterMiddleSpeed
	}
	public enum MIMOOTAAntennaConfiguration
	{
		
		UniformLinearArray,
		
		UserSpecified
	}
	public enum MIMOOTAAntennaPattern
	{
		
		OmniDirectional,
		
		ThreeSectorAntenna,
		
		SixSectorAntenna,
		
		UserDefine,
		
		Uncorrelated
	}
	public enum MIMOOTAAntennaRotationMode
	{
		
		TxRotation,
		
		RxRotation
	}
	public enum MIMOOTAMultipleProbeAntennaPolarizationDirection
	{
		
		Horizontal,
		
		Vertical
	}
	public enum MIMOOTAMultipleProbeAntennaPolarizationType
	{
		
		SinglePolarization,
		
		DualPolarization
	}
	public enum MIMOOTAMultipleProbeAntennaPositionType
	{
		
		AutoOptimizedSingleCluster,
		
		UniformFullCircle,
		
		UserDefine
	}
	public enum MIMOOTAScenario
	{
		
		SCMEMicroLowSpeed,
		
		SCMEMicroMiddleSpeed,
		
		ModifiedSCMEMicroLowSpeed,
		
		ModifiedSCMEMicroMiddleSpeed,
		
		SCMEMacroLowSpeed,
		
		SCMEMacroMiddleSpeed,
		
		ModifiedWINNERIIOutdoorToIndoor,
		
		SCMEMicroBasedSingleClusterLowSpeedNarrowASAoA,
		
		SCMEMicroBasedSingleClusterLowSpeedWideASAoA,
		
		SCMEMicroBasedSingleClusterMiddleSpeedNarrowASAoA,
		
		SCMEMicroBasedSingleClusterMiddleSpeedWideASAoA,
		
		Uniform2DLowSpeed,
		
		Uniform2DMiddleSpeed,
		
		EPABasedSingleClusterLowSpeed,
		
		EPABasedSingleClusterMiddleSpeed
	}
	/// <summary>
	/// The second member is Beamforming where the other antenna configuration enums have
	/// UserSpecified; both have the value 1.
	/// </summary>
	public enum MobileWiMaxAntennaConfiguration
	{
		
		UniformLinearArray,
		
		Beamforming
	}
	public enum MobileWiMaxAntennaPattern
	{
		
		OmniDirectional,
		
		ThreeSectorAntenna,
		
		SixSectorAntenna,
		
		UserDefine,
		
		Uncorrelated
	}
	/// <summary>
	/// The first four members line up with LteCorrelationType. Value 4 differs: it is
	/// Beamforming_MIMO here and FromMIMOOTAStandard there.
	/// </summary>
	public enum MobileWiMaxCorrelationType
	{
		
		FromAntennaConfiguration,
		
		Low,
		
		Medium,
		
		High,
		
		Beamforming_MIMO
	}
	public enum MobileWiMaxScenario
	{
		
		ITUPedestrianB,
		
		ITUVehicularA,
		
		ITUVehicularAHighSpeedLongDelay
	}
	public enum NoneAntennaConfiguration
	{
		
		UniformLinearArray,
		
		UserSpecified
	}
	public enum NoneAntennaPattern
	{
		
		OmniDirectional,
		
		ThreeSectorAntenna,
		
		SixSectorAntenna,
		
		UserDefine,
		
		Uncorrelated
	}
	public enum ParametersCheckLevel
	{
		
		Basic,
		
		Advance
	}
	/// <summary>
	/// Basic and Advance match ParametersCheckLevel and ParametersWriteLevel at 0 and 1.
	/// GenericTable, at 2, exists only for reading.
	/// </summary>
	public enum ParametersReadLevel
	{
		
		Basic,
		
		Advance,
		
		GenericTable
	}
	public enum ParametersWriteLevel
	{
		
		Basic,
		
		Advance
	}
	public enum PathConfigurationSource
	{
		
		FromStandard,
		
		Custom,
		
		CustomWithCustomClusters
	}
	public enum PowerAngularSpectrum
	{
		
		Laplacian,
		
		Gaussian,
		
		Uniform
	}
	public enum RayleighGenerationMethod
	{
		
		Classical6db,
		
		Classical3db,
		
		Flat,
		
		Rounded,
		
		BellShape,
		
		BellSpike,
		
		JakesClassical,
		
		JakesRounded,
		
		Gaussian
	}
	public enum TgnAntennaConfiguration
	{
		
		UniformLinearArray,
		
		UserSpecified
	}
	public enum TgnAntennaPattern
	{
		
		OmniDirectional,
		
		ThreeSectorAntenna,
		
		SixSectorAntenna,
		
		UserDefine,
		
		Uncorrelated
	}
	/// <summary>
	/// Scenarios A through F take the values 0 through 5.
	/// </summary>
	public enum TgnScenario
	{
		
		A,
		
		B,
		
		C,
		
		D,
		
		E,
		
		F
	}
}
