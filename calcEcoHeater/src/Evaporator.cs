/*
 * Finds the evaporation or condensing temperature at which a refrigerant coil delivers a requested
 * capacity, using the native REcalc library for each coil rating. The unit's coil code string is
 * parsed into private fields, which are mapped to the library's integer codes and combined with
 * the air and refrigerant conditions into one input set. CoilIteration then calls the library
 * repeatedly, changing only the saturation temperature by a secant step, until the returned
 * capacity is within 0.1 % of the target or a limit is hit. The parsed fields and coilCodeString
 * are shared state: the code string must be set before getDataFromCoilCode runs, and that must run
 * before the converters read the fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Linq;
using System.Linq.Expressions;

namespace calcEcoHeater
{
    /// <summary>
    /// Holds the parsed coil-code fields between calls. A field the current code does not supply
    /// keeps the value from the previous parse, or its default on first use.
    /// </summary>
    class Evaporator
    {
        /// <summary>
        /// Filled by getDataFromCoilCode from the dot-separated part of the coil code and read by
        /// SetCoilDesignDataUnit. Numeric fields are parsed to int at once, with 0 when parsing
        /// fails; the rest stay as text until they are converted.
        /// </summary>
        int external_diameter;
        int nominal_tube_wall_thickness;
        string tube_material;
        string nominal_fin_thickness;
        string fin_material;
        /// <summary>
        /// Taken from the first two characters of the fin-material field. A first letter of 'X'
        /// sets turboFins to 1, and the second letter picks the fin type in calcFinType.
        /// </summary>
        char fin_material_first_letter;
        char fin_material_last_letter;
        /// <summary>
        /// These stay as text and are parsed only when the coil data is built. Tubes per row and
        /// rows go through stringToint, where a failed parse gives 0, while length and circuits go
        /// through stringToDouble, where it gives -1111.1.
        /// </summary>
        string number_of_tubes_per_row;
        string number_of_rows;
        string length_of_finned_package;
        int fin_spacing;
        string type_of_application;
        string air_flow_orientation;
        string air_flow_direction;
        string number_of_circuits;
        /// <summary>
        /// Subtracted from tubes per row times rows to get the number of unused tubes passed to the
        /// library.
        /// </summary>
        int total_number_of_tubes_used;
        double liquid_header;
        double gas_header;
        string header_configuration;

		/// <summary>
		/// The parameter order and types must match the native export exactly. Most inputs are
		/// doubles, so two swapped arguments still marshal without error but give the library wrong
		/// values. The ref parameters are written back by the library, and the Int32 return value
		/// becomes errCode for the caller.
		/// </summary>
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


        /// <summary>
        /// Public entry point for both evaporators and condensers; condenserCalculation picks
        /// which. errCode holds the return value of the last library call only, because each
        /// iteration overwrites it.
        /// </summary>
        public CoilIterationResult calc_evaporator(CoilCalc_inData coilCalc_inData, InData inData, UnitProperties unit, ref int errCode)
        {
            return CoilIteration(coilCalc_inData, inData, unit, ref errCode);
        }

        /// <summary>
        /// Runs a one-dimensional root search on saturation temperature. The first call uses the
        /// start temperature. The second moves it by 1 K to get a second point. After that, each
        /// step is a secant step from the last two (temperature, capacity) pairs toward
        /// P_capacityCoilDesired. Before every call the temperature is clamped to the allowed band.
        /// </summary>
        private CoilIterationResult CoilIteration(CoilCalc_inData coilCalc_inData, InData inData, UnitProperties unit, ref int errCode)
        {
            CoilIterationResult coilIteration = new CoilIterationResult();
            // tevp holds the temperature from the previous library call, so the secant step can
            // use the difference between the last two temperatures. tevporig keeps the current
            // temperature while tevp is being advanced.
            double prev_P_batteri, tevporig, tevp;
            int it;
            CoilInData dataForCoilCalc_unit;

            // This limit counts library calls. With a value of 1 the loop stops after the first
            // call. With a value below 1, `it == n_iterations_max` never matches, so only the
            // tolerance and stall checks end the loop.
            int n_iterations_max = unit.n_antal_iterationer_max;

            // The library mode follows condenserCalculation: 3 for a condenser, 4 for an evaporator.
            dataForCoilCalc_unit = assembleCoilInData(coilCalc_inData, unit, coilCalc_inData.condenserCalculation, inData.passWordREcalc);
            // Counts library calls starting at 1. The first call is handled apart from the others
            // because only one capacity point exists at that time.
            it = 1;
            // Seeds the search with the temperature given for the coil's role. The library's reply
            // replaces it after the first call.
            if (!coilCalc_inData.condenserCalculation)
            {
                coilIteration.T_forangning_kondensering = coilCalc_inData.T_evaporation;
                tevp = coilCalc_inData.T_evaporation;
            }
            else
            {
                coilIteration.T_forangning_kondensering = coilCalc_inData.T_condensation;
                tevp = coilCalc_inData.T_condensation;
            }

            do
            {
                // Saves the capacity from the previous call as the second secant point. Each call
                // replaces coilIteration with a new object, so this has to be read before the
                // call.
                prev_P_batteri = coilIteration.P_batteri;
                if (!coilCalc_inData.condenserCalculation)
                {
                    // The evaporator clamps run in order: minimum first, then the ceiling of air
                    // inlet minus superheat minus 0.1, then the maximum. A later clamp overrides
                    // an earlier one. With T = 20, superheat 7, min 5 and max 15, a guess of 14 is
                    // pulled down to 12.9.
                    if (coilIteration.T_forangning_kondensering < inData.T_evaporation_min)
                    {
                        coilIteration.T_forangning_kondensering = inData.T_evaporation_min;
                    }

                    if (coilIteration.T_forangning_kondensering > coilCalc_inData.T - coilCalc_inData.suctionsuperheat - 0.1)
                    {
                        coilIteration.T_forangning_kondensering = coilCalc_inData.T - coilCalc_inData.suctionsuperheat - 0.1;
                    }

                    // Applied last, so it wins when the superheat ceiling lies below
                    // T_evaporation_min.
                    if (coilIteration.T_forangning_kondensering > inData.T_evaporation_max)
                    {
                        coilIteration.T_forangning_kondensering = inData.T_evaporation_max;
                    }
                }
                else
                {
                    // A condensing temperature must stay at least subCooling + 0.2 K above the air
                    // inlet temperature. With T = 30 and subCooling 2, a guess of 31 is raised to
                    // 32.2.
                    if (coilCalc_inData.T > coilIteration.T_forangning_kondensering - unit.subCooling - 0.2)
                    {
                        coilIteration.T_forangning_kondensering = coilCalc_inData.T + unit.subCooling + 0.2;
                    }
                }

                // Only this field of the shared input set changes between iterations. Everything
                // else built by assembleCoilInData is reused unchanged.
                dataForCoilCalc_unit.FluidData_input.tEvaporationOrCondensation = coilIteration.T_forangning_kondensering;
                // The result carries the temperature the library reports back, not the one sent.
                // The next step therefore starts from the library's value.
                coilIteration = this.coilCalculation(dataForCoilCalc_unit, ref errCode);

                // After the third call, if the library returns the same temperature as the
                // previous call, the search has stalled and stops. This happens, for example, when
                // a clamp keeps feeding it the same input.
                if (it > 3 && tevp == coilIteration.T_forangning_kondensering)
                {
                    break;
                }

                // Stops as soon as the rated capacity meets the tolerance, so the temperature
                // returned is the one that capacity belongs to.
                if (Math.Abs((coilCalc_inData.P_capacityCoilDesired - coilIteration.P_batteri) / coilCalc_inData.P_capacityCoilDesired) <= 0.001)
                {
                    break;
                }

                // The first call gives only one capacity point, so the temperature is moved by 1 K
                // to get a second one. An evaporator already above the superheat ceiling steps
                // down, and any other evaporator steps up. A condenser always steps down, and the
                // next pass's condenser clamp may lift it again.
                if (it == 1)
                {
                    // Records the first temperature so the next pass can form the secant slope.
                    tevp = coilIteration.T_forangning_kondensering;
                    if (!coilCalc_inData.condenserCalculation)
                    {
                        if (coilIteration.T_forangning_kondensering > coilCalc_inData.T - coilCalc_inData.suctionsuperheat - 0.1)
                        {
                            coilIteration.T_forangning_kondensering = coilIteration.T_forangning_kondensering - 1;
                        }
                        else
                        {
                            coilIteration.T_forangning_kondensering = coilIteration.T_forangning_kondensering + 1;
                        }
                    }
                    else
                    {
                        coilIteration.T_forangning_kondensering = coilIteration.T_forangning_kondensering - 1;
                    }
                }
                else
                {
                    // Saves the current temperature so it becomes the previous point once the step
                    // has been taken.
                    tevporig = coilIteration.T_forangning_kondensering;
                    // Two equal capacities would divide by zero in the secant formula. In that
                    // case the temperature is kept unchanged, and the next pass sends the same
                    // value again.
                    if (coilIteration.P_batteri != prev_P_batteri)
                    {
                        // Secant step with the slope from the last two points. Example: previous 5
                        // °C gave 8, current 6 °C gave 9, target 10. Then 6 + (6 − 5) / (9 − 8) ×
                        // (10 − 9) = 7 °C.
                        coilIteration.T_forangning_kondensering =
                            coilIteration.T_forangning_kondensering + (coilIteration.T_forangning_kondensering - tevp) /
                            (coilIteration.P_batteri - prev_P_batteri) * (coilCalc_inData.P_capacityCoilDesired - coilIteration.P_batteri);
                    }

                    // The current temperature becomes the previous point for the next secant step.
                    tevp = tevporig;
                }

                // Ends the search after the allowed number of calls. The last result is returned
                // even if it misses the tolerance.
                if (it == n_iterations_max)
                {
                    break;
                }

                it++;

            } while (Math.Abs((coilCalc_inData.P_capacityCoilDesired - coilIteration.P_batteri) / coilCalc_inData.P_capacityCoilDesired) > 0.001);

            // Holds the capacity, air outlet state, temperature and coil code from the last
            // library call. A desired capacity of zero makes the tolerance ratio infinite, or NaN
            // when the result is also zero. NaN fails both comparisons, so the loop then ends
            // after the stall or iteration checks, or after one pass.
            return coilIteration;
        }

        /// <summary>
        /// Performs one rating. It copies the prepared inputs into locals, passes their output
        /// slots by ref to the library, and maps five of the returned values into a new result. All
        /// other outputs written by the library stay in these locals and are dropped on return.
        /// </summary>
        private CoilIterationResult coilCalculation(
            CoilInData dataForCoilCalc, ref int errCode)
        {
            CoilIterationResult coilIterationResult = new CoilIterationResult();

            // Every field of the local CoilData struct is assigned before the call, as C# requires
            // before a struct local can be passed by ref or used.
            CoilData coilData_input;
            coilData_input.geometry = dataForCoilCalc.CoilData_input.geometry;
            coilData_input.tubesType = dataForCoilCalc.CoilData_input.tubesType;
            coilData_input.finSpacing = dataForCoilCalc.CoilData_input.finSpacing;
            coilData_input.freeFinSpacing = dataForCoilCalc.CoilData_input.freeFinSpacing;
            coilData_input.finType = dataForCoilCalc.CoilData_input.finType;
            coilData_input.turboFins = dataForCoilCalc.CoilData_input.turboFins;
            coilData_input.headerValue1 = dataForCoilCalc.CoilData_input.headerValue1;
            coilData_input.headerValue2 = dataForCoilCalc.CoilData_input.headerValue2;
            coilData_input.circuitsType = dataForCoilCalc.CoilData_input.circuitsType;
            coilData_input.notUsedTubes = dataForCoilCalc.CoilData_input.notUsedTubes;
            coilData_input.length = dataForCoilCalc.CoilData_input.length;
            coilData_input.height = dataForCoilCalc.CoilData_input.height;
            coilData_input.nRows = dataForCoilCalc.CoilData_input.nRows;
            coilData_input.nCircuits = dataForCoilCalc.CoilData_input.nCircuits;
            coilData_input.headerConfiguration = dataForCoilCalc.CoilData_input.headerConfiguration;
            coilData_input.o_length = dataForCoilCalc.CoilData_input.o_length;
            coilData_input.o_height = dataForCoilCalc.CoilData_input.o_height;
            coilData_input.o_nRows = dataForCoilCalc.CoilData_input.o_nRows;
            coilData_input.o_nCircuits = dataForCoilCalc.CoilData_input.o_nCircuits;
            coilData_input.o_primarySurface = dataForCoilCalc.CoilData_input.o_primarySurface;
            coilData_input.o_secondarySurface = dataForCoilCalc.CoilData_input.o_secondarySurface;
            coilData_input.o_volume = dataForCoilCalc.CoilData_input.o_volume;
            coilData_input.o_weight = dataForCoilCalc.CoilData_input.o_weight;


            DesignData designData_input;
            designData_input.mode = dataForCoilCalc.DesignData_input.mode;
            designData_input.fluid = dataForCoilCalc.DesignData_input.fluid;
            designData_input.fluidSpecification = dataForCoilCalc.DesignData_input.fluidSpecification;
            designData_input.maxAllowFluidPressureDrop = dataForCoilCalc.DesignData_input.maxAllowFluidPressureDrop;
            designData_input.amsl = dataForCoilCalc.DesignData_input.amsl;
            designData_input.foulingFactor = dataForCoilCalc.DesignData_input.foulingFactor;
            designData_input.safetyFactor = dataForCoilCalc.DesignData_input.safetyFactor;
            designData_input.capacity = dataForCoilCalc.DesignData_input.capacity;
            designData_input.percentageDehumidification = dataForCoilCalc.DesignData_input.percentageDehumidification;
            designData_input.airProperties = dataForCoilCalc.DesignData_input.airProperties;
            designData_input.inverse = dataForCoilCalc.DesignData_input.inverse;
            designData_input.timeOutMilliSeconds = dataForCoilCalc.DesignData_input.timeOutMilliSeconds;
            designData_input.checkInput = dataForCoilCalc.DesignData_input.checkInput;
            designData_input.password = dataForCoilCalc.DesignData_input.password;
            designData_input.o_SHF = dataForCoilCalc.DesignData_input.o_SHF;
            designData_input.o_nominalCapacity = dataForCoilCalc.DesignData_input.o_nominalCapacity;
            designData_input.o_maxCapacity = dataForCoilCalc.DesignData_input.o_maxCapacity;
            designData_input.o_warnings = dataForCoilCalc.DesignData_input.o_warnings;

            AirData airData_intput;
            airData_intput.airFlowRate = dataForCoilCalc.AirData_input.airFlowRate;
            airData_intput.airVelocity = dataForCoilCalc.AirData_input.airVelocity;
            airData_intput.airInletTemperature = dataForCoilCalc.AirData_input.airInletTemperature;
            airData_intput.airInletHumidity = dataForCoilCalc.AirData_input.airInletHumidity;
            airData_intput.airOutletTemperature = dataForCoilCalc.AirData_input.airOutletTemperature;
            airData_intput.o_airFlowRate = dataForCoilCalc.AirData_input.o_airFlowRate;
            airData_intput.o_airVelocity = dataForCoilCalc.AirData_input.o_airVelocity;
            airData_intput.o_airInletTemperature = dataForCoilCalc.AirData_input.o_airInletTemperature;
            airData_intput.o_airInletHumidity = dataForCoilCalc.AirData_input.o_airInletHumidity;
            airData_intput.o_airOutletTemperature = dataForCoilCalc.AirData_input.o_airOutletTemperature;
            airData_intput.o_airOutletHumidity = dataForCoilCalc.AirData_input.o_airOutletHumidity;
            airData_intput.o_airPressureDrop = dataForCoilCalc.AirData_input.o_airPressureDrop;
            airData_intput.o_condensedWater = dataForCoilCalc.AirData_input.o_condensedWater;
            airData_intput.o_airPressure = dataForCoilCalc.AirData_input.o_airPressure;
            airData_intput.o_headerPressureDrop = dataForCoilCalc.AirData_input.o_headerPressureDrop;
            airData_intput.o_airMassFlowRate = dataForCoilCalc.AirData_input.o_airMassFlowRate;
            airData_intput.o_inletWaterOnAir = dataForCoilCalc.AirData_input.o_inletWaterOnAir;
            airData_intput.o_outletWaterOnAir = dataForCoilCalc.AirData_input.o_outletWaterOnAir;

            FluidData fluidData_input;
            fluidData_input.fluidInletTemperature = dataForCoilCalc.FluidData_input.fluidInletTemperature;
            fluidData_input.fluidOutletTemperature = dataForCoilCalc.FluidData_input.fluidOutletTemperature;
            fluidData_input.fluidSuperheating = dataForCoilCalc.FluidData_input.fluidSuperheating;
            fluidData_input.fluidSubcooling = dataForCoilCalc.FluidData_input.fluidSubcooling;
            fluidData_input.tEvaporationOrCondensation = dataForCoilCalc.FluidData_input.tEvaporationOrCondensation;
            fluidData_input.fluidFlowRate = dataForCoilCalc.FluidData_input.fluidFlowRate;
            fluidData_input.tCondensation = dataForCoilCalc.FluidData_input.tCondensation;
            fluidData_input.o_fluidInletTemperature = dataForCoilCalc.FluidData_input.o_fluidInletTemperature;
            fluidData_input.o_fluidOutletTemperature = dataForCoilCalc.FluidData_input.o_fluidOutletTemperature;
            fluidData_input.o_fluidSuperheating = dataForCoilCalc.FluidData_input.o_fluidSuperheating;
            fluidData_input.o_fluidSubcooling = dataForCoilCalc.FluidData_input.o_fluidSubcooling;
            fluidData_input.o_tEvaporationOrCondensation = dataForCoilCalc.FluidData_input.o_tEvaporationOrCondensation;
            fluidData_input.o_fluidFlowRate = dataForCoilCalc.FluidData_input.o_fluidFlowRate;
            fluidData_input.o_fluidVelocity = dataForCoilCalc.FluidData_input.o_fluidVelocity;
            fluidData_input.o_fluidPressureDrop = dataForCoilCalc.FluidData_input.o_fluidPressureDrop;
            fluidData_input.o_fluidMassFlowRate = dataForCoilCalc.FluidData_input.o_fluidMassFlowRate;
            fluidData_input.o_inletVaporFraction = dataForCoilCalc.FluidData_input.o_inletVaporFraction;
            fluidData_input.userDefinedFluidName = dataForCoilCalc.FluidData_input.userDefinedFluidName;
            fluidData_input.userDefinedFluidSpecificHeat = dataForCoilCalc.FluidData_input.userDefinedFluidSpecificHeat;
            fluidData_input.userDefinedFluidSpecificWeight = dataForCoilCalc.FluidData_input.userDefinedFluidSpecificWeight;
            fluidData_input.userDefinedFluidViscosity = dataForCoilCalc.FluidData_input.userDefinedFluidViscosity;
            fluidData_input.userDefinedFluidConductivity = dataForCoilCalc.FluidData_input.userDefinedFluidConductivity;
            fluidData_input.o_evaporationOrCondensationPressure = dataForCoilCalc.FluidData_input.o_evaporationOrCondensationPressure;
            fluidData_input.o_reynoldsNumber = dataForCoilCalc.FluidData_input.o_reynoldsNumber;
            fluidData_input.o_fluidSpecificHeat = dataForCoilCalc.FluidData_input.o_fluidSpecificHeat;
            fluidData_input.o_fluidSpecificWeight = dataForCoilCalc.FluidData_input.o_fluidSpecificWeight;
            fluidData_input.o_fluidViscosity = dataForCoilCalc.FluidData_input.o_fluidViscosity;
            fluidData_input.o_fluidConductivity = dataForCoilCalc.FluidData_input.o_fluidConductivity;

            // The library's code and fluid-name outputs go to these local strings. Only the code
            // is used afterwards.
            string vo_code = "";
            string vo_fluidName = "";

            // The return value goes straight into errCode and is not checked here. The outputs are
            // still read after a failed call, so the returned capacity then reflects whatever the
            // library left in the ref slots.
            errCode = DLLv5(
                //funzioni DLLv5 in input: 
                designData_input.mode,
                coilData_input.geometry,
                coilData_input.tubesType,
                coilData_input.finSpacing,
                coilData_input.freeFinSpacing,
                coilData_input.finType,
                coilData_input.turboFins,
                designData_input.fluid,
                designData_input.fluidSpecification,
                coilData_input.headerValue1,
                coilData_input.headerValue2,
                coilData_input.circuitsType,
                coilData_input.notUsedTubes,
                designData_input.maxAllowFluidPressureDrop,
                designData_input.amsl,
                designData_input.foulingFactor,
                designData_input.safetyFactor,
                airData_intput.airFlowRate,
                airData_intput.airVelocity,
                airData_intput.airInletTemperature,
                airData_intput.airInletHumidity,
                airData_intput.airOutletTemperature,
                fluidData_input.fluidInletTemperature,
                fluidData_input.fluidOutletTemperature,
                fluidData_input.fluidSuperheating,
                fluidData_input.fluidSubcooling,
                fluidData_input.tEvaporationOrCondensation,
                fluidData_input.fluidFlowRate,
                fluidData_input.tCondensation,
                designData_input.capacity,
                coilData_input.length,
                coilData_input.height,
                coilData_input.nRows,
                coilData_input.nCircuits,
                coilData_input.headerConfiguration,
                designData_input.percentageDehumidification,
                // funzioni DLLv5 in output 
                ref airData_intput.o_airFlowRate,
                ref airData_intput.o_airVelocity,
                ref airData_intput.o_airInletTemperature,
                ref airData_intput.o_airInletHumidity,
                ref airData_intput.o_airOutletTemperature,
                ref airData_intput.o_airOutletHumidity,
                ref airData_intput.o_airPressureDrop,
                ref designData_input.o_SHF,
                ref airData_intput.o_condensedWater,
                ref fluidData_input.o_fluidInletTemperature,
                ref fluidData_input.o_fluidOutletTemperature,
                ref fluidData_input.o_fluidSuperheating,
                ref fluidData_input.o_fluidSubcooling,
                ref fluidData_input.o_tEvaporationOrCondensation,
                ref fluidData_input.o_fluidFlowRate,
                ref fluidData_input.o_fluidVelocity,
                ref fluidData_input.o_fluidPressureDrop,
                ref designData_input.o_nominalCapacity,
                ref designData_input.o_maxCapacity,
                ref coilData_input.o_length,
                ref coilData_input.o_height,
                ref coilData_input.o_nRows,
                ref coilData_input.o_nCircuits,
                ref coilData_input.o_primarySurface,
                ref coilData_input.o_secondarySurface,
                ref coilData_input.o_volume,
                ref coilData_input.o_weight,
                ref airData_intput.o_airPressure,
                ref airData_intput.o_headerPressureDrop,
                ref airData_intput.o_airMassFlowRate,
                ref fluidData_input.o_fluidMassFlowRate,
                ref airData_intput.o_inletWaterOnAir,
                ref airData_intput.o_outletWaterOnAir,
                ref fluidData_input.o_inletVaporFraction,
                ref vo_code,
                ref vo_fluidName,
                ref fluidData_input.o_evaporationOrCondensationPressure,
                designData_input.password,
                designData_input.airProperties,
                fluidData_input.userDefinedFluidName,
                fluidData_input.userDefinedFluidSpecificHeat,
                fluidData_input.userDefinedFluidSpecificWeight,
                fluidData_input.userDefinedFluidViscosity,
                fluidData_input.userDefinedFluidConductivity,
                designData_input.inverse,
                designData_input.timeOutMilliSeconds,
                ref fluidData_input.o_reynoldsNumber,
                ref designData_input.o_warnings,
                ref fluidData_input.o_fluidSpecificHeat,
                ref fluidData_input.o_fluidSpecificWeight,
                ref fluidData_input.o_fluidViscosity,
                ref fluidData_input.o_fluidConductivity,
                designData_input.checkInput);


            // These five values are the only link between the library call and CoilIteration's
            // search.
            coilIterationResult.coilCode = vo_code;
            // Scales the library's nominal capacity down by 1000 before it is compared with
            // P_capacityCoilDesired. For example, 12500 becomes 12.5.
            coilIterationResult.P_batteri = designData_input.o_nominalCapacity / 1000;
            coilIterationResult.RH = airData_intput.o_airOutletHumidity;
            coilIterationResult.T = airData_intput.o_airOutletTemperature;
            // The search continues from this reported temperature rather than from the one that
            // was sent.
            coilIterationResult.T_forangning_kondensering = fluidData_input.o_tEvaporationOrCondensation;


            return coilIterationResult;
        }

        /// <summary>
        /// Builds the full input set once per search. The coil geometry comes from the unit's coil
        /// code, and the fixed design settings are chosen by the condenser flag. The air and
        /// refrigerant conditions come from coilCalc_inData, and the output fields start at zero.
        /// </summary>
        private CoilInData assembleCoilInData(CoilCalc_inData coilCalc_inData, UnitProperties unit, bool condenser,  string passWordREcalc)
        {
            CoilInData dataForCoilCalc;

            // SetCoilDesignDataUnit parses the coil code and fills the parsed-code fields. It has
            // to run before anything that reads them.
            dataForCoilCalc = new CoilInData();
            dataForCoilCalc.CoilData_input = this.SetCoilDesignDataUnit(unit, condenser);
            dataForCoilCalc.DesignData_input = this.SetCoilDesignData(condenser, passWordREcalc);

            // coilCalc_inData.V is passed through as the air flow rate without conversion.
            dataForCoilCalc.AirData_input.airFlowRate = coilCalc_inData.V;
			dataForCoilCalc.AirData_input.airVelocity = 1000;
			dataForCoilCalc.AirData_input.airInletTemperature = coilCalc_inData.T;
			// Clamps relative humidity into 0..1. For example, 1.3 is sent as 1 and -0.2 is sent
			// as 0.
			if (coilCalc_inData.RH<0)
            {
                dataForCoilCalc.AirData_input.airInletHumidity = 0;
            }
            else if (coilCalc_inData.RH>1)
            {
                dataForCoilCalc.AirData_input.airInletHumidity = 1;
            }
            else
            {
                dataForCoilCalc.AirData_input.airInletHumidity = coilCalc_inData.RH;
            }
            // The air outlet temperature, fluid temperatures and fluid flow rate are sent as zero.
            dataForCoilCalc.AirData_input.airOutletTemperature = 0;

            dataForCoilCalc.FluidData_input.fluidInletTemperature = 0;
            dataForCoilCalc.FluidData_input.fluidOutletTemperature = 0;
            // The saturation temperature and superheat are chosen by condenserCalculation, and
            // library mode by the condenser argument, which CoilIteration sets from it.
            if (coilCalc_inData.condenserCalculation)
            {
                dataForCoilCalc.FluidData_input.tEvaporationOrCondensation = coilCalc_inData.T_condensation;
                dataForCoilCalc.FluidData_input.fluidSuperheating = coilCalc_inData.dischargesuperheat;
            }
            else
            {
                dataForCoilCalc.FluidData_input.tEvaporationOrCondensation = coilCalc_inData.T_evaporation;
                dataForCoilCalc.FluidData_input.fluidSuperheating = coilCalc_inData.suctionsuperheat;
            }
            // Subcooling and tCondensation are passed in both modes. Only the saturation
            // temperature and superheat depend on condenserCalculation.
            dataForCoilCalc.FluidData_input.fluidSubcooling = coilCalc_inData.subcooling;
            dataForCoilCalc.FluidData_input.fluidFlowRate = 0;
            dataForCoilCalc.FluidData_input.tCondensation = coilCalc_inData.T_condensation;
			dataForCoilCalc.FluidData_input.userDefinedFluidSpecificHeat = 0;
			dataForCoilCalc.FluidData_input.userDefinedFluidSpecificWeight = 0;
			dataForCoilCalc.FluidData_input.userDefinedFluidViscosity = 0;
			dataForCoilCalc.FluidData_input.userDefinedFluidConductivity = 0;


            // Clears the string slots on the input set. coilCalculation passes its own empty
            // strings to the library instead.
            dataForCoilCalc.vo_code = "";
            dataForCoilCalc.vo_fluidName = "";
            return dataForCoilCalc;
        }

        /// <summary>
        /// Returns the fixed design settings. Only the mode and the password vary between calls,
        /// and the capacity and output slots start at zero.
        /// </summary>
        private DesignData SetCoilDesignData(bool condenser, string passWordREcalc)
        {
            DesignData designData;

            // The condenser flag decides the library mode, 3 or 4. The rest of the function passes
            // the same constants in both cases.
            if (condenser)
            {
                designData.mode = 3;
            }
            else
            {
                designData.mode = 4;
            }
            designData.fluid = 6;
            designData.fluidSpecification = 0;
            designData.maxAllowFluidPressureDrop = 29000;
            designData.amsl = 0;
            designData.foulingFactor = 0;
            designData.safetyFactor = 0;
            designData.capacity = 0;
            designData.percentageDehumidification = 0.95;
            designData.airProperties = 0;
            designData.inverse = 1;
            designData.timeOutMilliSeconds = 10000;
            designData.checkInput = 0;
            designData.password = passWordREcalc;

            // Output slots are zeroed before they are copied into the locals handed to the library
            // by ref.
            designData.o_SHF = 0;
            designData.o_nominalCapacity = 0;
            designData.o_maxCapacity = 0;
            designData.o_warnings = 0;
            return designData;
        }

        /// <summary>
        /// Turns the unit's coil code into library geometry codes. The code is parsed first, which
        /// also yields the header and turbo-fin values through ref arguments, and then each parsed
        /// field is mapped through its converter.
        /// </summary>
        private CoilData SetCoilDesignDataUnit(UnitProperties unit, bool condenser)
        {
            int headerValue1 = 0;
            int headerValue2 = 0;
            int turboFins = 0;
            CoilData coilData;

            // The parser reads this shared field, so it must be set before the parse call below.
            coilCodeString = unit.evaporatorCode;
            // Fills the instance fields read by every following line. It also writes headerValue1,
            // headerValue2 and turboFins only when the code contains those parts, otherwise they
            // stay 0.
            getDataFromCoilCode(ref headerValue1, ref headerValue2, ref turboFins);

            // Each converter falls back to its default code for any value it does not list, so an
            // unparsed field still produces a valid integer.
            coilData.geometry = convertExternalDiameterToGeometry(external_diameter);
            coilData.tubesType = convertTubeWallThicknessToTubeType(nominal_tube_wall_thickness);
            coilData.finSpacing = convertFinSpacingToNumber(fin_spacing);
            coilData.finType = calcFinType(nominal_fin_thickness, fin_material_last_letter);
			coilData.circuitsType = 3;
            // The unused tube count is the grid size minus the tubes in use. For example, 24 per
            // row × 4 rows − 90 used = 6. Unparsable counts become 0 in this sum.
            coilData.notUsedTubes = stringToint(number_of_tubes_per_row) * stringToint(number_of_rows) - total_number_of_tubes_used;
			coilData.length = stringToDouble(length_of_finned_package);
			// The height is tubes per row times 25, so 24 tubes gives 600. A tube count that fails
			// to parse gives -1111.1 × 25.
			coilData.height = stringToDouble(number_of_tubes_per_row) * 25;
			coilData.nRows = stringToDouble(number_of_rows);
			coilData.nCircuits = stringToDouble(number_of_circuits);
			// Only "L", "T" and "1/3" are recognised. Any other text, or null, gives 0, the same
			// as "L".
			coilData.headerConfiguration = convertHeaderConfiguration(header_configuration);
			coilData.turboFins = turboFins;
			coilData.headerValue1 = headerValue1;
			coilData.headerValue2 = headerValue2;
			coilData.o_length = 0;
            coilData.o_height = 0;
            coilData.o_nRows = 0 ;
            coilData.o_nCircuits = 0;
            coilData.o_primarySurface = 0;
            coilData.o_secondarySurface = 0;
            coilData.o_volume = 0;
            coilData.o_weight = 0;
            coilData.freeFinSpacing = 0;

            return coilData;
        }

        /// <summary>
        /// Maps external diameter to the geometry code. The codes do not follow diameter order: 7
        /// maps to 4 while 8 maps to 3. Unlisted values give 1.
        /// </summary>
        int convertExternalDiameterToGeometry(int in_external_diameter)
        {
			int geometry = 1;
            if(in_external_diameter == 5)
            {
                geometry = 1;
            }
            else if(in_external_diameter == 6)
            {
                geometry = 2;
            }
            else if (in_external_diameter == 8)
            {
                geometry = 3;
            }
            else if (in_external_diameter == 7)
            {
                geometry = 4;
            }
            return geometry;
        }

        /// <summary>
        /// Maps tube wall thickness to tubesType through an exact lookup. Unlisted values,
        /// including 0 from a failed parse, give 1.
        /// </summary>
        int convertTubeWallThicknessToTubeType(int in_nominal_tube_wall_thickness)
        {
			int tubesType = 1;
            if (in_nominal_tube_wall_thickness == 28)
            {
                tubesType = 1;
            }
            else if(in_nominal_tube_wall_thickness == 30)
            {
                tubesType = 2;
            }
            else if(in_nominal_tube_wall_thickness == 35)
            {
                tubesType = 3;
            }
            else if(in_nominal_tube_wall_thickness == 50)
            {
                tubesType = 4;
            }
            else if (in_nominal_tube_wall_thickness == 33)
            {
                tubesType = 5;
            }
            else if (in_nominal_tube_wall_thickness == 36)
            {
                tubesType = 6;
            }
            else if (in_nominal_tube_wall_thickness == 25)
            {
                tubesType = 7;
            }
            else if (in_nominal_tube_wall_thickness == 40)
            {
                tubesType = 8;
            }
            return tubesType;
        }

        /// <summary>
        /// Maps fin spacing to an ordinal code, rising with the value: 16 → 1 up to 60 → 15. For
        /// example, 25 gives 6. Unlisted values give 1.
        /// </summary>
        int convertFinSpacingToNumber(int in_fin_spacing)
        {
            int finSpacing = 1;
            if (in_fin_spacing == 16)
            {
                finSpacing = 1;
            }
            else if (in_fin_spacing == 18)
            {
                finSpacing = 2;
            }
            else if (in_fin_spacing == 20)
            {
                finSpacing = 3;
            }
            else if (in_fin_spacing == 21)
            {
                finSpacing = 4;
            }
            else if (in_fin_spacing == 23)
            {
                finSpacing = 5;
            }
            else if (in_fin_spacing == 25)
            {
                finSpacing = 6;
            }
            else if (in_fin_spacing == 28)
            {
                finSpacing = 7;
            }
            else if (in_fin_spacing == 30)
            {
                finSpacing = 8;
            }
            else if (in_fin_spacing == 32)
            {
                finSpacing = 9;
            }
            else if (in_fin_spacing == 36)
            {
                finSpacing = 10;
            }
            else if (in_fin_spacing == 40)
            {
                finSpacing = 11;
            }
            else if (in_fin_spacing == 42)
            {
                finSpacing = 12;
            }
            else if (in_fin_spacing == 50)
            {
                finSpacing = 13;
            }
            else if (in_fin_spacing == 55)
            {
                finSpacing = 14;
            }
            else if (in_fin_spacing == 60)
            {
                finSpacing = 15;
            }
            return finSpacing;
        }

        /// <summary>
        /// The fin type depends on the parsed thickness and, for thicknesses 10 and 12, on the fin
        /// material's second letter. Unmatched combinations stay 1: for example, thickness 12 with
        /// 'U' gives 1, because only 'L' and 'P' are checked at 12.
        /// </summary>
        int calcFinType(string in_string_nominal_fin_thickness, char in_fin_material_last_letter)
        {
            int finType = 1;
            int nominal_fin_thickness = 0;
            // The thickness arrives as text. A value that fails to parse becomes 0, which matches
            // no branch and gives finType 1.
            nominal_fin_thickness = stringToint(in_string_nominal_fin_thickness);
            if (nominal_fin_thickness == 10)
            {
                if (in_fin_material_last_letter == 'L')  // plain
                {
                    finType = 1;
                }
                else if (in_fin_material_last_letter == 'P') // painted
                {
                    finType = 6;
                }
                else if (in_fin_material_last_letter == 'I') // plain copper
                {
                    finType = 9;
                }
                else if (in_fin_material_last_letter == 'U') // copper painted
                {
                    finType = 10;
                }
                else if (in_fin_material_last_letter == 'S')  // plain stainless steel
                {
                    finType = 11;
                }
            }
            else if (nominal_fin_thickness == 11)
            {
                finType = 2; // 11
            }
            else if(nominal_fin_thickness == 12)
            {
                if (in_fin_material_last_letter == 'L')  // plain
                {
                    finType = 3;
                }
                else if (in_fin_material_last_letter == 'P') // painted
                {
                    finType = 7;
                }
            }
            else if(nominal_fin_thickness == 15)
            {
                finType = 4;  // 15
            }
            else if(nominal_fin_thickness == 18)
            {
                finType = 5;  // 18
            }
            return finType;
        }

        /// <summary>
        /// Maps a numeric header diameter to header codes 1–9 by exact double equality. Any other
        /// value gives 0.
        /// </summary>
        int convertGasHeaderToHeaderValue(double in_gas_header)
        {
            int headerValue = 0;

            if (in_gas_header == 12)
            {
                headerValue = 1;  // 12
            }
            else if (in_gas_header == 16)
            {
                headerValue = 2; // 16
            }
            else if(in_gas_header == 22)
            {
                headerValue = 3;
            }
            else if (in_gas_header == 28)
            {
                headerValue = 4;
            }
            else if (in_gas_header == 35)
            {
                headerValue = 5;
            }
            else if (in_gas_header == 42)
            {
                headerValue = 6;
            }
            else if (in_gas_header == 54)
            {
                headerValue = 7;
            }
            else if (in_gas_header == 76)
            {
                headerValue = 8;
            }
            else if (in_gas_header == 89)
            {
                headerValue = 9;
            }
            return headerValue;
        }

        /// <summary>
        /// The match is exact text, so "76" or "89" are not recognised. Only "76.1" and "88.9"
        /// reach codes 8 and 9, and anything else, including an empty field, gives 10.
        /// </summary>
        int convertHeaderDiameterToHeaderValue(string inputString)
        {
            int headerValue = 0;

            if ( inputString == "12")
            {
                headerValue = 1;  // 12
            }
            else if (inputString == "16")
            {
                headerValue = 2; // 16
            }
            else if (inputString == "22")
            {
                headerValue = 3;
            }
            else if (inputString == "28")
            {
                headerValue = 4;
            }
            else if (inputString == "35")
            {
                headerValue = 5;
            }
            else if (inputString == "42")
            {
                headerValue = 6;
            }
            else if (inputString == "54")
            {
                headerValue = 7;
            }
            else if (inputString == "76.1")
            {
                headerValue = 8;
            }
            else if (inputString == "88.9")
            {
                headerValue = 9;
            }
            else
            {
                headerValue = 10;   // no installed
            }
            return headerValue;
        }

        /// <summary>
        /// Maps the header configuration letter or ratio to the library's numeric code.
        /// </summary>
        int convertHeaderConfiguration(string in_header_configuration)
        {
            int headerConfiguration = 0;
            if(in_header_configuration == "L")
            {
                headerConfiguration = 0;
            }
            else if (in_header_configuration == "T")
            {
                headerConfiguration = 1;
            }
            else if (in_header_configuration == "1/3")
            {
                headerConfiguration = 2;
            }
            return headerConfiguration;
        }

        /// <summary>
        /// Parses with the current culture. Null, empty or non-integer text such as "12.5" all give
        /// 0.
        /// </summary>
        int stringToint(string stringValue)
        {
            int tmp = 0;
            System.Boolean IsNumeric = System.Int32.TryParse(stringValue, out tmp);
            if (!IsNumeric)
            {
                tmp = 0;
            }
            return tmp;
        }

        /// <summary>
        /// Double.TryParse without a culture argument uses the current culture. Under a culture
        /// with a comma decimal separator, "1169.5" fails to parse.
        /// </summary>
        double stringToDouble(string stringValue)
        {
            double tmp = 0;
            System.Boolean IsNumeric = System.Double.TryParse(stringValue, out tmp);
			if (!IsNumeric)
			{
				// The float literal widens to a double close to, but not exactly, -1111.1.
				tmp = -1111.1f;
			}
			return tmp;
        }

        /// <summary>
        /// A single-pass scanner over coilCodeString with two phases. Before the header-pipe
        /// marker, '.' ends a field and advances elementNumber, and '\n' ends a field and resets
        /// the count to 0. After the marker, '/' ends a field and advances the count, and ' ' ends
        /// one without advancing. A field is stored only when a delimiter follows it, so text after
        /// the last delimiter is never stored.
        /// </summary>
        public void getDataFromCoilCode(ref int headerValue1, ref int headerValue2, ref int turboFins)
        {
            string value = null;
            string element = "";
            int numberOfCharacter;
            int iPos = 0;
            int elementNumber = 0;
            bool readingHeaderPipe = false;

            // An empty code skips the loop, so all parsed fields and the ref outputs keep their
            // earlier values.
            numberOfCharacter = coilCodeString.Count();
            for (iPos = 0; iPos < numberOfCharacter; iPos++)
            {
                
                // A field that starts with "R " opens the header-pipe section.
                if (element == "R ")
                {
                    readingHeaderPipe = true;
                    element = "";
                }
                // Once set, header-pipe mode lasts for the rest of the string. elementNumber
                // continues from the value the dotted section reached.
                if (readingHeaderPipe)
                {
                    // Both delimiters store the field. When field 14 holds "35 /", the space
                    // stores 5, and the slash then stores 10 from the empty text that follows it.
                    if ((coilCodeString.ElementAt(iPos) == '/') || (coilCodeString.ElementAt(iPos) == ' '))
                    {
                        value = element.Trim();
                        // Field 14 feeds headerValue2 and field 15 feeds headerValue1. For
                        // example, if this phase starts at 14, "35/28/" gives headerValue2 = 5 and
                        // headerValue1 = 4.
                        if (elementNumber == 14)
                        {
                            headerValue2 = convertHeaderDiameterToHeaderValue(value);
                        }
                        else if (elementNumber == 15)
                        {
                            headerValue1 = convertHeaderDiameterToHeaderValue(value);
                        }
                        // A space does not advance the count, so several space-separated tokens
                        // update the same header value, and the last one wins.
                        if (coilCodeString.ElementAt(iPos) == '/')
                        {
                            elementNumber++;
                        }

                        element = "";
                    }
                    else
                    {
                        element = element + coilCodeString.ElementAt(iPos).ToString();
                    }
                }
                else if ((coilCodeString.ElementAt(iPos) == '.') || (coilCodeString.ElementAt(iPos) == '\n'))
                {
                    value = element.Trim();

                    // Fields numbered above 14 in this phase are dropped.
                    if (elementNumber == 0)
                    {
                        external_diameter = stringToint(value);
                    }
                    else if (elementNumber == 1)
                    {
                        nominal_tube_wall_thickness = stringToint(value);
                    }
                    else if (elementNumber == 2)
                    {
                        tube_material = value;
                    }
                    else if (elementNumber == 3)
                    {
                        nominal_fin_thickness = value;
                    }
                    else if (elementNumber == 4)
                    {
                        fin_material = value;
                        // The fin material field needs at least two characters. Index 1 gives the
                        // fin type letter, and index 0 decides turboFins.
                        fin_material_last_letter = fin_material[1];
                        fin_material_first_letter = fin_material[0];
                        if (fin_material_first_letter == 'X')
                        {
                            turboFins = 1;
                        }
                        else
                        {
                            turboFins = 0;
                        }

                    }
                    else if (elementNumber == 5)
                    {
                        number_of_tubes_per_row = value;
                    }
                    else if (elementNumber == 6)
                    {
                        number_of_rows = value;
                    }
                    else if (elementNumber == 7)
                    {
                        length_of_finned_package = value;
                    }
                    else if (elementNumber == 8)
                    {
                        fin_spacing = stringToint(value);
                    }
                    else if (elementNumber == 9)
                    {
                        type_of_application = value;
                    }
                    else if (elementNumber == 10)
                    {
                        air_flow_orientation = value;
                    }
                    else if (elementNumber == 11)
                    {
                        air_flow_direction = value;
                    }
                    else if (elementNumber == 12)
                    {
                        number_of_circuits = value;
                    }
                    else if (elementNumber == 13)
                    {
                        total_number_of_tubes_used = stringToint(value);
                    }
                    else if (elementNumber == 14)
                    {
                        header_configuration = value;
                    }

                    // The numbering change happens after the field is stored, so a field always
                    // lands under the number it was read with.
                    if( coilCodeString.ElementAt(iPos) == '\n' )
                    {
                        elementNumber = 0;
                    }
                    else if (coilCodeString.ElementAt(iPos) == '.')
                    {
                        elementNumber++;
                    }
                    element = "";
                }
                else
                {
                    // Characters outside any delimiter, including the "R " prefix, build up here
                    // until the next delimiter or the marker check.
                    element = element + coilCodeString.ElementAt(iPos).ToString();
                }
            }
        }

        /// <summary>
        /// Resets a result to zero capacity, temperatures and humidity, and an empty code.
        /// </summary>
        void init_struct_CoilIterationResult(ref CoilIterationResult coilIterationResult)
        {
            coilIterationResult.P_batteri = 0;
            coilIterationResult.T = 0;
            coilIterationResult.RH = 0;
            coilIterationResult.T_forangning_kondensering = 0;
            coilIterationResult.coilCode = "";
        }

        /// <summary>
        /// Set by SetCoilDesignDataUnit and read by getDataFromCoilCode. getDataFromCoilCode is
        /// public, so a direct call parses whatever code was set last, which is empty until the
        /// first calculation.
        /// </summary>
        string coilCodeString = "";

    }
}
