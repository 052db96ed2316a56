using System;
using System.Runtime.InteropServices;

namespace calcEcoHeater
{
	/// <summary>
	/// Operating inputs for a unit. The int argument of the constructor is ignored and only exists
	/// so the constructor can zero every field.
	/// </summary>
	struct InData
	{
		public string passWordREcalc;
		public Boolean variableWaterFlow;
		public float volFlowWater_lPerSec;
		public float tempWaterInC;
		public float dTWater;
		public float waterGlycolPcnt;
		public float tempAirIn;
		public float RhAirInPcnt;
		public float volFlowAir_m3PerSec;
		public string unitType;
		public double eta_compressor;
		public double T_evaporation_start;
		public double T_evaporation_min;
		public double T_evaporation_max;

		public InData (int i)
		{
			passWordREcalc = "";
			variableWaterFlow = false;
			volFlowWater_lPerSec = 0;
			tempWaterInC = 0;
			dTWater = 0;
			waterGlycolPcnt = 0;
			tempAirIn = 0;
			RhAirInPcnt = 0;
			volFlowAir_m3PerSec = 0;
			unitType = "";
			eta_compressor = 0;
			T_evaporation_start = 0;
			T_evaporation_min = 0;
			T_evaporation_max = 0;
		}
    };

    /// <summary>
    /// Coil geometry passed to the library. Fields starting with o_ receive outputs, and the
    /// constructor argument is ignored.
    /// </summary>
    public struct CoilData
	{
		public Int32 geometry;
		public Int32 tubesType;
		public Int32 finSpacing;
		public double freeFinSpacing;
		public Int32 finType;
		public Int32 turboFins;
		public Int32 headerValue1;
		public Int32 headerValue2;
		public Int32 circuitsType;
		public Int32 notUsedTubes;
		public double length;
		public double height;
		public double nRows;
		public double nCircuits;
		public Int32 headerConfiguration;
		public double o_length;
		public double o_height;
		public double o_nRows;
		public double o_nCircuits;
		public double o_primarySurface;
		public double o_secondarySurface;
		public double o_volume;
		public double o_weight;

		public CoilData (int i)
        {
			geometry = 0;
			tubesType = 0;
			finSpacing = 0;
			freeFinSpacing = 0;
			finType = 0;
			turboFins = 0;
			headerValue1 = 0;
			headerValue2 = 0;
			circuitsType = 0;
			notUsedTubes = 0;
			length = 0;
			height = 0;
			nRows = 0;
			nCircuits = 0;
			headerConfiguration = 0;
			o_length = 0;
			o_height = 0;
			o_nRows = 0;
			o_nCircuits = 0;
			o_primarySurface = 0;
			o_secondarySurface = 0;
			o_volume = 0;
			o_weight = 0;
}
    };


    /// <summary>
    /// Holds a second declaration of the same export, used only by the fixed-value test call. Its
    /// signature must stay identical to the one in Evaporator.
    /// </summary>
    public static class RoenEstCalc
	{
		[DllImport("REcalc.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 DLLv5(
		//funzioni DLLv4 in input: 
		Int32 mode,
		Int32 geometry,
		Int32 tubesType,
		Int32 finSpacing,
		double freeFinSpacing,
		Int32 finType,
		Int32 turboFins,
		Int32 fluid,
		double fluidSpecification,
		Int32 headerValue1,
		Int32 headerValue2,
		Int32 circuitsType,
		Int32 notUsedTubes,
		double maxAllowFluidPressureDrop,
		double amsl, 
		double foulingFactor, 
		double safetyFactor, 
		double airFlowRate,
		double airVelocity,
		double airInletTemperature, 
		double airInletHumidity, 
		double airOutletTemperature,
		double fluidInletTemperature,
		double fluidOutletTemperature, 
		double fluidSuperheating,
		double fluidSubcooling,
		double tEvaporationOrCondensation,
		double fluidFlowRate,
		double tCondensation, 
		double capacity,
		double length,
		double height, 
		double nRows, 
		double nCircuits,
		Int32 headerConfiguration,
		double percentageDehumidification,
		// funzioni DLLv5 in output 
		[In, Out]ref double _airFlowRate, 
		[In, Out]ref double _airVelocity, 
		[In, Out]ref double _airInletTemperature, 
		[In, Out]ref double _airInletHumidity, 
		[In, Out]ref double _airOutletTemperature, 
		[In, Out]ref double _airOutletHumidity,
		[In, Out]ref double _airPressureDrop, 
		[In, Out]ref double _SHF, 
		[In, Out]ref double _condensedWater, 
		[In, Out]ref double _fluidInletTemperature, 
		[In, Out]ref double _fluidOutletTemperature,
		[In, Out]ref double _fluidSuperheating, 
		[In, Out]ref double _fluidSubcooling, 
		[In, Out]ref double _tEvaporationOrCondensation, 
		[In, Out]ref double _fluidFlowRate, 
		[In, Out]ref double _fluidVelocity, 
		[In, Out]ref double _fluidPressureDrop,
		[In, Out]ref double _nominalCapacity, 
		[In, Out]ref double _maxCapacity, 
		[In, Out]ref double _length,
		[In, Out]ref double _height,
		[In, Out]ref double _nRows,
		[In, Out]ref double _nCircuits, 
		[In, Out]ref double _primarySurface, 
		[In, Out]ref double _secondarySurface, 
		[In, Out]ref double _volume,
		[In, Out]ref double _weight, 
		[In, Out]ref double _airPressure, 
		[In, Out]ref double _headerPressureDrop, 
		[In, Out]ref double _airMassFlowRate, 
		[In, Out]ref double _fluidMassFlowRate, 
		[In, Out]ref double _inletWaterOnAir, 
		[In, Out]ref double _outletWaterOnAir, 
		[In, Out]ref double _inletVaporFraction,
		[In, Out] ref string _code,
		[In, Out]ref string _fluidName, 
		[In, Out]ref double _evaporationOrCondensationPressure,
		string password, 
		double airProperties, 
		string userDefinedFluidName, 
		double userDefinedFluidSpecificHeat, 
		double userDefinedFluidSpecificWeight, 
		double userDefinedFluidViscosity, 
		double userDefinedFluidConductivity, 
		Int32 inverse, 
		Int32 timeOutMilliSeconds, 
		[In, Out] ref double _reynoldsNumber, 
		[In, Out] ref Int32 _warnings, 
		[In, Out]ref double _fluidSpecificHeat, 
		[In, Out]ref double _fluidSpecificWeight, 
		[In, Out]ref double _fluidViscosity, 
		[In, Out]ref double _fluidConductivity, 
		Int32 checkInput);

		// call to REcalc.dll
		public static int TestCallDllv5()
        {
			// Fixed sample operating point for checking that the DLL loads and responds. The
			// results are only logged and are not returned.
			int mode = 4;
			int geometry = 1;
			int tubesType = 5;
			int finSpacing = 3;
			Double freeFinSpacing = 0;
			int finType = 1;
			int turboFins = 0;
			int fluid = 10;
			Double fluidSpecification = 0;
			int headerValue1 = 4;
			int headerValue2 = 3;
			int circuitsType = 3;
			int notUsedTubes = 0;
			double maxAllowFluidPressureDrop = 29000;
			double amsl = 0;
			double foulingFactor = 0;
			double safetyFactor = 0;
			double airFlowRate = 1.841;
			double airVelocity = 1000;
			double airInletTemperature = 22.9;
			double airInletHumidity = 0.96;
			double airOutletTemperature = 0;
			double fluidInletTemperature = 0;
			double fluidOutletTemperature = 0;
			double fluidSuperheating = 7.0;
			double fluidSubcooling = 2.0;
			double tEvaporationOrCondensation = 12.1;
			double fluidFlowRate = 0;
            double tCondensation = 43.5;
			double capacity = 0;
			double length_inn = 1169;
			double height_inn = 600;
			double nRows_inn = 5;
			double nCircuits_inn = 15;
			int headerConfiguration = 1;
			double percentageDehumidification = 0.95;
			double _airFlowRate = 0;
			double _airVelocity = 0;
			double _airInletTemperature = 0;
			double _airInletHumidity = 0;
			double _airOutletTemperature = 0;
			double _airOutletHumidity = 0;
			double _airPressureDrop = 0;
			double _SHF = 0;
			double _condensedWater = 0;
			double _fluidInletTemperature = 0;
			double _fluidOutletTemperature = 0;
			double _fluidSuperheating = 0;
			double _fluidSubcooling = 0;
			double _tEvaporationOrCondensation = 0;
			double _fluidFlowRate = 0;
			double _fluidVelocity = 0;
			double _fluidPressureDrop = 0;
			double _nominalCapacity = 0;
			double _maxCapacity = 0;
			double _length = 0;
			double _height = 0;
			double _nRows = 0;
			double _nCircuits = 0;
			double _primarySurface = 0;
			double _secondarySurface = 0;
			double _volume = 0;
			double _weight = 0;
			double _airPressure = 0;
			double _headerPressureDrop = 0;
			double _airMassFlowRate = 0;
			double _fluidMassFlowRate = 0;
			double _inletWaterOnAir = 0;
			double _outletWaterOnAir = 0;
			double _inletVaporFraction = 0;
			string _code = "";
			string _fluidName = "";
			double _evaporationOrCondensationPressure = 0;
			string password = "RECALC_PASSWORD_PLACEHOLDER";
			double airProperties = 0;
			string userDefinedFluidName = "";
			double userDefinedFluidSpecificHeat = 0;
			double userDefinedFluidSpecificWeight = 0;
			double userDefinedFluidViscosity = 0;
			double userDefinedFluidConductivity = 0;
			int inverse = 1;
			int timeOutMilliSeconds = 10000;
			double _reynoldsNumber = 0;
			int _warnings = 0;
			double _fluidSpecificHeat = 0;
			double _fluidSpecificWeight = 0;
			double _fluidViscosity = 0;
			double _fluidConductivity = 0;
			int checkInput = 0;

			// Blocks on a modal dialog before the call, so this must run on the UI thread.
			System.Windows.Forms.MessageBox.Show($"RoenEst DLLv5 Input: mode={mode} geometry={geometry} tubesType={tubesType} finSpacing={finSpacing} finType={finType} length={length_inn} height={height_inn} nRows={nRows_inn} nCircuits={nCircuits_inn}");
			Int32 result =  DLLv5(
				//funzioni DLLv5 in input: 
				mode,       // In 4 determina quale funzione si intende usare. 2 serpentina liquido, 3 condensatore ad aria, 4 evaporatore dx, 5 evaporatore ad acqua
				geometry,   // In 1    definisce la geometria della batteria
				tubesType,    // In 5 definisce il tipo di spessore dei tubi (tubi sottili o normali)
				finSpacing,   // In 3 definisce il passo aletta
				freeFinSpacing,	//In 0 usato se si vuole specificare il passo aletta in maniera libera, zero se si usa la scelta fra valori standard
				finType,	// In 1 tipo di aletta normal, counter, oppure coated
				turboFins,		// In 0 aletta liscia oppure turbolenziata. Vale 0 se turbolenziata e 1 se liscia
				fluid,		// In 10 tipo di fluido (R22, R410A ecc)
				fluidSpecification, // In 0 glicol percentage
				headerValue1, // In 4 header pipe penetration nail clearing, prima fila, ossia prima fila a sinistra dell'aria entrante
				headerValue2, // In 3 seconda fila, ossia seconda fila a sinistra dell'aria entrante
				circuitsType,   // In 3    definisce come vengono connessi i circuiti. Assumendo che il pacco alettato sia suddiviso in n circuiti; A primo ultimo circuito uno dall'inizio uno dalla fine, 
								// B raddoppia il giro precedente ossia diventano tre circuiti uno l'ultimo uno dall'inizio poi riparte l'ultimo e su via fino al centro 
								// C ha la stessa logica del precedete 1+2*2+2*4 ...
								// 1 circuit 2 circuits autoadapt 4 circuits auto adapt 8 circuits autoadapt 16 circuits autoadapt 3 circuits autoadapt 4 circuits/... 4 circuits with top distrib and channel intermediate inlet
								// 5 circuits autoadapt 5 circuits/4 circuits and top distributor with channel and intermediate inlet 6 circuits/4 circuits and top distributor with channel and intermediate inlet
								// 7 circuits/4 circuits and top distributor with channel and intermediate inlet 2 circuits/boilers 3 tubes per circuit 2-4-2 opposed circuits autoadapt
								// 2-2-opposed circuits autoadapt 4 reversed cirsuits with top and bottom channels (reversed coils) 6 reversed circuits with top and bottom channels (reversed coils)
				notUsedTubes,   // In 0    definisce il numero di tubi non utilizzati. Nel caso di batterie 3 ranghi/15 circuiti senza lato inferiore il tubo inferiore di destra va specificato come morto.
								// Settando un tubo come morto cambia il numero di circuiti. Ad esempio 3 ranghi 15 circuiti diventano 2 ranghi 13 circuiti. Dato che la funzione considera come input il numero di circuiti anche 
								// 					   questo cambierà 
				maxAllowFluidPressureDrop, // In
				0,      // In  amsl
				foulingFactor,              // In 0    Fattore di sporcamento
				safetyFactor,               // In 0   fattore di sicurezza
				airFlowRate,              // In    Portata d'aria
				airVelocity,             // In      Velocità d'aria
				airInletTemperature,              // In 
				airInletHumidity,              // In 
				airOutletTemperature,              // In  Se condensatore si inserisce la temperatura dell'aria di mandata. Se evaporatore si inserisce la richiesta in Rh
				fluidInletTemperature,              // In
				fluidOutletTemperature,              // In
				fluidSuperheating,              // In
				fluidSubcooling,              // In
				tEvaporationOrCondensation,              // In  Temperatura di evaporazione/condensazione
				fluidFlowRate,              // In 0
				tCondensation,              // In    Solo per condensatore
				capacity,              // In
				length_inn,              // In
				height_inn,              // In  
				nRows_inn,              // In
				nCircuits_inn,              // In              
				headerConfiguration,   // In posizionamento headers. Da 0 a 5.
									   // 0=standard odd. The header for entering air side is on the left, the outlet on the right. The number of rows is odd.
									   // 1=reversed odd. The header for entering air side is on the right, the outlet is on the left. The number of rows is odd.
									   // 2=standard even. The header for entering air side is on the left, the outlet on the right. The number of rows is even.
									   // 3=reversed even. The header for entering air side is on the right, the outlet is on the left. The number of rows is even.  Non disponibile per alcune serpentine
									   // 4=opposed, usata per alcune serpentine  Non disponibile per alcune serpentine
									   // 5=reversed coil, usata per alcune serpentine   Non disponibile per alcune serpentine
				percentageDehumidification,// Percentuale di deumidificazione

				// funzioni DLLv5 in output
				ref _airFlowRate,           // Out    Portata d'aria
				ref _airVelocity,           // Out    velocità d'aria
				ref _airInletTemperature,           // Out    Temperatura Ingresso Aria
				ref _airInletHumidity,           // Out    Umidità Ingresso Aria
				ref _airOutletTemperature,           // Out   Temperatura d'uscita dell'aria:
				ref _airOutletHumidity,           // Out   Umidità d'uscita dell'aria: 
				ref _airPressureDrop,           // Out   Perdita di carico, aria
				ref _SHF,           // Out   Rapporto di calore sensibile in percentuale:
				ref _condensedWater,           // Out   Liquido condensato in l/s
				ref _fluidInletTemperature,           // Out 
				ref _fluidOutletTemperature,           // Out 
				ref _fluidSuperheating,           // Out     
				ref _fluidSubcooling,           // Out     
				ref _tEvaporationOrCondensation,           // Out     
				ref _fluidFlowRate,           // Out     
				ref _fluidVelocity,           // Out     
				ref _fluidPressureDrop,           // Out     
				ref _nominalCapacity,           // Out     
				ref _maxCapacity,           // Out      Potenzialità Massima      
				ref _length,           // Out     Lunghezza scambiatore
				ref _height,           // Out     Altezza scambiatore
				ref _nRows,           // Out     Numero di ranghi scambiatore
				ref _nCircuits,           // Out     Numero di circuiti scambiatore
				ref _primarySurface,           // Out     Superficie primaria scambiatore
				ref _secondarySurface,           // Out     Superficie secondaria scambiatore  
				ref _volume,           // Out     volume
				ref _weight,           // Out     weight
				ref _airPressure,           // Out     airPressure  da non utilizzare
				ref _headerPressureDrop,           // Out     headerPressureDrop
				ref _airMassFlowRate,           // Out     Portata d'aria:
				ref _fluidMassFlowRate,           // Out 
				ref _inletWaterOnAir,           // Out     Acqua in ingresso nell'aria 
				ref _outletWaterOnAir,           // Out     Acqua in uscita nell'aria 
				ref _inletVaporFraction,           // Out    
				ref _code,
				ref _fluidName,
				ref _evaporationOrCondensationPressure,
				password,
				airProperties,
				userDefinedFluidName,
				userDefinedFluidSpecificHeat,
				userDefinedFluidSpecificWeight,
				userDefinedFluidViscosity,
				userDefinedFluidConductivity,
				inverse,
				timeOutMilliSeconds,
				ref _reynoldsNumber,
				ref _warnings,                 // Out     Errori e warnings
				ref _fluidSpecificHeat,           // Out     
				ref _fluidSpecificWeight,           // Out     
				ref _fluidViscosity,           // Out     
				ref _fluidConductivity,           // Out     
				checkInput
                );


			// Only the return code is passed back. Warnings and the code are written to the
			// console.
			Console.WriteLine($"RoenEst DLLv5 res={result} warn={_warnings} code={_code}");
			return result;
		}
	}
}
