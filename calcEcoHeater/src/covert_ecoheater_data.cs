using System.Windows.Forms;
using System.Security.Cryptography;

namespace calcEcoHeater
{
	/// <summary>
	/// Working input for one coil calculation. T, RH, x, h and the flows describe the air state
	/// entering the coil.
	/// </summary>
	public struct CoilCalc_inData
	{
		/*Input data*/
		public bool condenserCalculation;	 // för beräkning av kondensor
		public string coilCode; // Specifik koil enl. listan i Global

		public double T;  // Lufttemperaturen [grader C]
		public double RH; // Relativ fuktighet [procent RH]
		/// <summary>
		/// Kilograms of water vapour per kilogram of dry air, not per kilogram of moist air.
		/// </summary>
		public double x;  // Humidity ratio vattenånga [kg h2o/kg torr luft]
		public double x_saturated;
		public double rho;  // Luftens densitet [kg/m^3]
		public double h;   // Luftens entalpi [kJ/{kg torr luft}]
		public double m;   // Luftens massflöde [kg/s]
		public double m_torr;   // Luftens massflöde, endast torr luft [kg/s]
		/// <summary>
		/// Given in m^3/h, while the other structs use m^3/s. Convert the units when copying
		/// between them.
		/// </summary>
		public double V;   // Luftens volymetriska flöde [m^3/h]

		public double V_rho_12; // luftvolymflöde i förångaren, FM_V_rho_12

		public double dischargesuperheat; // överhettning över förångaren
		public double T_evaporation;// FM_T_evaporation;	// kylmedlets förångningstemperatur
		public double suctionsuperheat; // FM_dT_suction; // Sugledningens överhettning 
		public double T_condensation; // FM_T_condensation; // Kondenseringstemperaturen (Antagande VP1-program)
		public double subcooling; // FM_dT_subcooling; // Vätskeledningens underkylning

		/// <summary>
		/// The target capacity is kept apart from the computed result so the two can be compared
		/// during iteration.
		/// </summary>
		public double P_capacityCoilDesired; //, vt_capacity, vtduties		
		public double P_capacityCoilResult; // Beräknad effektavgivning för batteriet  

		public bool vaxel;

		/// <summary>
		/// Sets every field to zero, false or an empty string. The int argument only selects this
		/// constructor.
		/// </summary>
		public CoilCalc_inData(int i)
		{
			condenserCalculation = false;
			coilCode = "";
			T = 0;
			RH = 0;
			x = 0;
			x_saturated = 0;
			rho = 0;
			h = 0;
			m = 0;
			m_torr = 0;
			V = 0;
			V_rho_12 = 0;
			dischargesuperheat = 0;
			T_evaporation = 0;
			suctionsuperheat = 0;
			T_condensation = 0;
			subcooling = 0;
			P_capacityCoilDesired = 0;
			P_capacityCoilResult = 0;
			vaxel = false;
		}
	}

	/// <summary>
	/// Result of one coil iteration step: power, air state and evaporation or condensation
	/// temperature.
	/// </summary>
	public struct CoilIterationResult
	{
		public double P_batteri; // [Kw]
		public double T; // [C]
		public double RH; // [%]
		public double T_forangning_kondensering; 
		public string coilCode;

		public CoilIterationResult(int i)
		{
			P_batteri = 0;
			T = 0; 
			RH = 0; 
			T_forangning_kondensering = 0; 
			coilCode = ""; 
		}
	}

	/// <summary>
	/// Air state used while iterating. Delta_x is the difference between outdoor and inlet moisture
	/// content, and it has to match the required value.
	/// </summary>
	public struct Air
	{
		public double T; // Lufttemperatur
		public double x_saturated_luft; // Mättningsändraskapachen vid inluftens temperatur x_utetemp
		public double x; // Luftens ånghalt vid inluftstemperaturen och inlufts RF
		public double Delta_x; // Ånghaltsdifferens mellan ute och inlufts ånghalt - ska vara lika stor som i krävs
		public double RH; // Luftens relativa fuktighet
		public double h; // Luftens entalpi
		public double rho; // Luftens densitet
		public double m; // Luftens massflöde
		public double m_torr; // Luftens massflöde
		public double V; // Luftens volymflöde, total
		public double V_rho_12;
 
		public Air(int i)
		{
			T = 0; // Lufttemperatur
			x_saturated_luft = 0;
			x = 0; 
			Delta_x = 0; 
			RH = 0; // Luftens relativa fuktighet
			h = 0; // Luftens entalpi
			rho = 0; // Luftens densitet
			m = 0; // Luftens massflöde
			m_torr = 0; 
			V = 0; // Luftens volymflöde, total
			V_rho_12 = 0; 
		}
	}
}
