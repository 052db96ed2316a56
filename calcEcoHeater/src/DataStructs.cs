using System.Windows.Forms;
using System.Security.Cryptography;

namespace calcEcoHeater
{
	/// <summary>
	/// Input and output record for one design case. Fields prefixed o_ hold results and the rest
	/// hold caller input.
	/// </summary>
	public struct DesignData
	{
		/// <summary>
		/// Only 0 and 1 are described here. The evaporator case is tied to the fluid code being
		/// below 11.
		/// </summary>
		public int mode; // Mode 0 = Condenser; mode 1 = Evaporator, function only valib when fluid.fluid < 11
		/// <summary>
		/// Zero selects water on the evaporator side, and any positive value selects a refrigerant.
		/// </summary>
		public int fluid; // Fluid == 0 -> Water as evaporator fluid, Fluid > 0 -> Refrigerant as evaporator fluid 
		/// <summary>
		/// How this number is read depends on the unit kind: compressor capacity for one and
		/// compressor frequency for the other.
		/// </summary>
		public double fluidSpecification; // Setting of SCR = compressor capacity, VAV = compressor frequency 
		public double maxAllowFluidPressureDrop;
		public double amsl; // Altitude above mean sea level
		public double foulingFactor;
		public double safetyFactor; // Safety factor
		public double capacity; // Desired Capacity of the Evaporator, (Af, No Ventilation AHU)
		public double percentageDehumidification; // Desired Percentage of Dehumidification
		public double airProperties; // Setting of Air properties 0 = "Exhaust Air", 1 = "Supply Air"
		public int inverse;    // 1 Gör en invers beräkning
		/// <summary>
		/// Limits how long a calculation may run, in milliseconds.
		/// </summary>
		public int timeOutMilliSeconds; // Forced stops the calculation after n milliseconds, Disable = 1
		public int checkInput;   // 1 Checks so the program does not cause problem with extream input
		public string password;   // Password for simulation of real operation
		// Output values
		public double o_SHF; // Sensible Heat Fraction
		public double o_nominalCapacity;
		public double o_maxCapacity; // Maximum Capacity of the Evaporator
		public int o_warnings;   // Warnings

		/// <summary>
		/// The int argument only selects this constructor. Every field is set to zero or an empty
		/// string, so callers start from a fully defined value instead of relying on
		/// default(DesignData).
		/// </summary>
		public DesignData(int i)
		{
			mode = 0;
			fluid = 0;
			fluidSpecification = 0; 
			maxAllowFluidPressureDrop = 0;
			amsl = 0;
			foulingFactor = 0;		
			safetyFactor = 0;
			capacity = 0;
			percentageDehumidification = 0;
			airProperties = 0;
			inverse = 0; 
			timeOutMilliSeconds = 0; 
			checkInput = 0; 
			password = "";
			o_SHF = 0;
			o_nominalCapacity = 0;
			o_maxCapacity = 0; 
			o_warnings = 0; 
		}
	}

	/// <summary>
	/// Air-side input and output for the coil. Inputs come first and the o_ fields are filled by
	/// the calculation.
	/// </summary>
	public struct AirData
	{
		public double airFlowRate; //Actual Flow rate, Airflow through the AHU
		public double airVelocity; // Airvelocity trough the AHU
		public double airInletTemperature; // Inlet air temperature [C]
		/// <summary>
		/// Given as a fraction rather than a percentage, as the [-] unit shows.
		/// </summary>
		public double airInletHumidity; // Inlet air humidity [-]

		// Supply Air
		public double airOutletTemperature; // Desired supply air temperature [C]

		// Output Air
		public double o_airFlowRate; // [m^3/s] Actual air flow rate 
		public double o_airVelocity; // [m/s] Air velocity
		public double o_airInletTemperature; // [C] Air temperatur in
		public double o_airInletHumidity; // [-] Humidity upstream of the evaporator before dehumidification
		public double o_airOutletTemperature; 
		public double o_airOutletHumidity; // [-] Humidity downstream of the evaporator coil after dehumidification
		public double o_airPressureDrop; // [Pa] Pressure Drop in the air side of the evaporator
		public double o_condensedWater; // Amount of condensed water on the evaporator

		public double o_airPressure; // Total pressure 
		public double o_headerPressureDrop; // Pressure drop between inlet header and outlet header
		/// <summary>
		/// Includes the water vapour, so it is larger than the dry-air mass flow whenever humidity
		/// is above zero.
		/// </summary>
		public double o_airMassFlowRate; // [kg/s] Mass of dry air in the system plus mass of water as vapor
		public double o_inletWaterOnAir; // [kg/s] Mass of water
		public double o_outletWaterOnAir; // [kg/s] Mass of water


		/// <summary>
		/// Zeroes every field, including the outputs, so values from an earlier run cannot leak
		/// into a new one.
		/// </summary>
		public AirData(int i)
		{
			airFlowRate = 0;
			airVelocity = 0;
			airInletTemperature = 0;
			airInletHumidity = 0;
			
			airOutletTemperature = 0;
			
			o_airFlowRate = 0; 
			o_airVelocity = 0;
			o_airInletTemperature = 0; 
			o_airInletHumidity = 0;
			o_airOutletTemperature = 0;
			o_airOutletHumidity = 0;
			o_airPressureDrop = 0; 
			o_condensedWater = 0; 
			o_airPressure = 0; 
			o_headerPressureDrop = 0; 
			o_airMassFlowRate = 0; 
			o_inletWaterOnAir = 0; 
			o_outletWaterOnAir = 0; 
		}
	}

	/// <summary>
	/// Data for the fluid on the other side of the coil. This is the evaporating or condensing
	/// medium, or the water circuit.
	/// </summary>
	public struct FluidData // Evaporation or condensation fluid
	{
		public double fluidInletTemperature; // Water inlet temperature or desired temperature for condenser [C]
		public double fluidOutletTemperature; // Water outlet temperature or Supply Air temperature for evaporator [C]
		public double fluidSuperheating; // Superheating
		public double fluidSubcooling; // Subcooling
		/// <summary>
		/// One field carries two quantities. Zero means a temperature in C, and a positive value
		/// means a pressure in kPa.
		/// </summary>
		public double tEvaporationOrCondensation; // [C or kPa]Temperature [C] = 0  or Pressure [kPa] > 0 for evaporation and condensation

		public double fluidFlowRate; // Fluid flow rate [l/s]
		/// <summary>
		/// Only takes effect when the inlet temperature is too low for a water-cooled condenser.
		/// </summary>
		public double tCondensation; // [C] Used only when input temperature is to low for a water cooled condenser to be used

		/// <summary>
		/// The user-defined properties below stay at 0 when the fluid is a refrigerant.
		/// </summary>
		public string userDefinedFluidName; // Autodefined by userdefined properties
		// Fluid properties is 0 when fluid is a refrigerant. No user is defined yet
		public double userDefinedFluidSpecificHeat; // Specific heat [J/kg * K]
		public double userDefinedFluidSpecificWeight; // Specific weight [kg/m^3]
		public double userDefinedFluidViscosity; // [kg/(m * s)]
		public double userDefinedFluidConductivity; // [W/(m * K)]
			

		//  Output Fluid
		public double o_fluidInletTemperature; // [C] Inlet water/Air data for condenser
		public double o_fluidOutletTemperature; // [C] Air data for evaporator
		public double o_fluidSuperheating; // [C] 
		public double o_fluidSubcooling; // [C]
		public double o_tEvaporationOrCondensation; // [C or kPa] Evap- Condensation temperature/pressure
		public double o_fluidFlowRate; // [l/s] Heat transfer fluid flow rate
		public double o_fluidVelocity; // [m^2/s] Heat transfer fluid velocity
		public double o_fluidPressureDrop; // [kPa] Caused by friction in the heat exchanger
		public double o_fluidMassFlowRate; // [kg/s] Heat transfer fluid mass flow rate
		public double o_evaporationOrCondensationPressure; // [kPa] Evaporation or Condensation pressure

		public double o_fluidSpecificHeat; // [J/(kg * K)]
		public double o_fluidSpecificWeight; // [kg/m^3]
		public double o_fluidViscosity; // [m/s]
		public double o_fluidConductivity; // [W/(m * K)]
		public double o_reynoldsNumber; // [-]

		/// <summary>
		/// For an evaporator with a refrigerant this is 1 or 0.
		/// </summary>
		public double o_inletVaporFraction; // = 1 or 0 for evaporator with a refrigerant

		/// <summary>
		/// Clears inputs and outputs alike. The fluid name starts as an empty string, not null.
		/// </summary>
		public FluidData(int i)
		{			
			fluidInletTemperature = 0;
			fluidOutletTemperature = 0;	
			fluidSuperheating = 0;
			fluidSubcooling = 0;
			tEvaporationOrCondensation = 0;

			fluidFlowRate = 0; 
			tCondensation = 0;

			userDefinedFluidName = "";
			userDefinedFluidSpecificHeat = 0;
			userDefinedFluidSpecificWeight = 0;
			userDefinedFluidViscosity = 0;
			userDefinedFluidConductivity = 0;

			o_fluidInletTemperature = 0;
			o_fluidOutletTemperature = 0;
			o_fluidSuperheating = 0;
			o_fluidSubcooling = 0;
			o_tEvaporationOrCondensation = 0;
			o_fluidFlowRate = 0;
			o_fluidVelocity = 0;
			o_fluidPressureDrop = 0;
			o_fluidMassFlowRate = 0;
			o_evaporationOrCondensationPressure = 0;
			o_fluidSpecificHeat = 0; 
			o_fluidSpecificWeight = 0; 
			o_fluidViscosity = 0; 
			o_fluidConductivity = 0; 
			o_reynoldsNumber = 0; 
			o_inletVaporFraction = 0;
		}
	}
}
