using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Permissions;

using System.Timers;
using Timer = System.Timers.Timer;

namespace calcEcoHeater
{
	/// <summary>
	/// Bundles every input record for one coil calculation. The structs are value types, so
	/// assigning them copies their fields.
	/// </summary>
	public struct CoilInData
	{
		// In
		public CoilData CoilData_input;
		public DesignData DesignData_input;
		public AirData AirData_input;
		public FluidData FluidData_input;
		public string vo_code;
		public string vo_fluidName;
	}

	// Struct data för ut variabler av varierande typer
	struct OutData
	{
		// Air in Evaporator
		public float tempAirInC;
		public float RhAirInPcnt;
		public float volFlowAirIn_m3PerSec;
		public float humidityAirIn;
		public float densityAirIn_kgPerm3;
		public float enthalpyAirIn;
		public float massFlowUpstreamEvaporator; // Both dry air and humidity content
		public float massFlow_mDry; // Only dry air

		// Evaporation, Condensation and temps inside the unit
		public float tempEvaporation;
		public float tempCondensation;
		public float dTWaterOutTCond; // the temperature of water in was to low for the desired capacity - only a glycol cooled condenser could be used
		public float dischargeSuperheat;

		// Regards to the air through the Evaporator
		public float tempExhaust;
		public float humidityExhaustAir;
		public float enthalpyExhaustAir;
		public float desiredCoolingCapacity_kW; // Asked by customer
		public float compressorCoolingCapacity_kW; // Actual cooling capacity form compressor
		public float COPCooling; // Effect cooling off 

		// Regards to the Compressor and Condenser
		public float compressorElP_kW;
		public float compressorFreqHz; 
		public float heatingCapacity;
		/// <summary>
		/// Negative when the full heating capacity is not reached.
		/// </summary>
		public float heatingDeltaCapacity; // describes if the whole heating capacity is achieved, if not the value will be negative
		public float COPHeating;

		// Regards to the water going to the condenser or from the evaporator
		public float volFlowWater_lPerSec;
		public float tempWaterInC;
		public float tempWaterOutC;
		public float dTWater;
		public float dPWater;
		public float dPAirCoil;

		// Related to the pipe connection
		public int pipeSize;
		public string fuseAndPowersupply; 
		public float finSpacing;
	}

	/// <summary>
	/// This COM-visible dual interface has a fixed GUID. Changing the GUID, or the order or types
	/// of the parameters, breaks COM clients built against it.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("0EFFDE7C-AAB2-4A57-8871-40390FECCDEB")] 
	public interface IEcoHeater
	{
		
		/// <summary>
		/// Runs the full heater calculation. Results come back through the ref parameters, while
		/// warnings, errors, the number of iterations done and whether convergence was reached are
		/// reported separately. Callers should check out_errors and ConvergenceIsReached before
		/// using the output values.
		/// </summary>
		int calc_ecoheater(string passREcalc, string dataPath, string unitType, bool variableWaterFlow,
		float volFlowWater_lPerSec, float tempWaterInC, float dTWater, float waterGlycolPcnt, float tempAirIn,
		float RhAirInPcnt, float volFlowAir_m3PerSec, int maxNbrOfIterations, int minNbrOfIterations,
		ref float out_tempAirInC,  ref float out_RhAirInPcnt, ref float out_volFlowAirIn_m3PerSec, ref float out_humidityAirIn, ref float out_densityAirIn_kgPerm3,
		ref float out_enthalpyAirIn, ref float out_massFlowUpstreamEvaporator, ref float out_massFlow_mDry, ref float out_tempEvaporation, ref float out_tempCondensation,
		ref float out_dTWaterOutTCond,  ref float out_dischargeSuperheat, ref float out_tempExhaust, ref float out_humidityExhaustAir, ref float out_enthalpyExhaustAir, 
		ref float out_desiredCoolingCapacity_kW, ref float out_compressorCoolingCapacity_kW, ref float out_COPCooling, ref float out_compressorElP_kW, ref float out_compressorFreqHz, 
		ref float out_compressorMinFreqHz, ref float out_compressorMaxFreqHz, ref float out_heatingCapacity, ref float out_heatingDeltaCapacity,
		ref float out_COPHeating, ref float out_volFlowWater_lPerSec, ref float out_tempWaterInC, ref float out_tempWaterOutC, ref float out_dTWater, 
		ref float out_dPWater, ref float out_dPAirCoil, ref int out_pipeSize,
		ref int out_warnings,
		ref int out_errors, 
		ref int out_nbrOfIterationsDone,
		ref bool ConvergenceIsReached);
	}



}
