/*
 * Rates air-to-refrigerant coils, working as condenser or evaporator, for blocks of one to three
 * circuits. For each circuit it finds the condensing or evaporating temperature at which the coil
 * gives a requested power. batteriiteration_kondensor and batteriiteration_forangare split a
 * block's demand over its circuits and call batteriiteration once per circuit, plus once for the
 * whole coil when every circuit is active. batteriiteration runs a stepwise temperature search in
 * which each pass calls either the acms library or the native REcalc.dll entry DLLv5. On the DLL
 * path the coil code text is parsed character by character into instance fields, and SetCoilData
 * then maps those fields onto the DLL's numeric codes. Results pass through instance fields that
 * later calls overwrite, so one instance serves one calculation at a time.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace VarmepumpsDLL {
    /// <summary>
    /// Keeps state between calls: the parsed coil-code fields, the last summary of each block
    /// method, and the last single-coil result. The condenser temperature cap in batteriiteration
    /// reads Batteriiteration.P_batteri on its first pass, while that field still holds the result
    /// of the previous call on this instance.
    /// </summary>
    class Batterimodul {
        // Värden som tolkats ur batterikoden
        private int external_diameter;
        private int nominal_tube_wall_thickness;
        private string tube_material;
        private string nominal_fin_thickness;
        private string fin_material;
        /// <summary>
        /// The "last letter" is read from index 1 of fin_material, not from its final character,
        /// and it selects the fin type in calcFinType. A first letter of 'X' switches turbo fins
        /// on.
        /// </summary>
        private char fin_material_first_letter;
        private char fin_material_last_letter;
        private string number_of_tubes_per_row;
        private string number_of_rows;
        private string length_of_finned_package;
        private int fin_spacing;
        private string type_of_application;
        private string air_flow_orientation;
        private string air_flow_direction;
        private string number_of_circuits;
        /// <summary>
        /// The code subtracts this from tubes per row times rows to give the DLL's count of unused
        /// tubes.
        /// </summary>
        private int total_number_of_tubes_used;
        private double liquid_header;
        private double gas_header;
        private string header_configuration;

        /// <summary>
        /// Summaries returned by the two block methods. Each method resets all five slots on entry
        /// and returns the field's current value at the end.
        /// </summary>
        private Batteriberakningssammanstallning Batteriiteration_kondensor;
        private Batteriberakningssammanstallning Batteriiteration_forangare;
        /// <summary>
        /// Batteriiteration is the running result of the search loop in batteriiteration.
        /// Batteriberakning is filled and returned by both single-calculation methods, so each
        /// single calculation overwrites the previous one.
        /// </summary>
        private Batteriiterationsresultat Batteriiteration;
        private Batteriiterationsresultat Batteriberakning;
        /// <summary>
        /// batteriberakning_MasterSelection passes this by ref to the acms calls and reads back
        /// only the coil code, obtained capacity, outlet humidity and outlet temperature.
        /// </summary>
        private acms.TOutParams ACMS_utdata;

        /// <summary>
        /// Native coil calculation. Arguments match by position, so this list must keep the exact
        /// order and types of the native export. Plain parameters are inputs, ref parameters
        /// receive results, and the int return becomes errCode in batteriberakning. Strings are
        /// marshalled as ANSI and the cdecl calling convention is used.
        /// </summary>
        [DllImport("REcalc.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int DLLv5( int mode, int geometry, int tubesType, int finSpacing, double freeFinSpacing, int finType,
            int turboFins, int fluid, double fluidSpecification, int headerValue1, int headerValue2, int circuitsType,
            int notUsedTubes, double maxAllowFluidPressureDrop, double amsl, double foulingFactor, double safetyFactor,
            double airFlowRate, double airVelocity, double airInletTemperature, double airInletHumidity, double airOutletTemperature,
            double fluidInletTemperature, double fluidOutletTemperature, double fluidSuperheating, double fluidSubcooling,
            double tEvaporationOrCondensation, double fluidFlowRate, double tCondensation, double capacity, double length,
            double height, double nRows, double nCircuits, int headerConfiguration, double percentageDehumidification,
            ref double _airFlowRate, ref double _airVelocity,
            ref double _airInletTemperature, ref double _airInletHumidity, ref double _airOutletTemperature, ref double _airOutletHumidity,
            ref double _airPressureDrop, ref double _SHF, ref double _condensedWater, ref double _fluidInletTemperature,
            ref double _fluidOutletTemperature, ref double _fluidSuperheating, ref double _fluidSubcooling, ref double _tEvaporationOrCondensation,
            ref double _fluidFlowRate, ref double _fluidVelocity, ref double _fluidPressureDrop, ref double _nominalCapacity,
            ref double _maxCapacity, ref double _length, ref double _height, ref double _nRows, ref double _nCircuits, ref double _primarySurface,
            ref double _secondarySurface, ref double _volume, ref double _weight, ref double _airPressure,
            ref double _headerPressureDrop, ref double _airMassFlowRate, ref double _fluidMassFlowRate, ref double _inletWaterOnAir,
            ref double _outletWaterOnAir, ref double _inletVaporFraction, ref string _code, ref string _fluidName, ref double _evaporationOrCondensationPressure,
            string password, double airProperties, string userDefinedFluidName, double userDefinedFluidSpecificHeat, double userDefinedFluidSpecificWeight,
            double userDefinedFluidViscosity, double userDefinedFluidConductivity, int inverse, int timeOutMilliSeconds, ref double _reynoldsNumber,
            ref int _warnings, ref double _fluidSpecificHeat, ref double _fluidSpecificWeight, ref double _fluidViscosity, ref double _fluidConductivity, int checkInput);

        // Beräkna batteriström vid kondensering
        // Input: Batteriberakningsindata - struct med all info som behövs för batteriberäkningar, Data - struct för aktuellt batteriblock, n_kretsar - antal aktiva kretsar i aktuellt blocket(2 el 3)
        // output: Batteriberakningar - Alla resultat från batteriberäkningar vid kondensering
        public Batteriberakningssammanstallning batteriiteration_kondensor(Batteriberakning_indata Batteriberakningsindata, Indata Data, int n_aktiva_kretsar) {  // kondensor

            // Each circuit is rated with its own coil code (Kondensor_1 to Kondensor_3) and its
            // own temperatures from the input. All five slots start from one result built with new
            // Batteriiterationsresultat(1). Slots that a branch does not compute keep that value,
            // apart from the temperatures copied into them.
            Batteriiterationsresultat temp_result = new Batteriiterationsresultat(1);
            Batteriiteration_kondensor.Krets_1 = temp_result;
            Batteriiteration_kondensor.Krets_2 = temp_result;
            Batteriiteration_kondensor.Krets_3 = temp_result;
            Batteriiteration_kondensor.Samtliga_kretsar = temp_result;
            Batteriiteration_kondensor.Totalt = temp_result;

            // ett krets block
            if (Data.n_kretsar == 1) {
                Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                // With a single circuit, the circuit result also serves as block total and as
                // whole-coil result. No separate whole-coil run is made below, because that test
                // needs two or three circuits.
                Batteriiteration_kondensor.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                // batteriiteration reports the temperature it found in T_forangning_kondensering.
                // Copying it into T_kondensering and restoring the circuit's hot-gas superheat is
                // repeated after every circuit run in this method.
                Batteriiteration_kondensor.Krets_1.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                Batteriiteration_kondensor.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                Batteriiteration_kondensor.Totalt = Batteriiteration_kondensor.Krets_1;
                Batteriiteration_kondensor.Samtliga_kretsar = Batteriiteration_kondensor.Krets_1;
            } 

            // två krets block
            else if (Data.n_kretsar == 2) {

                // en krets aktiv
                if (n_aktiva_kretsar == 1) {
                    // Only circuit 1 is rated, at the block's full air flow and full demand.
                    // Circuit 2 is not rated; it only inherits circuit 1's condensing temperature.
                    Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                    temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                    temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                    temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    Batteriiteration_kondensor.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                    Batteriiteration_kondensor.Krets_1.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    Batteriiteration_kondensor.Totalt = Batteriiteration_kondensor.Krets_1;
                    Batteriiteration_kondensor.Krets_2.T_forangning_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_2.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                } 

                // båda kretsar aktiva
                else {
                    // Circuit 2 is rated first, at its maximum power P_max_Krets_2, with the
                    // block's inlet air. Circuit 1 then receives the air leaving circuit 2 and
                    // covers the remaining demand, so on the air side the two circuits are treated
                    // as in series.
                    Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_2;
                    temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_2;
                    temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_2;
                    temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                    temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_max_Krets_2;
                    Batteriiteration_kondensor.Krets_2 = batteriiteration(temp_Batteriberakningsindata, Data, false);

                    Batteriiteration_kondensor.Krets_2.T_kondensering = Batteriiteration_kondensor.Krets_2.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_2.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                    // The input is copied again from the caller's value so that circuit 2's code,
                    // temperatures and P_onskad do not carry over into circuit 1's run.
                    temp_Batteriberakningsindata = Batteriberakningsindata;
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                    // Circuit 1's inlet air is circuit 2's outlet. T is replaced, humidity ratio x
                    // is kept, and RH, enthalpy and density are recomputed from T and x.
                    temp_Batteriberakningsindata.T = Batteriiteration_kondensor.Krets_2.T;
                    temp_Batteriberakningsindata.RH = airData.calcRelHumidity(temp_Batteriberakningsindata.T, temp_Batteriberakningsindata.x);
                    temp_Batteriberakningsindata.h = airData.calcTempAndHumidityToEnthalpy(temp_Batteriberakningsindata.T, temp_Batteriberakningsindata.x);
                    temp_Batteriberakningsindata.rho = airData.calcTempAndHumidityToDensity(temp_Batteriberakningsindata.T, temp_Batteriberakningsindata.x);
                    // Volume flow follows from the unchanged mass flow over the new density; for
                    // example, m 2.4 and rho 1.2 give V 2.0.
                    temp_Batteriberakningsindata.V = temp_Batteriberakningsindata.m / temp_Batteriberakningsindata.rho;
                    temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                    temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                    temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    // Remaining demand for circuit 1, floored at its minimum. P_onskad 20,
                    // P_max_Krets_2 12 and P_min_Krets_1 5 give 8. P_onskad 15 gives 3, which is
                    // not above 5, so 5 is used; the floor can push the total above the request.
                    if (Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2 > Batteriberakningsindata.P_min_Krets_1) {
                        temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2;
                    } else {
                        temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_min_Krets_1;
                    }
                    Batteriiteration_kondensor.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                    Batteriiteration_kondensor.Krets_1.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    // Totalt starts as circuit 1's result, so its outlet air is the air after both
                    // circuits. P_onskad is reset to the block request, and P_batteri becomes the
                    // sum of both circuits.
                    Batteriiteration_kondensor.Totalt = Batteriiteration_kondensor.Krets_1;
                    Batteriiteration_kondensor.Totalt.P_onskad = Batteriberakningsindata.P_onskad;
                    Batteriiteration_kondensor.Totalt.P_batteri = Batteriiteration_kondensor.Krets_1.P_batteri + Batteriiteration_kondensor.Krets_2.P_batteri;
                }
            }

            // tre krets block
            else {

                // en krets aktiv
                if (n_aktiva_kretsar == 1) {
                    // With one of three circuits active, only half the air is treated. Volume,
                    // mass and dry-air mass are halved before circuit 1 is rated.
                    Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V / 2;
                    temp_Batteriberakningsindata.m = Batteriberakningsindata.m / 2;
                    temp_Batteriberakningsindata.m_torr = Batteriberakningsindata.m_torr / 2;
                    temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                    temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                    temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    Batteriiteration_kondensor.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                    Batteriiteration_kondensor.Krets_1.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    // The treated half is mixed with the untreated half by averaging enthalpies at
                    // constant humidity ratio. An inlet h of 30 and a circuit outlet h of 50 give
                    // 40, which is converted back to the block's outlet temperature and RH.
                    double h1 = airData.calcTempAndHumidityToEnthalpy(Batteriiteration_kondensor.Krets_1.T, Batteriberakningsindata.x);
                    double h2 = (h1 + Batteriberakningsindata.h) / 2;
                    Batteriiteration_kondensor.Totalt = Batteriiteration_kondensor.Krets_1;
                    Batteriiteration_kondensor.Totalt.T = airData.calcEnthalpyAndHumidityToTemp(h2, Batteriberakningsindata.x);
                    Batteriiteration_kondensor.Totalt.RH = airData.calcRelHumidity(Batteriiteration_kondensor.Totalt.T, Batteriberakningsindata.x);
                    // Circuits 2 and 3 are not rated; they only inherit circuit 1's condensing
                    // temperature.
                    Batteriiteration_kondensor.Krets_2.T_forangning_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_3.T_forangning_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_2.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_3.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                }

                // två aktiva kretsar
                else if (n_aktiva_kretsar == 2) {
                    // Circuit 2 is rated first at P_max_Krets_2 with the full inlet flow. Circuit
                    // 1 then takes circuit 2's outlet air at half mass flow and covers the rest of
                    // the demand.
                    Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_2;
                    temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_2;
                    temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_2;
                    temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                    temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_max_Krets_2;
                    Batteriiteration_kondensor.Krets_2 = batteriiteration(temp_Batteriberakningsindata, Data, false);

                    Batteriiteration_kondensor.Krets_2.T_kondensering = Batteriiteration_kondensor.Krets_2.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_2.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                    temp_Batteriberakningsindata = Batteriberakningsindata;
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                    temp_Batteriberakningsindata.T = Batteriiteration_kondensor.Krets_2.T;
                    temp_Batteriberakningsindata.RH = airData.calcRelHumidity(temp_Batteriberakningsindata.T, temp_Batteriberakningsindata.x);
                    temp_Batteriberakningsindata.rho = airData.calcTempAndHumidityToDensity(temp_Batteriberakningsindata.T, temp_Batteriberakningsindata.x);
                    temp_Batteriberakningsindata.h = airData.calcTempAndHumidityToEnthalpy(temp_Batteriberakningsindata.T, Batteriberakningsindata.x);
                    // Mass flows are halved before V is derived, so V is half the mass flow over
                    // the density at circuit 2's outlet temperature.
                    temp_Batteriberakningsindata.m = Batteriberakningsindata.m / 2;
                    temp_Batteriberakningsindata.m_torr = Batteriberakningsindata.m_torr / 2;
                    temp_Batteriberakningsindata.V = temp_Batteriberakningsindata.m / temp_Batteriberakningsindata.rho;
                    temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                    temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                    temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    // Same floor rule as the two-circuit block. Circuit 1 gets P_onskad minus
                    // P_max_Krets_2, or P_min_Krets_1 when that difference is not larger.
                    if (Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2 > Batteriberakningsindata.P_min_Krets_1) {
                        temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2;
                    } else {
                        temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_min_Krets_1;
                    }
                    Batteriiteration_kondensor.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                    Batteriiteration_kondensor.Krets_1.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    // Block outlet enthalpy is the mean of the circuit 1 and circuit 2 outlet
                    // enthalpies; for example, 48 and 44 give 46. It is turned back into a
                    // temperature at the inlet humidity ratio.
                    double h1 = airData.calcTempAndHumidityToEnthalpy(Batteriiteration_kondensor.Krets_1.T, Batteriberakningsindata.x);
                    double h2 = airData.calcTempAndHumidityToEnthalpy(Batteriiteration_kondensor.Krets_2.T, Batteriberakningsindata.x);
                    double h = (h1 + h2) / 2;
                    Batteriiteration_kondensor.Totalt = Batteriiteration_kondensor.Krets_1;
                    Batteriiteration_kondensor.Totalt.T = airData.calcEnthalpyAndHumidityToTemp(h, Batteriberakningsindata.x);
                    Batteriiteration_kondensor.Totalt.RH = airData.calcRelHumidity(Batteriiteration_kondensor.Totalt.T, Batteriberakningsindata.x);
                    Batteriiteration_kondensor.Totalt.P_onskad = Batteriberakningsindata.P_onskad;
                    // Total power is the sum of the two rated circuits. Circuit 3 is not rated and
                    // only receives circuit 1's condensing temperature.
                    Batteriiteration_kondensor.Totalt.P_batteri = Batteriiteration_kondensor.Krets_1.P_batteri + Batteriiteration_kondensor.Krets_2.P_batteri;
                    Batteriiteration_kondensor.Krets_3.T_forangning_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_3.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                }

                // tre aktiva kretsar
                else {
                    // With all three circuits active, circuit 2 runs first on the full inlet air
                    // at P_max_Krets_2. Circuits 1 and 3 then each see circuit 2's outlet air at
                    // half mass flow.
                    Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_2;
                    temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_2;
                    temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_2;
                    temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                    temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_max_Krets_2;
                    Batteriiteration_kondensor.Krets_2 = batteriiteration(temp_Batteriberakningsindata, Data, false);

                    Batteriiteration_kondensor.Krets_2.T_kondensering = Batteriiteration_kondensor.Krets_2.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_2.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                    temp_Batteriberakningsindata = Batteriberakningsindata;
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                    temp_Batteriberakningsindata.T = Batteriiteration_kondensor.Krets_2.T;
                    temp_Batteriberakningsindata.RH = airData.calcRelHumidity(temp_Batteriberakningsindata.T, temp_Batteriberakningsindata.x);
                    temp_Batteriberakningsindata.h = airData.calcTempAndHumidityToEnthalpy(temp_Batteriberakningsindata.T, temp_Batteriberakningsindata.x);
                    temp_Batteriberakningsindata.rho = airData.calcTempAndHumidityToDensity(temp_Batteriberakningsindata.T, temp_Batteriberakningsindata.x);
                    temp_Batteriberakningsindata.m = Batteriberakningsindata.m / 2;
                    temp_Batteriberakningsindata.m_torr = Batteriberakningsindata.m_torr / 2;
                    temp_Batteriberakningsindata.V = temp_Batteriberakningsindata.m / temp_Batteriberakningsindata.rho;
                    temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                    temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                    temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    // Circuit 1 covers what remains after circuits 2 and 3 run at their maxima,
                    // floored at P_min_Krets_1. P_onskad 30, maxima 12 and 10, and minimum 5 give
                    // 8; a remainder not above 5 gives 5.
                    if (Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2 - Batteriberakningsindata.P_max_Krets_3 > Batteriberakningsindata.P_min_Krets_1) {
                        temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2 - Batteriberakningsindata.P_max_Krets_3;
                    } else {
                        temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_min_Krets_1;
                    }
                    Batteriiteration_kondensor.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                    Batteriiteration_kondensor.Krets_1.T_kondensering = Batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                    // Circuit 3 reuses circuit 1's prepared input, with the same air state, half
                    // flow and circuit-1 temperatures. Only the coil code and the target
                    // P_max_Krets_3 change.
                    Batteriberakning_indata temp_Batteriberakningsindata_krets3 = temp_Batteriberakningsindata;
                    temp_Batteriberakningsindata_krets3.batterikod = Data.Kondensor_3;
                    temp_Batteriberakningsindata_krets3.P_onskad = Batteriberakningsindata.P_max_Krets_3;
                    Batteriiteration_kondensor.Krets_3 = batteriiteration(temp_Batteriberakningsindata_krets3, Data, false);

                    Batteriiteration_kondensor.Krets_3.T_kondensering = Batteriiteration_kondensor.Krets_3.T_forangning_kondensering;
                    Batteriiteration_kondensor.Krets_3.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_3;
                    // Block outlet is the enthalpy mean of the two half-flow circuits 1 and 3.
                    // Here only T, RH, P_onskad and P_batteri of Totalt are written; its other
                    // fields keep the values set on entry. When the block has three circuits, the
                    // whole-coil run below replaces this Totalt.
                    double h1 = airData.calcTempAndHumidityToEnthalpy(Batteriiteration_kondensor.Krets_1.T, Batteriberakningsindata.x);
                    double h3 = airData.calcTempAndHumidityToEnthalpy(Batteriiteration_kondensor.Krets_3.T, Batteriberakningsindata.x);
                    double h = (h1 + h3) / 2;
                    Batteriiteration_kondensor.Totalt.T = airData.calcEnthalpyAndHumidityToTemp(h, Batteriberakningsindata.x);
                    Batteriiteration_kondensor.Totalt.RH = airData.calcRelHumidity(Batteriiteration_kondensor.Totalt.T, Batteriberakningsindata.x);
                    Batteriiteration_kondensor.Totalt.P_onskad = Batteriberakningsindata.P_onskad;
                    // Power is summed over all three circuits.
                    Batteriiteration_kondensor.Totalt.P_batteri = Batteriiteration_kondensor.Krets_1.P_batteri + Batteriiteration_kondensor.Krets_2.P_batteri + Batteriiteration_kondensor.Krets_3.P_batteri;
                }
            }

            // aktiva kretsars sammanlagda effekt
            if (n_aktiva_kretsar == 2 && Data.n_kretsar == 2 || n_aktiva_kretsar == 3 && Data.n_kretsar == 3) {
                // Runs only when every circuit of a two- or three-circuit block is active. The
                // whole coil, coded Data.Kondensor, is rated at the full request with circuit 1's
                // temperatures, and its result replaces Totalt.
                Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                temp_Batteriberakningsindata.batterikod = Data.Kondensor;
                temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                Batteriiteration_kondensor.Samtliga_kretsar = batteriiteration(temp_Batteriberakningsindata, Data, false);
                Batteriiteration_kondensor.Samtliga_kretsar.T_kondensering = Batteriiteration_kondensor.Samtliga_kretsar.T_forangning_kondensering;
                Batteriiteration_kondensor.Samtliga_kretsar.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                Batteriiteration_kondensor.Totalt = Batteriiteration_kondensor.Samtliga_kretsar;
                // Each circuit's condensing temperature is raised to at least the whole-coil
                // value: a circuit at 38 with the whole coil at 40 becomes 40. Higher circuit
                // values are kept.
                if (Batteriiteration_kondensor.Krets_1.T_kondensering < Batteriiteration_kondensor.Samtliga_kretsar.T_kondensering) {
                    Batteriiteration_kondensor.Krets_1.T_kondensering = Batteriiteration_kondensor.Samtliga_kretsar.T_kondensering;
                }
                if (Batteriiteration_kondensor.Krets_2.T_kondensering < Batteriiteration_kondensor.Samtliga_kretsar.T_kondensering) {
                    Batteriiteration_kondensor.Krets_2.T_kondensering = Batteriiteration_kondensor.Samtliga_kretsar.T_kondensering;
                }
                if (Batteriiteration_kondensor.Krets_3.T_kondensering < Batteriiteration_kondensor.Samtliga_kretsar.T_kondensering) {
                    Batteriiteration_kondensor.Krets_3.T_kondensering = Batteriiteration_kondensor.Samtliga_kretsar.T_kondensering;
                }
            }
            // Returns the current value of the instance field, which the next call on this
            // instance resets and refills.
            return Batteriiteration_kondensor;
        }

        // Beräkna batteriström i förångare och kondensor
        // Input: Batteriberakningsindata - struct med all info som behövs för batteriberäkningar, Data - struct för aktuellt batteriblock,
        //         n_aktiva_kretsar - antal aktiva kretsar i aktuellt blocket(1, 2 el 3)
        // output: Batteriberakningar - Alla resultat från batteriberäkningar vid förångning
        public Batteriberakningssammanstallning batteriiteration_forangare(Batteriberakning_indata Batteriberakningsindata, Indata Data, int n_aktiva_kretsar, bool Forangare) {  // aggregate
            // Same summary structure as batteriiteration_kondensor, for evaporator codes
            // (Forangare true) or condenser codes. Here the circuits share the inlet air in
            // parallel. Each circuit gets a share of the volume flow in proportion to its tube
            // count, and the air temperature is never replaced between circuits. The tests on 1, 2
            // and 3 active circuits are independent, and other counts leave the initial results in
            // place.
            Batteriiterationsresultat temp_result = new Batteriiterationsresultat(1);
            Batteriiteration_forangare.Krets_1 = temp_result;
            Batteriiteration_forangare.Krets_2 = temp_result;
            Batteriiteration_forangare.Krets_3 = temp_result;
            Batteriiteration_forangare.Samtliga_kretsar = temp_result;
            Batteriiteration_forangare.Totalt = temp_result;


            // en krets aktiv
            if (n_aktiva_kretsar == 1) {
                // One active circuit is rated at the block's full flow and full request with the
                // circuit-1 code. Its result also fills Totalt and Samtliga_kretsar.
                Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                if (Forangare) {
                    temp_Batteriberakningsindata.batterikod = Data.Forangare_1;
                } else {
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                }
                temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                Batteriiteration_forangare.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                if (Forangare) {
                    // The found temperature goes to T_forangning for an evaporator and to
                    // T_kondensering for a condenser. The same pattern follows every run below.
                    Batteriiteration_forangare.Krets_1.T_forangning = Batteriiteration_forangare.Krets_1.T_forangning_kondensering;
                } else {
                    Batteriiteration_forangare.Krets_1.T_kondensering = Batteriiteration_forangare.Krets_1.T_forangning_kondensering;
                }
                Batteriiteration_forangare.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                Batteriiteration_forangare.Totalt = Batteriiteration_forangare.Krets_1;
                Batteriiteration_forangare.Samtliga_kretsar = Batteriiteration_forangare.Krets_1;
            }

            // två aktiva kretsar
            if (n_aktiva_kretsar == 2) {
                // With two active circuits, circuit 2 runs first at P_max_Krets_2. Circuit 1 then
                // runs at the remainder, floored at P_min_Krets_1 as in the condenser method.
                Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                if (Forangare) {
                    temp_Batteriberakningsindata.batterikod = Data.Forangare_2;
                    // Volume flow is the block flow times circuit 2's tube count over the whole
                    // coil's tube count, with the condenser counts used otherwise. The parentheses
                    // make the ratio evaluate before the multiplication.
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V * (Data.n_ror_Forangare_2 / Data.n_ror_Forangare);
                } else {
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_2;
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V * (Data.n_ror_Kondensor_2 / Data.n_ror_Kondensor);
                }
                temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_2;
                temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_2;
                temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_max_Krets_2;
                Batteriiteration_forangare.Krets_2 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                if (Forangare) {
                    Batteriiteration_forangare.Krets_2.T_forangning = Batteriiteration_forangare.Krets_2.T_forangning_kondensering;
                } else {
                    Batteriiteration_forangare.Krets_2.T_kondensering = Batteriiteration_forangare.Krets_2.T_forangning_kondensering;
                }
                Batteriiteration_forangare.Krets_2.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                // The input is copied again so circuit 2's code, flow share and target do not
                // reach circuit 1.
                temp_Batteriberakningsindata = Batteriberakningsindata;
                if (Forangare) {
                    temp_Batteriberakningsindata.batterikod = Data.Forangare_1;
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V * (Data.n_ror_Forangare_1 / Data.n_ror_Forangare);
                } else {
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V * (Data.n_ror_Kondensor_1 / Data.n_ror_Kondensor);
                }
                temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                // P_onskad 20, P_max_Krets_2 12 and P_min_Krets_1 5 give circuit 1 a target of 8.
                // A remainder that is not above 5 is replaced by 5.
                if (Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2 > Batteriberakningsindata.P_min_Krets_1) {
                    temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2;
                } else {
                    temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_min_Krets_1;
                }
                Batteriiteration_forangare.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);
                if (Forangare) {
                    Batteriiteration_forangare.Krets_1.T_forangning = Batteriiteration_forangare.Krets_1.T_forangning_kondensering;
                } else {
                    Batteriiteration_forangare.Krets_1.T_kondensering = Batteriiteration_forangare.Krets_1.T_forangning_kondensering;
                }
                Batteriiteration_forangare.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                // Totalt is taken from circuit 2's result, then given the block request and the
                // summed power of both circuits.
                Batteriiteration_forangare.Totalt = Batteriiteration_forangare.Krets_2;
                Batteriiteration_forangare.Totalt.P_onskad = Batteriberakningsindata.P_onskad;
                Batteriiteration_forangare.Totalt.P_batteri = Batteriiteration_forangare.Krets_1.P_batteri + Batteriiteration_forangare.Krets_2.P_batteri;
            }

            // tre aktiva kretsar
            if (n_aktiva_kretsar == 3) {
                // With three active circuits, circuits 2 and 3 run at their maxima with their own
                // tube shares of the air. Circuit 1 then covers what is left.
                Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                if (Forangare) {
                    temp_Batteriberakningsindata.batterikod = Data.Forangare_2;
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V * (Data.n_ror_Forangare_2 / Data.n_ror_Forangare);
                } else {
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_2;
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V * (Data.n_ror_Kondensor_2 / Data.n_ror_Kondensor);
                }
                temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_2;
                temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_2;
                temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;
                temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_max_Krets_2;
                Batteriiteration_forangare.Krets_2 = batteriiteration(temp_Batteriberakningsindata, Data, false);

                if (Forangare) {
                    Batteriiteration_forangare.Krets_2.T_forangning = Batteriiteration_forangare.Krets_2.T_forangning_kondensering;
                } else {
                    Batteriiteration_forangare.Krets_2.T_kondensering = Batteriiteration_forangare.Krets_2.T_forangning_kondensering;
                }
                Batteriiteration_forangare.Krets_2.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_2;

                // Circuit 3 gets a fresh copy of the block input, with its own code, tube share,
                // circuit-3 temperatures and P_max_Krets_3 as target.
                Batteriberakning_indata temp_Batteriberakningsindata_krets3 = Batteriberakningsindata;
                if (Forangare) {
                    temp_Batteriberakningsindata_krets3.batterikod = Data.Forangare_3;
                    temp_Batteriberakningsindata_krets3.V = Batteriberakningsindata.V * (Data.n_ror_Forangare_3 / Data.n_ror_Forangare);
                } else {
                    temp_Batteriberakningsindata_krets3.batterikod = Data.Kondensor_3;
                    temp_Batteriberakningsindata_krets3.V = Batteriberakningsindata.V * (Data.n_ror_Kondensor_3 / Data.n_ror_Kondensor);
                }
                temp_Batteriberakningsindata_krets3.T_forangning = Batteriberakningsindata.T_forangning_Krets_3;
                temp_Batteriberakningsindata_krets3.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_3;
                temp_Batteriberakningsindata_krets3.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_3;
                temp_Batteriberakningsindata_krets3.P_onskad = Batteriberakningsindata.P_max_Krets_3;
                Batteriiteration_forangare.Krets_3 = batteriiteration(temp_Batteriberakningsindata_krets3, Data, false);

                if (Forangare) {
                    Batteriiteration_forangare.Krets_3.T_forangning = Batteriiteration_forangare.Krets_3.T_forangning_kondensering;
                } else {
                    Batteriiteration_forangare.Krets_3.T_kondensering = Batteriiteration_forangare.Krets_3.T_forangning_kondensering;
                }
                Batteriiteration_forangare.Krets_3.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_3;

                temp_Batteriberakningsindata = Batteriberakningsindata;
                if (Forangare) {
                    temp_Batteriberakningsindata.batterikod = Data.Forangare_1;
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V * (Data.n_ror_Forangare_1 / Data.n_ror_Forangare);
                } else {
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor_1;
                    temp_Batteriberakningsindata.V = Batteriberakningsindata.V * (Data.n_ror_Kondensor_1 / Data.n_ror_Kondensor);
                }
                temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                // Circuit 1's target is the request minus both maxima, floored at P_min_Krets_1.
                // With 30, 12, 10 and 5 the target is 8.
                if (Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2 - Batteriberakningsindata.P_max_Krets_3 > Batteriberakningsindata.P_min_Krets_1) {
                    temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad - Batteriberakningsindata.P_max_Krets_2 - Batteriberakningsindata.P_max_Krets_3;
                } else {
                    temp_Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_min_Krets_1;
                }
                Batteriiteration_forangare.Krets_1 = batteriiteration(temp_Batteriberakningsindata, Data, false);

                if (Forangare) {
                    Batteriiteration_forangare.Krets_1.T_forangning = Batteriiteration_forangare.Krets_1.T_forangning_kondensering;
                } else {
                    Batteriiteration_forangare.Krets_1.T_kondensering = Batteriiteration_forangare.Krets_1.T_forangning_kondensering;
                }
                Batteriiteration_forangare.Krets_1.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                // Totalt again copies circuit 2's result, carrying the block request and the sum
                // of all three circuits.
                Batteriiteration_forangare.Totalt = Batteriiteration_forangare.Krets_2;
                Batteriiteration_forangare.Totalt.P_onskad = Batteriberakningsindata.P_onskad;
                Batteriiteration_forangare.Totalt.P_batteri = Batteriiteration_forangare.Krets_1.P_batteri + Batteriiteration_forangare.Krets_2.P_batteri + Batteriiteration_forangare.Krets_3.P_batteri;
            }

            // For condenser runs, outlet enthalpy is the inlet enthalpy plus total power per unit
            // dry-air mass flow. With h 40, P_batteri 12 and m_torr 3, h is 44, which is converted
            // to a temperature at the inlet humidity ratio.
            if (!Forangare && n_aktiva_kretsar != 1) {
                // Räkna om utgående lufttemperatur från total effekt när fler än en krets är aktiv
                Batteriiteration_forangare.Totalt.T = airData.calcEnthalpyAndHumidityToTemp(Batteriiteration_forangare.Totalt.P_batteri / Batteriberakningsindata.m_torr + Batteriberakningsindata.h, Batteriberakningsindata.x);
            }


            // aktiva kretsars sammanlagda effekt
            if (n_aktiva_kretsar == 2 && Data.n_kretsar == 2 || n_aktiva_kretsar == 3 && Data.n_kretsar == 3) {
                // Whole-coil run, as in the condenser method, with code Forangare or Kondensor. It
                // replaces Totalt, including the outlet temperature just computed.
                Batteriberakning_indata temp_Batteriberakningsindata = Batteriberakningsindata;
                if (Forangare) {
                    temp_Batteriberakningsindata.batterikod = Data.Forangare;
                } else {
                    temp_Batteriberakningsindata.batterikod = Data.Kondensor;
                }
                temp_Batteriberakningsindata.T_forangning = Batteriberakningsindata.T_forangning_Krets_1;
                temp_Batteriberakningsindata.T_kondensering = Batteriberakningsindata.T_kondensering_Krets_1;
                temp_Batteriberakningsindata.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                Batteriiteration_forangare.Samtliga_kretsar = batteriiteration(temp_Batteriberakningsindata, Data, false);
                if (Forangare) {
                    Batteriiteration_forangare.Samtliga_kretsar.T_forangning = Batteriiteration_forangare.Samtliga_kretsar.T_forangning_kondensering;
                } else {
                    Batteriiteration_forangare.Samtliga_kretsar.T_kondensering = Batteriiteration_forangare.Samtliga_kretsar.T_forangning_kondensering;
                }
                Batteriiteration_forangare.Samtliga_kretsar.Delta_T_hetgasoverhettning = Batteriberakningsindata.Delta_T_hetgasoverhettning_Krets_1;
                Batteriiteration_forangare.Totalt = Batteriiteration_forangare.Samtliga_kretsar;
                // Evaporator: each circuit's evaporating temperature is lowered to at most the
                // whole-coil value. A circuit at 3 with the whole coil at 1 becomes 1.
                if (Forangare) {
                    if (Batteriiteration_forangare.Krets_1.T_forangning > Batteriiteration_forangare.Samtliga_kretsar.T_forangning) {
                        Batteriiteration_forangare.Krets_1.T_forangning = Batteriiteration_forangare.Samtliga_kretsar.T_forangning;
                    }
                    if (Batteriiteration_forangare.Krets_2.T_forangning > Batteriiteration_forangare.Samtliga_kretsar.T_forangning) {
                        Batteriiteration_forangare.Krets_2.T_forangning = Batteriiteration_forangare.Samtliga_kretsar.T_forangning;
                    }
                    if (Batteriiteration_forangare.Krets_3.T_forangning > Batteriiteration_forangare.Samtliga_kretsar.T_forangning) {
                        Batteriiteration_forangare.Krets_3.T_forangning = Batteriiteration_forangare.Samtliga_kretsar.T_forangning;
                    }
                } else {
                    // Condenser: every circuit's condensing temperature is set to the whole-coil
                    // value, whether that is higher or lower than the circuit's own.
                    Batteriiteration_forangare.Krets_1.T_kondensering = Batteriiteration_forangare.Samtliga_kretsar.T_kondensering;
                    Batteriiteration_forangare.Krets_2.T_kondensering = Batteriiteration_forangare.Samtliga_kretsar.T_kondensering;
                    Batteriiteration_forangare.Krets_3.T_kondensering = Batteriiteration_forangare.Samtliga_kretsar.T_kondensering;
                }
            }
            return Batteriiteration_forangare;
        }

        // Beräkna batteriström
        // Input: Batteriberakningsindata - struct med all info som behövs för batteriberäkningar,
        //        forcerad - true= tvinga fram minsta förångningstemperatur, detta för att fungera som agregatkontroll.
        // output: Batteriiteration - Alla resultat från batteriberäkningar
        public Batteriiterationsresultat batteriiteration(Batteriberakning_indata Batteriberakningsindata, Indata Data, bool forcerad) {

            // Only one of ACMS_indata and batteriIndata is filled, chosen by Data.MasterSelection.
            // Every later branch in this method tests the same flag to pick the matching
            // structure.
            acms.TInParams ACMS_indata = new acms.TInParams();
            Batteriindata batteriIndata = new Batteriindata();
            int errCode = 0;

            // Om mastervalgsbibliotek används, göra om ingående data till DLL-kopplingsbar data
            if (Data.MasterSelection) {
                // The acms path builds its input from the dash-separated coil code; see
                // sammanstall_batteriberakningsindata.
                ACMS_indata = sammanstall_batteriberakningsindata(Batteriberakningsindata, Data);
            } else {
                // The DLL path copies losenord from Data into the input before assembly.
                // SetCoilDesignData then passes it to the DLL's password argument.
                Batteriberakningsindata.losenord = Data.losenord;
                batteriIndata = assembleCoilInData(Batteriberakningsindata);
            }

            // Initiera loopvariabler
            int n_max_batteriiterationer = 10;
            // At most ten passes are made. batteritemperatur2 holds the previous pass's
            // temperature for the secant step and for the stability test.
            double batteritemperatur2 = 0;  // temperaturen i den andra hjälppunkten vid iterationsberäkning
            // The power of the previous pass, set at the top of each pass before the new
            // calculation replaces Batteriiteration.
            double P_batteri_foregaende = 0;
            int n_iterationer = 1;

            // Beräkna rekommenderad förångningstemperatur vid förångningsberäkning
            if (Batteriberakningsindata.kondensorberakning == false) {
                // The evaporator search starts at the requested evaporating temperature, and the
                // requested condensing temperature is kept on the result.
                Batteriiteration.T_forangning_kondensering = Batteriberakningsindata.T_forangning;
                batteritemperatur2 = Batteriberakningsindata.T_forangning;
                Batteriiteration.T_kondensering = Batteriberakningsindata.T_kondensering;
                // During the search, demand is raised by the reduction factor; after the loop the
                // factor is divided back out. A request of 5 with n_forangarreduktion 0.1 targets
                // 5.5, and a found 5.5 is reported as 5.
                Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad * (1 + Data.n_forangarreduktion);
            // Beräkna rekommenderad kondenseringstemperatur vid kondensorberäkning
            } else {
                // The condenser search starts at Data.T_kondensering_start, not at the input's
                // T_kondensering. Its target is scaled by n_kondensorreduktion in the same way.
                Batteriiteration.T_forangning_kondensering = Data.T_kondensering_start;
                batteritemperatur2 = Data.T_kondensering_start;
                Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad * (1 + Data.n_kondensorreduktion);
            }

            // Beräkna batteriet iterativ
            for (n_iterationer = 1; n_iterationer <= n_max_batteriiterationer; n_iterationer++) {
                // Om förångningsberäkning, controlera att beräkningsindata ska ge äkta överhettad förångartemperatur
                //      + justera vid behov hur förångningsrutin anropas. (ge temperaturen som indata)
                if (Batteriberakningsindata.kondensorberakning == false) {
                    // Each evaporator pass first resets the condensing temperature it sends to the
                    // requested value. This undoes any raise made on the previous pass by the
                    // minimum-gap check below.
                    if (Data.MasterSelection) {
                        ACMS_indata.CondTemp = Batteriberakningsindata.T_kondensering;
                    } else {
                        batteriIndata.FluidData_input.tCondensation = Batteriberakningsindata.T_kondensering;
                    }
                }
                // Read before this pass's calculation, so afterwards it holds the previous pass's
                // power. The secant step needs both values.
                P_batteri_foregaende = Batteriiteration.P_batteri;
                // Kontrollera maxtemperaturer samt sätta på nytt indata för AMCS förångningsrutin
                if (Batteriberakningsindata.kondensorberakning == false) {
                    // Evaporating-temperature limits apply in this order: Data minimum, then air
                    // inlet minus superheat minus 0.1, then Data maximum, so a later limit
                    // overrides an earlier one. With air at 20 and superheat 5 the cap is 14.9,
                    // and a trial of 16 becomes 14.9.
                    if (Batteriiteration.T_forangning_kondensering < Data.T_forangning_min) { Batteriiteration.T_forangning_kondensering = Data.T_forangning_min; }
                    if (Batteriiteration.T_forangning_kondensering > Batteriberakningsindata.T - Batteriberakningsindata.Delta_T_overhettning - 0.1) { Batteriiteration.T_forangning_kondensering = Batteriberakningsindata.T - Batteriberakningsindata.Delta_T_overhettning - 0.1; }
                    if (Batteriiteration.T_forangning_kondensering > Data.T_forangning_max) { Batteriiteration.T_forangning_kondensering = Data.T_forangning_max; }
                    // Keeps at least Delta_T_kondensering_forangning_min between the condensing
                    // and evaporating temperatures without storing the raised value in the input.
                    // Evaporating 5, gap 20 and requested condensing 22 send 25.
                    if (Batteriberakningsindata.T_kondensering < Batteriiteration.T_forangning_kondensering + Data.Delta_T_kondensering_forangning_min) {
                        if(Data.MasterSelection) {
                            ACMS_indata.CondTemp = Batteriiteration.T_forangning_kondensering + Data.Delta_T_kondensering_forangning_min;
                        }
                        else
                        {
                            batteriIndata.FluidData_input.tCondensation = Batteriiteration.T_forangning_kondensering + Data.Delta_T_kondensering_forangning_min;
                        }
                    }
                    // Om kondensorberäkning, controlera att beräkningsindata ska ge äkta underkyld kondenseringstemperatur
                    //  + justera vid behov hur förångningsrutin anropas. (ge temperaturen som indata)
                } else {
                    // Condenser lower limits: air inlet plus Data.Delta_T_underkylning plus 0.2
                    // (air 20 and subcooling 3 give 23.2), then the input evaporating temperature
                    // plus the minimum gap.
                    if (Batteriiteration.T_forangning_kondensering < Batteriberakningsindata.T + Data.Delta_T_underkylning + 0.2) { Batteriiteration.T_forangning_kondensering = Batteriberakningsindata.T + Data.Delta_T_underkylning + 0.2; }
                    if (Batteriiteration.T_forangning_kondensering < Batteriberakningsindata.T_forangning + Data.Delta_T_kondensering_forangning_min) { Batteriiteration.T_forangning_kondensering = Batteriberakningsindata.T_forangning + Data.Delta_T_kondensering_forangning_min; }
                }
                // The trial temperature is sent as CondTemp or EvaporatingTemp to the library, or
                // as tEvaporationOrCondensation to the DLL, whose mode field set in
                // SetCoilDesignData tells which one it is.
                if (Data.MasterSelection) {
                    if (Batteriberakningsindata.kondensorberakning) {
                        ACMS_indata.CondTemp = Batteriiteration.T_forangning_kondensering;
                    }
                    else {
                        ACMS_indata.EvaporatingTemp = Batteriiteration.T_forangning_kondensering;
                    }
                }
                else {
                    batteriIndata.FluidData_input.tEvaporationOrCondensation = Batteriiteration.T_forangning_kondensering;
                }

                // The upper condenser limit changes only the value sent, not the search variable
                // Batteriiteration.T_forangning_kondensering.
                if (Batteriberakningsindata.kondensorberakning) {
                    // Kontrollera maxtemperatur samt sätta på nytt indata för AMCS kondensorrutin
                    if (Data.MasterSelection) {
                        if (ACMS_indata.CondTemp > Data.T_kondensering_max) {
                            ACMS_indata.CondTemp = Data.T_kondensering_max;
                            // At the cap, one degree less is sent when the last known power is
                            // below the target. On the first pass that power is the one left by
                            // the previous call on this instance.
                            if (Batteriiteration.P_batteri < Batteriberakningsindata.P_onskad) { ACMS_indata.CondTemp = ACMS_indata.CondTemp - 1; }
                        }
                    }
                    else {
                        if (batteriIndata.FluidData_input.tEvaporationOrCondensation > Data.T_kondensering_max)
                        {
                            batteriIndata.FluidData_input.tEvaporationOrCondensation = Data.T_kondensering_max;
                            if (Batteriiteration.P_batteri < Batteriberakningsindata.P_onskad) { batteriIndata.FluidData_input.tEvaporationOrCondensation = batteriIndata.FluidData_input.tEvaporationOrCondensation - 1; }
                        }
                    }
                }

                // Skicka in ingående batteridata i mastersektionrutinen i MasterSelection (denna metod använder DLL)
                //      + hämta ut utgående värden för att sedan koppla in i respektive objekt.
                if (Data.MasterSelection) {
                    // Search passes use MaxCalcCoil2. batteriberakning_MasterSelection does not
                    // set T_forangning_kondensering, so the temperature that was sent is written
                    // back as this pass's temperature.
                    Batteriiteration = batteriberakning_MasterSelection(ACMS_indata, false);
                    if (Batteriberakningsindata.kondensorberakning == false) {
                        Batteriiteration.T_forangning_kondensering = ACMS_indata.EvaporatingTemp;
                    } else {
                        Batteriiteration.T_forangning_kondensering = ACMS_indata.CondTemp;
                    }
                } else { // annars beräkning via REcalc.dll
                    // The DLL path takes the temperature the DLL reports,
                    // o_tEvaporationOrCondensation, as this pass's temperature.
                    Batteriiteration = batteriberakning(batteriIndata, ref errCode);
                }

                // For evaporators, the condensing temperature actually sent, possibly raised by
                // the gap check, is recorded on the result.
                if (Batteriberakningsindata.kondensorberakning == false) {
                    if (Data.MasterSelection) {
                        Batteriiteration.T_kondensering = ACMS_indata.CondTemp;
                    } else {
                        Batteriiteration.T_kondensering = batteriIndata.FluidData_input.tCondensation;
                    }
                }

                // Exit tests run in this order. forcerad stops after the first calculation. After
                // the third pass, a result temperature exactly equal to the previous pass's stops
                // the loop. Otherwise a relative power error of at most 0.001 stops it: target 10
                // and result 9.995 give 0.0005. A zero target makes that ratio non-finite, so that
                // test then never stops the loop. Every call in this file passes forcerad as
                // false.
                if (forcerad == true) {
                    break;
                } // om aggregatberäkning, hoppar denna ut och returnerar de erhållna värdena från batterirutinen

                // kontrollera om förångningstemperaturen varit stabil, och avslut i så fall iterationsloopen
                if (n_iterationer > 3 && batteritemperatur2 == Batteriiteration.T_forangning_kondensering) {
                    break;
                }

                // kontrollera om önskad effekt nåtts, och avsluta i så fall iterationsloopen
                if (Math.Abs((Batteriberakningsindata.P_onskad - Batteriiteration.P_batteri) / Batteriberakningsindata.P_onskad) <= 0.001) {
                    break;
                }

                // Ta fram nya förångnings- respektive kondensortemperaturer som ska in som indata i nästa iterationsvändende
                if (n_iterationer == 1) {
                    // The first step has no secant, so the temperature moves by one degree. An
                    // evaporator steps down when above air minus superheat minus 1.1 (air 20 and
                    // superheat 5 give 13.9), otherwise up: 14.5 becomes 13.5 and 10 becomes 11.
                    batteritemperatur2 = Batteriiteration.T_forangning_kondensering;
                    if (Batteriberakningsindata.kondensorberakning == false) {
                        if (Batteriiteration.T_forangning_kondensering > Batteriberakningsindata.T - Batteriberakningsindata.Delta_T_overhettning - 0.1 - 1.0) {
                            Batteriiteration.T_forangning_kondensering = Batteriiteration.T_forangning_kondensering - 1.0;
                        } else {
                            Batteriiteration.T_forangning_kondensering = Batteriiteration.T_forangning_kondensering + 1.0;
                        }
                    } else {
                        // Condenser: one degree down when more than 1.2 above air plus subcooling,
                        // but then two up, a net one up, if the input evaporating temperature is
                        // below air plus superheat. Otherwise one up.
                        if (Batteriiteration.T_forangning_kondensering > Batteriberakningsindata.T + Batteriberakningsindata.Delta_T_underkylning + 0.2 + 1.0) {
                            Batteriiteration.T_forangning_kondensering = Batteriiteration.T_forangning_kondensering - 1.0;
                            if (Batteriberakningsindata.T_forangning < Batteriberakningsindata.T + Batteriberakningsindata.Delta_T_overhettning) { Batteriiteration.T_forangning_kondensering = Batteriiteration.T_forangning_kondensering + 2.0; }
                        } else {
                            Batteriiteration.T_forangning_kondensering = Batteriiteration.T_forangning_kondensering + 1.0;
                        }
                    }
                } else {
                    // Secant step from the last two passes. Temperatures 5 and 4 with powers 10
                    // and 8 and target 11 give 5 + (5−4)/(10−8)×(11−10) = 5.5. With equal powers
                    // the temperature is left unchanged. If all ten passes run without an exit,
                    // the result carries this next trial temperature while P_batteri belongs to
                    // the last calculation.
                    double batteritemperatur1 = Batteriiteration.T_forangning_kondensering;
                    if (Batteriiteration.P_batteri != P_batteri_foregaende) {
                        Batteriiteration.T_forangning_kondensering = Batteriiteration.T_forangning_kondensering + (Batteriiteration.T_forangning_kondensering - batteritemperatur2) / (Batteriiteration.P_batteri - P_batteri_foregaende) * (Batteriberakningsindata.P_onskad - Batteriiteration.P_batteri);
                    }
                    batteritemperatur2 = batteritemperatur1;
                }
            } // slut iterationsloop

            // Efter iteration: 
            if (Data.MasterSelection) {
                // After the loop the library path runs once more with MaxCalcCoil at the final
                // temperature, and that call's results replace the last search pass. The DLL path
                // keeps its last pass.
                if (Batteriberakningsindata.kondensorberakning == false) {
                    ACMS_indata.EvaporatingTemp = Batteriiteration.T_forangning_kondensering;
                } else {
                    ACMS_indata.CondTemp = Batteriiteration.T_forangning_kondensering;
                }
                Batteriiteration = batteriberakning_MasterSelection(ACMS_indata, true);
                if (Batteriberakningsindata.kondensorberakning == false) {
                    Batteriiteration.T_forangning_kondensering = ACMS_indata.EvaporatingTemp;
                    Batteriiteration.T_kondensering = ACMS_indata.CondTemp;
                } else {
                    Batteriiteration.T_forangning_kondensering = ACMS_indata.CondTemp;
                }
            }

            if (Batteriberakningsindata.kondensorberakning == false) {
                //Om förångarberäkning: Sätt kondenseringstemperatur och förångningstemperatur samt strömförbrukning till rätt värden i adekvat iterationsresultatobjektvariabel.                
                Batteriiteration.T_forangning = Batteriiteration.T_forangning_kondensering;
                // Divides the reduction factor back out of both power and target: 5.5 with factor
                // 0.1 gives 5.
                Batteriiteration.P_batteri = Batteriiteration.P_batteri / (1 + Data.n_forangarreduktion);
                Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad / (1 + Data.n_forangarreduktion);
            } else {
                //Om kondensorberäkning: Sätt kondenseringstemperatur och förångningstemperatur samt strömförbrukning till rätt värden i adekvat iterationsresultatobjektvariabel.
                //      + hämta utgående temperatur och relativ fuktighet i dennes batteri.
                Batteriiteration.T_kondensering = Batteriiteration.T_forangning_kondensering;
                Batteriiteration.T_forangning = Batteriberakningsindata.T_forangning;
                // Condenser results are unscaled the same way, with n_kondensorreduktion.
                Batteriiteration.P_batteri = Batteriiteration.P_batteri / (1 + Data.n_kondensorreduktion);
                Batteriberakningsindata.P_onskad = Batteriberakningsindata.P_onskad / (1 + Data.n_kondensorreduktion);
                // Condenser outlet air is computed from (m_torr·h + P)/m_torr = h + P/m_torr:
                // m_torr 2, h 40 and P 10 give 45. That enthalpy is converted to temperature and
                // RH at the inlet humidity ratio, replacing the outlet state from the calculation.
                Batteriiteration.T = airData.calcEnthalpyAndHumidityToTemp((Batteriberakningsindata.m_torr * Batteriberakningsindata.h + Batteriiteration.P_batteri) / Batteriberakningsindata.m_torr, Batteriberakningsindata.x);
                Batteriiteration.RH = airData.calcRelHumidity(Batteriiteration.T, Batteriberakningsindata.x);
            }

            // P_onskad on the result is the unscaled request.
            Batteriiteration.P_onskad = Batteriberakningsindata.P_onskad;

            // returnera metoden med resultat av effektutsättningen för aktuellt batteri 
            return Batteriiteration;
        }

        /// <summary>
        /// Shared instance used for every conversion between temperature, humidity ratio, RH,
        /// enthalpy and density in this class.
        /// </summary>
        AirData airData = new AirData();
        /// <summary>
        /// SetCoilData sets this and getDataFromCoilCode reads it. The parser takes no code
        /// argument, so this field must be assigned before parsing.
        /// </summary>
        private string coilCodeString = "";

        // Ta fram indatatmängd med i-trådar från aktuellt batteri som motsvarar den som dll:et äter
        public acms.TInParams sammanstall_batteriberakningsindata(Batteriberakning_indata Batteriberakningsindata, Indata Data) {
            // Builds the acms input from the dash-separated coil code. Condenser field positions
            // are one lower than evaporator ones: width 2 vs 3, height 3 vs 4, fin spacing 5 vs 6,
            // geometry 9 vs 10, tube rows 4 vs 5, circuits 6 vs 7. Int32.Parse throws on a
            // non-numeric field.
            acms.TInParams ACMS_indata = new acms.TInParams(1);

            // Funktion, ram och utförande
            if (Batteriberakningsindata.kondensorberakning) {
                // The function code tells the library whether to rate a condenser or an
                // evaporator; only evaporators get a drip tray code below.
                ACMS_indata.Function_ = "CD"; // condenser
            } else {
                ACMS_indata.Function_ = "DX"; // evaporator
            }
            ACMS_indata.Frame = "G";
            ACMS_indata.Design = "A";

            // Ur strängraden i batteriobjektet, plocka ur geometriformationen
            if (Batteriberakningsindata.kondensorberakning) {
                ACMS_indata.Width = Int32.Parse(strang(Batteriberakningsindata.batterikod, 2));
                ACMS_indata.Height = Int32.Parse(strang(Batteriberakningsindata.batterikod, 3));
            } else {
                ACMS_indata.Width = Int32.Parse(strang(Batteriberakningsindata.batterikod, 3));
                ACMS_indata.Height = Int32.Parse(strang(Batteriberakningsindata.batterikod, 4));
            }
            ACMS_indata.Spiro = 0;
            if (Batteriberakningsindata.kondensorberakning) {
                ACMS_indata.DripTray = "";
            } else {
                ACMS_indata.DripTray = "DH";
            }
            ACMS_indata.Connection = "X";
            if (Batteriberakningsindata.kondensorberakning) {
                // The fin-spacing field is divided by 10, so "25" gives 2.5.
                ACMS_indata.FinSpacing = Convert.ToDouble(strang(Batteriberakningsindata.batterikod, 5)) / 10;
            } else {
                ACMS_indata.FinSpacing = Convert.ToDouble(strang(Batteriberakningsindata.batterikod, 6)) / 10;
            }
            ACMS_indata.FinSpacingAsMin = 0;
            ACMS_indata.AllowFinTurbo = 0;
            if (Batteriberakningsindata.kondensorberakning) {
                // The same code field feeds both AllowedGeos and, below, Geometry.
                ACMS_indata.AllowedGeos = strang(Batteriberakningsindata.batterikod, 9);
            } else {
                ACMS_indata.AllowedGeos = strang(Batteriberakningsindata.batterikod, 10);
            }
            ACMS_indata.TubeMaterial = "CU_030";
            ACMS_indata.FinMaterial = "AL_010";
            ACMS_indata.FrameMaterial = "FEZN";
            ACMS_indata.CollectorMaterial = "CU";
            ACMS_indata.DripTrayMaterial = "AISI304";

            // Luft- och köldmediedata
            ACMS_indata.AirFlow = Batteriberakningsindata.V;
            ACMS_indata.AirVelocity = 0;
            ACMS_indata.AirInTemp = Batteriberakningsindata.T;
            ACMS_indata.AirOutTempReq = 0;
            // RH is held in this class as a fraction and sent as a percentage: 0.45 gives 45. The
            // library's outlet humidity is divided by 100 on the way back.
            ACMS_indata.AirInHumidity = Batteriberakningsindata.RH * 100;
            ACMS_indata.AirCapacityReq = 0;
            ACMS_indata.AirTempsUsed = 0;
            // Air density, fluid settings and refrigerant are fixed; all fluid-side fields are
            // zero and the refrigerant is always R410A.
            ACMS_indata.AirDensity = 1.2;
            ACMS_indata.Fluid = 0;
            ACMS_indata.FluidConcentration = 0;
            ACMS_indata.FluidInTemp = 0;
            ACMS_indata.FluidOutTempReq = 0;
            ACMS_indata.FluidFlowReq = 0;
            ACMS_indata.FluidPressDropMax = 0;
            ACMS_indata.FluidTempsUsed = 0;
            ACMS_indata.FluidViscosity = 0;
            ACMS_indata.Refrigerant = "R410A";
            // Both start temperatures come from Data. batteriiteration overwrites the one being
            // searched on every pass.
            ACMS_indata.EvaporatingTemp = Data.T_forangning_start;
            ACMS_indata.CondTemp = Data.T_kondensering_start;
            ACMS_indata.Geometry = ACMS_indata.AllowedGeos;

            // hämta antal rörrader och antal kretsar från batterikoden
            if (Batteriberakningsindata.kondensorberakning) {
                ACMS_indata.NumTubeRows = Int32.Parse(strang(Batteriberakningsindata.batterikod, 4));
                ACMS_indata.NumCircuits = Int32.Parse(strang(Batteriberakningsindata.batterikod, 6));
            } else {
                ACMS_indata.NumTubeRows = Int32.Parse(strang(Batteriberakningsindata.batterikod, 5));
                ACMS_indata.NumCircuits = Int32.Parse(strang(Batteriberakningsindata.batterikod, 7));
            }

            // Batterikod
            ACMS_indata.AirCoilCode = Batteriberakningsindata.batterikod;
            // The full coil code is passed along as AirCoilCode, with the user and key fields left
            // blank.
            ACMS_indata.AirCoilUser = "";
            ACMS_indata.AirCoilKey = "";

            return ACMS_indata;
        }

        //-------------------------------------------------------------------------------------------
        // Hämta delsträngen efter angivet bindestreck i batterikoden
        public string strang(string batterikod, int nummer_bindesstrack) {
            // Returns the text between dash number nummer_bindesstrack and the next dash. In
            // "X-10-20-30", with 2, the dashes sit at 1, 4 and 7, so the start is 5, the end is 7
            // and the result is "20". With 0, it returns the text before the first dash.
            String sträng = "";
            Int32 börjanpå = 0;
            Int32 slutpå = 0;
            Int32 ibatterikod = 0;
            Int32 ingå_strängräkning = 0;

            // Leta upp start- och slutposition mellan bindestrecken
            for (ibatterikod = 0; ibatterikod <= batterikod.Length - 1; ibatterikod++) {
                if (batterikod.Substring(ibatterikod, 1) == "-") {
                    ingå_strängräkning++;
                    if (ingå_strängräkning == nummer_bindesstrack) {
                        börjanpå = ibatterikod + 1;
                    }
                    if (ingå_strängräkning == nummer_bindesstrack + 1) {
                        slutpå = ibatterikod;
                    }
                }
            }

            // When the chosen dash is the last one, slutpå stays 0, so the length is negative and
            // Substring throws ArgumentOutOfRangeException. With fewer dashes than requested, both
            // positions stay 0.
            sträng = batterikod.Substring(börjanpå, slutpå - börjanpå);
            return sträng;
        }

        /// <summary>
        /// Kör batteriberäkning via REcalc.dll.
        /// </summary>
        /// <param name="dataForCoilCalc">Allt indata som behövs för en batteriberäkning</param>
        /// <param name="errCode">Returkod från DLL:en</param>
        /// <returns>Alla resultat från batteriberäkningen</returns>
        public Batteriiterationsresultat batteriberakning(Batteriindata dataForCoilCalc, ref Int32 errCode) {
            // The four input groups are taken into locals whose o_ fields receive the DLL's
            // outputs by ref. Only five outputs are copied into the result afterwards.
            CoilData coilDataIn = dataForCoilCalc.CoilData_input;
            DesignData designDataIn = dataForCoilCalc.DesignData_input;
            AirData2 airDataIn = dataForCoilCalc.AirData_input;
            FluidData fluidDataIn = dataForCoilCalc.FluidData_input;
            string vo_code = "";
            string vo_fluidName = "";

            // errCode receives the DLL's return value and reaches the caller through the ref
            // parameter.
            errCode = DLLv5(designDataIn.mode, coilDataIn.geometry, coilDataIn.tubesType, coilDataIn.finSpacing, coilDataIn.freeFinSpacing, coilDataIn.finType,
            coilDataIn.turboFins, designDataIn.fluid, designDataIn.fluidSpecification, coilDataIn.headerValue1, coilDataIn.headerValue2, coilDataIn.circuitsType,
            coilDataIn.notUsedTubes, designDataIn.maxAllowFluidPressureDrop, designDataIn.amsl, designDataIn.foulingFactor, designDataIn.safetyFactor,
            airDataIn.airFlowRate, airDataIn.airVelocity, airDataIn.airInletTemperature, airDataIn.airInletHumidity, airDataIn.airOutletTemperature,
            fluidDataIn.fluidInletTemperature, fluidDataIn.fluidOutletTemperature, fluidDataIn.fluidSuperheating, fluidDataIn.fluidSubcooling,
            fluidDataIn.tEvaporationOrCondensation, fluidDataIn.fluidFlowRate, fluidDataIn.tCondensation, designDataIn.capacity, coilDataIn.length,
            coilDataIn.height, coilDataIn.nRows, coilDataIn.nCircuits, coilDataIn.headerConfiguration, designDataIn.percentageDehumidification,
            ref airDataIn.o_airFlowRate, ref airDataIn.o_airVelocity,
            ref airDataIn.o_airInletTemperature, ref airDataIn.o_airInletHumidity, ref airDataIn.o_airOutletTemperature, ref airDataIn.o_airOutletHumidity,
            ref airDataIn.o_airPressureDrop, ref designDataIn.o_SHF, ref airDataIn.o_condensedWater, ref fluidDataIn.o_fluidInletTemperature,
            ref fluidDataIn.o_fluidOutletTemperature, ref fluidDataIn.o_fluidSuperheating, ref fluidDataIn.o_fluidSubcooling, ref fluidDataIn.o_tEvaporationOrCondensation,
            ref fluidDataIn.o_fluidFlowRate, ref fluidDataIn.o_fluidVelocity, ref fluidDataIn.o_fluidPressureDrop, ref designDataIn.o_nominalCapacity,
            ref designDataIn.o_maxCapacity, ref coilDataIn.o_length, ref coilDataIn.o_height, ref coilDataIn.o_nRows, ref coilDataIn.o_nCircuits, ref coilDataIn.o_primarySurface,
            ref coilDataIn.o_secondarySurface, ref coilDataIn.o_volume, ref coilDataIn.o_weight, ref airDataIn.o_airPressure,
            ref airDataIn.o_headerPressureDrop, ref airDataIn.o_airMassFlowRate, ref fluidDataIn.o_fluidMassFlowRate, ref airDataIn.o_inletWaterOnAir,
            ref airDataIn.o_outletWaterOnAir, ref fluidDataIn.o_inletVaporFraction, ref vo_code, ref vo_fluidName, ref fluidDataIn.o_evaporationOrCondensationPressure,
            designDataIn.password, designDataIn.airProperties, fluidDataIn.userDefinedFluidName, fluidDataIn.userDefinedFluidSpecificHeat, fluidDataIn.userDefinedFluidSpecificWeight,
            fluidDataIn.userDefinedFluidViscosity, fluidDataIn.userDefinedFluidConductivity, designDataIn.inverse, designDataIn.timeOutMilliSeconds, ref fluidDataIn.o_reynoldsNumber,
            ref designDataIn.o_warnings, ref fluidDataIn.o_fluidSpecificHeat, ref fluidDataIn.o_fluidSpecificWeight, ref fluidDataIn.o_fluidViscosity, ref fluidDataIn.o_fluidConductivity, designDataIn.checkInput);

            // Only coil code, capacity, outlet humidity, outlet temperature and evaporation or
            // condensation temperature are copied. Other fields of Batteriberakning keep earlier
            // values.
            Batteriberakning.batterikod = vo_code;
            // Capacity is divided by 1000: 12500 becomes 12.5.
            Batteriberakning.P_batteri = designDataIn.o_nominalCapacity / 1000;
            Batteriberakning.RH = airDataIn.o_airOutletHumidity;
            Batteriberakning.T = airDataIn.o_airOutletTemperature;
            Batteriberakning.T_forangning_kondensering = fluidDataIn.o_tEvaporationOrCondensation;

            return Batteriberakning;
        }

        /// <summary>
        /// Kör batteriberäkning via mastersektionsbiblioteket.
        /// </summary>
        /// <param name="ACMS_indata">Indata till biblioteket</param>
        /// <param name="MaxCalcCoil">true = anropa MaxCalcCoil, false = anropa MaxCalcCoil2</param>
        /// <returns>Alla resultat från batteriberäkningen</returns>
        public Batteriiterationsresultat batteriberakning_MasterSelection(acms.TInParams ACMS_indata, bool MaxCalcCoil) {

            // The output lands in the shared ACMS_utdata field, so each call overwrites the
            // previous output.
            if (MaxCalcCoil) {
                acms.MaxCalcCoil(ACMS_indata, ref ACMS_utdata);
            } else {
                acms.MaxCalcCoil2(ACMS_indata, ref ACMS_utdata);
            }

            // Skicka utkommande variabler till Batteriberakningsobjektet.
            Batteriberakning.batterikod = ACMS_utdata.AirCoilCode;
            Batteriberakning.P_batteri = ACMS_utdata.AirCapacityObt;
            // Outlet humidity is divided by 100, so 45 becomes 0.45. T_forangning_kondensering is
            // not set here; batteriiteration fills it from the temperature it sent.
            Batteriberakning.RH = ACMS_utdata.AirOutHumidity / 100.0;
            Batteriberakning.T = ACMS_utdata.AirOutTempObt;

            return Batteriberakning;
        }

        /// <summary>
        /// Sammanställer indata till REcalc.dll för aktuellt batteri.
        /// </summary>
        /// <param name="Batteriberakningsindata">Indata för aktuell batteriberäkning</param>
        /// <returns>Indata till DLL:en</returns>
        private Batteriindata assembleCoilInData(Batteriberakning_indata Batteriberakningsindata) {
            // Combines coil data parsed from the code, fixed design settings and the current air
            // and refrigerant state. As a side effect, SetCoilData refreshes the parsed coil-code
            // fields.
            Batteriindata retBatteriindata = new Batteriindata();
            retBatteriindata.CoilData_input = SetCoilData(Batteriberakningsindata.batterikod, Batteriberakningsindata.kondensorberakning);
            retBatteriindata.DesignData_input = SetCoilDesignData(Batteriberakningsindata);

            retBatteriindata.AirData_input.airFlowRate = Batteriberakningsindata.V;
            retBatteriindata.AirData_input.airVelocity = 1000.0;
            retBatteriindata.AirData_input.airInletTemperature = Batteriberakningsindata.T;
            // RH is clamped to 0..1 before sending: 1.05 goes as 1.0 and −0.1 as 0.0.
            if (Batteriberakningsindata.RH < 0)
                retBatteriindata.AirData_input.airInletHumidity = 0.0;
            else
                if (Batteriberakningsindata.RH > 1)
                    retBatteriindata.AirData_input.airInletHumidity = 1.0;
                else
                    retBatteriindata.AirData_input.airInletHumidity = Batteriberakningsindata.RH;
            retBatteriindata.AirData_input.airOutletTemperature = 0.0;

            retBatteriindata.FluidData_input.fluidInletTemperature = 0.0;
            retBatteriindata.FluidData_input.fluidOutletTemperature = 0.0;
            // Condenser runs send the condensing temperature and hot-gas superheat; evaporator
            // runs send the evaporating temperature and superheat. batteriiteration overwrites
            // tEvaporationOrCondensation on every pass.
            if (Batteriberakningsindata.kondensorberakning) {
                retBatteriindata.FluidData_input.tEvaporationOrCondensation = Batteriberakningsindata.T_kondensering;
                retBatteriindata.FluidData_input.fluidSuperheating = Batteriberakningsindata.Delta_T_hetgasoverhettning;
            } else {
                retBatteriindata.FluidData_input.tEvaporationOrCondensation = Batteriberakningsindata.T_forangning;
                retBatteriindata.FluidData_input.fluidSuperheating = Batteriberakningsindata.Delta_T_overhettning;
            }
            retBatteriindata.FluidData_input.fluidSubcooling = Batteriberakningsindata.Delta_T_underkylning;
            retBatteriindata.FluidData_input.fluidFlowRate = 0.0;
            // tCondensation is sent for evaporator runs too. batteriiteration resets it each pass
            // and may raise it to keep the minimum gap.
            retBatteriindata.FluidData_input.tCondensation = Batteriberakningsindata.T_kondensering;
            retBatteriindata.FluidData_input.userDefinedFluidSpecificHeat = 0.0;
            retBatteriindata.FluidData_input.userDefinedFluidSpecificWeight = 0.0;
            retBatteriindata.FluidData_input.userDefinedFluidViscosity = 0.0;
            retBatteriindata.FluidData_input.userDefinedFluidConductivity = 0.0;

            retBatteriindata.vo_code = "";
            retBatteriindata.vo_fluidName = "";

            return retBatteriindata;
        }

        /// <summary>
        /// Sätter designdata för DLL-beräkningen.
        /// </summary>
        /// <param name="Batteriberakningsindata">Input data struct för aktuell coil</param>
        /// <returns>Designdata till DLL:en</returns>
        private DesignData SetCoilDesignData(Batteriberakning_indata Batteriberakningsindata) {
            // DesignData is assigned field by field without new, which C# allows only for a
            // struct. Every field must be set before ret is returned, so a field added to
            // DesignData must also be set here.
            DesignData ret;

            // The mode value tells the DLL whether tEvaporationOrCondensation is a condensing
            // temperature (3) or an evaporating temperature (4).
            if (Batteriberakningsindata.kondensorberakning)
                ret.mode = 3;   // kondensorberäkning
            else
                ret.mode = 4;   // förångarberäkning

            ret.fluid = 10;

            ret.fluidSpecification = 0.0;
            ret.maxAllowFluidPressureDrop = 29000.0;
            ret.amsl = 0.0;
            ret.foulingFactor = 0.0;
            ret.safetyFactor = 0.0;
            ret.capacity = 0.0;
            ret.percentageDehumidification = 0.95;
            ret.airProperties = 0.0;
            ret.inverse = 1;
            ret.timeOutMilliSeconds = 10000;
            ret.checkInput = 0;
            // The password comes from Batteriberakningsindata.losenord, which batteriiteration
            // copies from Data before calling assembleCoilInData.
            ret.password = Batteriberakningsindata.losenord;
            ret.o_SHF = 0.0;
            ret.o_nominalCapacity = 0.0;
            ret.o_maxCapacity = 0.0;
            ret.o_warnings = 0;

            return ret;
        }

        /// <summary>
        /// Tolkar batterikoden till batteridata för DLL-beräkningen.
        /// </summary>
        /// <param name="coilcode">Batterikod</param>
        /// <param name="condenser">true vid kondensorberäkning</param>
        /// <returns>Batteridata till DLL:en</returns>
        public CoilData SetCoilData(string coilcode, bool condenser) {
            // Parsing must come before the conversions below. getDataFromCoilCode fills the
            // instance fields they read and returns the header values and turbo-fin flag by ref.
            int headerValue1 = 0, headerValue2 = 0, turboFins = 0;
            coilCodeString = coilcode;
            getDataFromCoilCode(ref headerValue1, ref headerValue2, ref turboFins);

            int temp;
            CoilData ret = new CoilData();
            // Each converter falls back to a default for values it does not list, so an unreadable
            // code still yields valid DLL numbers.
            ret.geometry = convertExternalDiameterToGeometry(external_diameter);
            ret.tubesType = convertTubeWallThicknessToTubeType(nominal_tube_wall_thickness);
            ret.finSpacing = convertFinSpacingToNumber(fin_spacing);
            ret.finType = calcFinType(nominal_fin_thickness, fin_material_last_letter);
            ret.circuitsType = 3;
            // Unused tubes: 10 tubes per row × 4 rows − 38 used gives 2. This product uses
            // stringToint, which gives 0 on bad text; length, height, rows and circuits use
            // stringToInt, which gives 1.
            ret.notUsedTubes = stringToint(number_of_tubes_per_row) * stringToint(number_of_rows) - total_number_of_tubes_used;
            ret.length = stringToInt(length_of_finned_package);
            // Height is tubes per row times 25, so 10 tubes give 250.
            ret.height = stringToInt(number_of_tubes_per_row) * 25;
            ret.nRows = stringToInt(number_of_rows);
            ret.nCircuits = stringToInt(number_of_circuits);
            ret.headerConfiguration = convertHeaderConfiguration(header_configuration);
            ret.turboFins = turboFins;

            ret.headerValue1 = headerValue1;
            ret.headerValue2 = headerValue2;
            // For condensers the two header values swap places: (3, 5) becomes (5, 3).
            if(condenser) {
                temp = ret.headerValue1;
                ret.headerValue1 = ret.headerValue2;
                ret.headerValue2 = temp;
            }

            // nollställ utdata
            ret.o_length = 0.0;
            // Output fields are cleared before the call so that they only ever hold what the DLL
            // writes.
            ret.o_height = 0.0;
            ret.o_nRows = 0.0;
            ret.o_nCircuits = 0.0;
            ret.o_primarySurface = 0.0;
            ret.o_secondarySurface = 0.0;
            ret.o_volume = 0.0;
            ret.o_weight = 0.0;
            ret.freeFinSpacing = 0.0;

            return ret;
        }
        //-------------------------------------------------------------------------------------------
        // Konvertera ytterdiameter till DLL:ens geometrivärde
        private int convertExternalDiameterToGeometry(int in_external_diameter) {
            // Diameters not listed fall back to 1, the same code as 5. A diameter of 7 maps to 4
            // and 8 maps to 3.
            int ret = 1;
            if (in_external_diameter == 5)
                ret = 1;
            else
                if (in_external_diameter == 6)
                    ret = 2;
                else
                    if (in_external_diameter == 8)
                        ret = 3;
                    else
                        if (in_external_diameter == 7)
                            ret = 4;

            return ret;
        }
        //-------------------------------------------------------------------------------------------
        // Konvertera rörväggtjocklek till DLL:ens rörtyp
        private int convertTubeWallThicknessToTubeType(int in_nominal_tube_wall_thickness) {
            // Wall thicknesses not listed fall back to 1, the same code as 28.
            int ret = 1;
            if (in_nominal_tube_wall_thickness == 28)
                ret = 1;
            else
                if (in_nominal_tube_wall_thickness == 30)
                    ret = 2;
                else
                    if (in_nominal_tube_wall_thickness == 35)
                        ret = 3;
                    else
                        if (in_nominal_tube_wall_thickness == 50)
                            ret = 4;
                        else
                            if (in_nominal_tube_wall_thickness == 33)
                                ret = 5;
                            else
                                if (in_nominal_tube_wall_thickness == 36)
                                    ret = 6;
                                else
                                    if (in_nominal_tube_wall_thickness == 25)
                                        ret = 7;
                                    else
                                        if (in_nominal_tube_wall_thickness == 40)
                                            ret = 8;

            return ret;
        }
        //-------------------------------------------------------------------------------------------
        // Konvertera lamelldelning till DLL:ens nummer
        private int convertFinSpacingToNumber(int in_fin_spacing) {
            // Fin spacings 16 to 60 map in ascending order to 1 to 15; any other value gives 1.
            int ret = 1;
            if (in_fin_spacing == 16)
                ret = 1;
            else
                if (in_fin_spacing == 18)
                    ret = 2;
                else
                    if (in_fin_spacing == 20)
                        ret = 3;
                    else
                        if (in_fin_spacing == 21)
                            ret = 4;
                        else
                            if (in_fin_spacing == 23)
                                ret = 5;
                            else
                                if (in_fin_spacing == 25)
                                    ret = 6;
                                else
                                    if (in_fin_spacing == 28)
                                        ret = 7;
                                    else
                                        if (in_fin_spacing == 30)
                                            ret = 8;
                                        else
                                            if (in_fin_spacing == 32)
                                                ret = 9;
                                            else
                                                if (in_fin_spacing == 36)
                                                    ret = 10;
                                                else
                                                    if (in_fin_spacing == 40)
                                                        ret = 11;
                                                    else
                                                        if (in_fin_spacing == 42)
                                                            ret = 12;
                                                        else
                                                            if (in_fin_spacing == 50)
                                                                ret = 13;
                                                            else
                                                                if (in_fin_spacing == 55)
                                                                    ret = 14;
                                                                else
                                                                    if (in_fin_spacing == 60)
                                                                        ret = 15;

            return ret;
        }
        //-------------------------------------------------------------------------------------------
        // Beräkna DLL:ens lamelltyp från lamelltjocklek och lamellmaterial
        private int calcFinType(string in_string_nominal_fin_thickness, char in_fin_material_last_letter) {
            // Fin type comes from thickness and the second letter of the fin material. Thickness
            // 10 with L, P, I, U or S gives 1, 6, 9, 10 or 11; 11 gives 2; 12 with L or P gives 3
            // or 7; 15 gives 4; 18 gives 5. Other combinations keep 1. Unreadable thickness text
            // counts as 0 through stringToint.
            int ret = 1;
            int nominal_fin_thickness = 0;
            nominal_fin_thickness = stringToint(in_string_nominal_fin_thickness);
            if (nominal_fin_thickness == 10) {
                if (in_fin_material_last_letter == 'L') {
                    ret = 1;
                } else if (in_fin_material_last_letter == 'P') {
                    ret = 6;
                } else if (in_fin_material_last_letter == 'I') {
                    ret = 9;
                } else if (in_fin_material_last_letter == 'U') {
                    ret = 10;
                } else if (in_fin_material_last_letter == 'S') {
                    ret = 11;
                }
            } else if (nominal_fin_thickness == 11) {
                    ret = 2;
            } else if (nominal_fin_thickness == 12) {
                if (in_fin_material_last_letter == 'L')
                    ret = 3;
                else
                    if (in_fin_material_last_letter == 'P')
                        ret = 7;

                    } else if (nominal_fin_thickness == 15) {
                    ret = 4;
            } else if (nominal_fin_thickness == 18) {
                ret = 5;
            }

            return ret;
        }
        //-------------------------------------------------------------------------------------------
        // Konvertera gasrörets diameter till DLL:ens headervärde
        private int convertGasHeaderToHeaderValue(double in_gas_header) {
            // Compares exactly against the listed diameters; any other value gives 0.
            int ret = 0;
            if (in_gas_header == 12)
                ret = 1;
            else
                if (in_gas_header == 16)
                    ret = 2;
                else
                    if (in_gas_header == 22)
                        ret = 3;
                    else
                        if (in_gas_header == 28)
                            ret = 4;
                        else
                            if (in_gas_header == 35)
                                ret = 5;
                            else
                                if (in_gas_header == 42)
                                    ret = 6;
                                else
                                    if (in_gas_header == 54)
                                        ret = 7;
                                    else
                                        if (in_gas_header == 76)
                                            ret = 8;
                                        else
                                            if (in_gas_header == 89)
                                                ret = 9;

            return ret;
        }
        //-------------------------------------------------------------------------------------------
        // Konvertera headerdiameter (text) till DLL:ens headervärde
        private int convertHeaderDiameterToHeaderValue(string inputString) {
            // Text variant that matches exact strings, with "76.1" and "88.9" for codes 8 and 9.
            // Any other text gives 10, whereas the numeric variant gives 0.
            int ret = 0;
            if (inputString == "12")
                ret = 1;
            else
                if (inputString == "16")
                    ret = 2;
                else
                    if (inputString == "22")
                        ret = 3;
                    else
                        if (inputString == "28")
                            ret = 4;
                        else
                            if (inputString == "35")
                                ret = 5;
                            else
                                if (inputString == "42")
                                    ret = 6;
                                else
                                    if (inputString == "54")
                                        ret = 7;
                                    else
                                        if (inputString == "76.1")
                                            ret = 8;
                                        else
                                            if (inputString == "88.9")
                                                ret = 9;
                                            else
                                                ret = 10;

            return ret;
        }
        //-------------------------------------------------------------------------------------------
        // Konvertera headerkonfiguration till DLL:ens värde
        private int convertHeaderConfiguration(string in_header_configuration) {
            // "L" gives 0, "T" gives 1 and "1/3" gives 2; anything else also gives 1.
            int ret = 1;
            if (in_header_configuration == "L") {
                ret = 0;
            } else if (in_header_configuration == "T") {
                ret = 1;
            } else if (in_header_configuration == "1/3") {
                ret = 2;
            }
            return ret;
        }
        //-------------------------------------------------------------------------------------------
        // parse sträng till heltal
        private int stringToint(string stringValue) {
            // Returns 0 when the text is not an integer, so "12a" gives 0.
            int intValue = 0;
            bool success = Int32.TryParse(stringValue, out intValue);
            if (!success) {
                intValue = 0;
            }
            return intValue;
        }

        //-------------------------------------------------------------------------------------------
        // parse sträng till nummer
        private double stringToDouble(string stringValue) {
            double doubleValue = 0;
            bool success = Double.TryParse(stringValue, out doubleValue);
            if (!success) {
                // A failed parse returns a float literal widened to double, so the value is about
                // −1111.09998 rather than exactly −1111.1.
                doubleValue = -1111.1f;
            }
            return doubleValue;
        }

        /// <summary>
        /// Int32.Parse throws on null, bad format or overflow, and all three cases are caught here.
        /// </summary>
        private int stringToInt(string stringValue) {
            int intValue = 0;
            try {
                intValue = Int32.Parse(stringValue);
            } catch (Exception) {
                intValue = 1;   // ogiltigt värde ger 1 så att alla längder godtas, t.ex. length=1mm
            }
            return intValue;
        }

        // Hämta data från Coilcode som sträng
        public void getDataFromCoilCode(ref Int32 headerValue1, ref Int32 headerValue2, ref Int32 turboFins) {
            // Scans coilCodeString in two phases. Until the text "R " has been gathered since the
            // last separator, '.' ends a field and advances the position counter, while '\n' ends
            // a field and resets the counter to 0; positions 0 to 14 go to the instance fields.
            // After that, '/' and ' ' end fields, only '/' advances the counter, and pieces at
            // positions 14 and 15 become headerValue2 and headerValue1. A field is stored only
            // when a separator follows it.
            string cell = "";
            string sCoilKode = null;
            int rad_längd;
            int i = 0;
            int space_counter = 0;
            bool bFoundHeader = false;

            // # of chars in CoilCode
            rad_längd = Enumerable.Count(coilCodeString);

            // Gå igenom batterikoden tecken för tecken
            for (i = 0; i < rad_längd; i++) {
                // The marker is tested on the text gathered before the current character. The
                // character that completes "R " is appended first, and the switch happens on the
                // next character, which is then handled in header mode. The counter is not reset,
                // so header positions continue from the count reached in the first phase.
                if (cell == "R ") {
                    bFoundHeader = true;
                    cell = "";
                }
                if (bFoundHeader == true) {
                    // In header mode '.' is part of a field, so diameters such as 76.1 stay whole.
                    if ((Enumerable.ElementAt(coilCodeString, i) == '/') ||
                        (Enumerable.ElementAt(coilCodeString, i) == ' ')) {
                        sCoilKode = cell.Trim();
                        // Every separator at the same counter value reassigns the header value.
                        // With several spaces before the next '/', the last piece wins.
                        if (space_counter == 14) {
                            headerValue2 = convertHeaderDiameterToHeaderValue(sCoilKode);
                        } else if (space_counter == 15) {
                            headerValue1 = convertHeaderDiameterToHeaderValue(sCoilKode);
                        }
                        if (Enumerable.ElementAt(coilCodeString, i) == '/') {
                            space_counter++;
                        }
                        cell = "";
                    } else {
                        cell = cell + Enumerable.ElementAt(coilCodeString, i);
                    }
                } else {
                    // In the first phase '.' splits fields, so "8.30.CU." sets external_diameter
                    // to 8, the wall thickness to 30 and tube_material to CU.
                    if ((Enumerable.ElementAt(coilCodeString, i) == '.') || (Enumerable.ElementAt(coilCodeString, i) == '\n')) {
                        sCoilKode = cell.Trim();
                        if (space_counter == 0) { external_diameter = stringToint(sCoilKode); }
                        else if (space_counter == 1) { nominal_tube_wall_thickness = stringToint(sCoilKode); }
                        else if (space_counter == 2) { tube_material = sCoilKode; }
                        else if (space_counter == 3) { nominal_fin_thickness = sCoilKode; }
                        else if (space_counter == 4) {
                            fin_material = sCoilKode;
                            // The fin material needs at least two characters; a shorter piece
                            // makes the indexing throw IndexOutOfRangeException.
                            fin_material_last_letter = fin_material[1];
                            fin_material_first_letter = fin_material[0];
                            if (fin_material_first_letter == 'X')
                                turboFins = 1;
                            else
                                turboFins = 0;
                    }
                        else if (space_counter == 5) number_of_tubes_per_row = sCoilKode;
                        else if (space_counter == 6) number_of_rows = sCoilKode;
                        else if (space_counter == 7) length_of_finned_package = sCoilKode;
                        else if (space_counter == 8) fin_spacing = stringToint(sCoilKode);
                        else if (space_counter == 9) type_of_application = sCoilKode;
                        else if (space_counter == 10) air_flow_orientation = sCoilKode;
                        else if (space_counter == 11) air_flow_direction = sCoilKode;
                        else if (space_counter == 12) number_of_circuits = sCoilKode;
                        else if (space_counter == 13) total_number_of_tubes_used = stringToint(sCoilKode);
                        else if (space_counter == 14) header_configuration = sCoilKode;
                        // '\n' restarts positions at 0, so a later line of the code overwrites
                        // fields from the first position onward.
                        if (Enumerable.ElementAt(coilCodeString, i) == '\n') {
                            space_counter = 0;
                        } else if (Enumerable.ElementAt(coilCodeString, i) == '.') {
                            space_counter++;
                        }
                        cell = "";
                } else {
                        cell = cell + Enumerable.ElementAt(coilCodeString, i);
                    }
                } // if
            } // for
        } // getDataFromCoilCode

        /// <summary>
        /// Resets the five fields that the single-calculation methods write; all other fields of
        /// the result are left untouched.
        /// </summary>
        private void init_struct_Batteriiterationsresultat(ref Batteriiterationsresultat batteriiterationsresultat) {
            batteriiterationsresultat.P_batteri = 0.0;
            batteriiterationsresultat.T = 0.0;
            batteriiterationsresultat.RH = 0.0;
            batteriiterationsresultat.T_forangning_kondensering = 0.0;
            batteriiterationsresultat.batterikod = "";
        }

    }
}
