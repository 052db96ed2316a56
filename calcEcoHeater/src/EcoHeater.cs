/*
 * Computes the operating point of an air-to-water heat pump unit for a COM caller. It loads unit
 * properties and the compressor and condenser CSV tables, then repeatedly runs the evaporator,
 * condenser and compressor models until the compressor's cooling capacity matches the cooling the
 * air stream should give up. The first pass works out the inlet air state, the mass flows and the
 * target cooling capacity, and seeds start values. Later passes carry the previous record forward,
 * move the target toward the compressor result and rerun the models. Each pass fills one OutData
 * record indexed by the iteration counter. The ref outputs are refreshed from that record after
 * every pass, so an early return still reports the latest values.
 */
using calcEcoHeater;
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace calcEcoHeater
{
    /// <summary>
    /// This class is used to calculate EcoHeater unit properties
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("1596D6D5-2272-4E43-A3BC-2C0EC6912E71"), ProgId("calcEcoHeater.EcoHeater")]
    [ComDefaultInterface(typeof(IEcoHeater))]
    [ComVisible(true)]
    public class EcoHeater : IEcoHeater
    {
        /// <summary>
        /// Filled by calcUnitProperties at the start of each calc_ecoheater call; its limits,
        /// coefficients and start values are read by every step of both iteration methods.
        /// </summary>
        private UnitProperties unit = new UnitProperties();
        /// <summary>
        /// Runs the input check before iterating and the final error and warning checks, and
        /// records the evaporator's recalculation code and the no-convergence flag between those
        /// checks.
        /// </summary>
        private CheckInputData checkInputData = new CheckInputData();
        private Csv csvCompressor = new Csv();
        private Csv csvDischargeSH = new Csv();
        private Csv csvCondenser = new Csv();
        private Condenser condenser = new Condenser();     
        private Evaporator evaporator = new Evaporator();
        private Compressor compressor = new Compressor();
        private DischargeSH dischargeSH = new DischargeSH();
        /// <summary>
        /// Rebuilt field by field before each evaporator call, so nothing from an earlier pass or
        /// call survives except what is assigned again.
        /// </summary>
        private CoilCalc_inData coilCalc_inData;
        private CoilIterationResult coilIterationResult;
        private CalcAirAfterEvaporator calcAirAfterEvaporator = new CalcAirAfterEvaporator();

        /// <summary>
        /// Filled by calc_AirAfterEvaporator through its ref argument; only its T and x are read
        /// back as exhaust temperature and humidity.
        /// </summary>
        private Air downStreamAir;
        /// <summary>
        /// Only T, RH, x and m_torr are assigned before it is passed as the upstream air state.
        /// </summary>
        private CoilCalc_inData upStreamAir;
        /// <summary>
        /// One record per pass, indexed by the iteration counter. Pass i reads records i-1 and i-2
        /// and record 0's target cooling capacity, so the records must be filled in order starting
        /// at 0.
        /// </summary>
        private OutData[] outData = new OutData[25];
        /// <summary>
        /// A field rather than a local so that after the loop ends by break it still indexes the
        /// converged record used for the final checks. The iteration methods receive their own i
        /// parameter.
        /// </summary>
        private int i;

        #region calc_ecoheater
        /// <summary>
        /// Calculates  key file properties for EcoHeater unit-version
        /// </summary>
        public int calc_ecoheater(
               string passREcalc,                    
               string dataPath,                       // data file directory       
               string unitType,                      // EHn, HC, WHC
               bool variableWaterFlow,             // true / false
               float volFlowWater_lPerSec,           // l/s
               float tempWaterInC,                   // °C
               float dTWater,                        // K
               float waterGlycolPcnt,
               float tempAirIn,                      // °C
               float RhAirInPcnt,
               float volFlowAir_m3PerSec,            // m³/s
               int maxNbrOfIterations,
               int minNbrOfIterations,
               ref float out_tempAirInC,             // °C
               ref float out_RhAirInPcnt,
               ref float out_volFlowAirIn_m3PerSec,  // m³/s
               ref float out_humidityAirIn,          // kg/kg
               ref float out_densityAirIn_kgPerm3,   // kg/m³
               ref float out_enthalpyAirIn,          // kJ/kg
               ref float out_massFlowUpstreamEvaporator, // kg/s
               ref float out_massFlow_mDry,          // kg/s
               ref float out_tempEvaporation,        // °C
               ref float out_tempCondensation,       // °C
               ref float out_dTWaterOutTCond,        // K
               ref float out_dischargeSuperheat,     // K
               ref float out_tempExhaust,            // °C
               ref float out_humidityExhaustAir,     // kg/kg
               ref float out_enthalpyExhaustAir,     // kJ/kg
               ref float out_desiredCoolingCapacity_kW, // kW
               ref float out_compressorCoolingCapacity_kW, // kW
               ref float out_COPCooling,
               ref float out_compressorElP_kW,       // kW
               ref float out_compressorFreqHz,       // Hz
               ref float out_compressorMinFreqHz,    // Hz
               ref float out_compressorMaxFreqHz,    // Hz
               ref float out_heatingCapacity,        // kW
               ref float out_heatingDeltaCapacity,   // kW
               ref float out_COPHeating,
               ref float out_volFlowWater_lPerSec,   // l/s
               ref float out_tempWaterInC,           // °C,
               ref float out_tempWaterOutC,          // °C,
               ref float out_dTWater,                // K,
               ref float out_dPWater,                // kPa
               ref float out_dPAirCoil,              // kPa
               ref int out_pipeSize,                 // mm
               ref int out_warnings,                 // int
               ref int out_errors,                   // int
               ref int out_nbrOfIterationsDone,      // int
               ref bool ConvergenceIsReached)
        {
            int returnVal = 0;           // returned from functions
            bool csvError = false;

            InData inData = new InData();
            inData.passWordREcalc = passREcalc;
            inData.unitType = unitType;
            inData.variableWaterFlow = variableWaterFlow;  
            inData.volFlowWater_lPerSec = volFlowWater_lPerSec;    
            inData.tempWaterInC = tempWaterInC;            
            inData.dTWater = dTWater;                    
            inData.waterGlycolPcnt = waterGlycolPcnt;     
            inData.tempAirIn = tempAirIn;                 
            // The caller gives relative humidity in percent, but the models use a fraction; for
            // example 45 becomes 0.45, which matches the 1.0 used later for saturated air.
            inData.RhAirInPcnt = (RhAirInPcnt/100);               
            inData.volFlowAir_m3PerSec = volFlowAir_m3PerSec; 
            // Starting evaporation temperature handed to the evaporator model; both iteration
            // methods set it again before their evaporator call.
            inData.T_evaporation_start = -1.6;
            ConvergenceIsReached = false;
            // Clears any recalculation code left by an earlier call, because the same
            // checkInputData instance is reused across calls.
            checkInputData.setErrReCalc(0);

            // A nonzero code from loading the unit data is passed straight back before any output
            // is written.
            returnVal = unit.calcUnitProperties(dataPath, inData.unitType, inData.waterGlycolPcnt, 134, 93.0f);
            if (returnVal != 0)         // an error has occured in unit-file 
            {
                return returnVal;         // return error to Excel VBA
            }

            // Checks the inputs against record 0 before any iteration. If errors are found, the
            // method returns 0 and reports them only through out_errors.
            out_errors = checkInputData.checkErrors(unit, inData, outData[0], 70.0f, true, false);
            if (out_errors != 0)   // common errors or output-errors
            {
                return 0;
            }

            // Upper bound for the evaporation temperature; for example, 20 °C inlet air with 5 K
            // suction superheat allows at most 15 °C.
            inData.T_evaporation_max = inData.tempAirIn - unit.suctionSuperheat;

            // Read EcoHeater Compressor capacity-file into a float matrix 
            csvCompressor.ReadCsvFile(System.IO.Path.Combine(dataPath, "EcoHeaterCompressor.csv"), ref csvError);
            // Only this read has set csvError at this point, so the flag reflects the compressor
            // file alone.
            if (csvError == true)
            {
                return returnVal = 5001;
            }

            // Finds the row where the block for this unit type starts in column 0, then converts
            // the cells from that row on into the float table the compressor model reads.
            int rowStart = csvCompressor.getOffsetIncludingStringAtColumn(inData.unitType, 0);
            csvCompressor.putCellsInFloatArray(rowStart);
            csvCompressor.extrapolateRowsInArray(5, 4, 0, 30);  // from and including row#5, column#4 & Compressor freq. 30Hz
            csvCompressor.extrapolateRowsInArray(15, 4, 0, 30); // from and including row#15, column#4 & Compressor freq. 30Hz

            // Read EcoHeater Condenser capacity-file into a float matrix
            csvCondenser.ReadCsvFile(System.IO.Path.Combine(dataPath, "EcoHeaterCondenser.csv"), ref csvError);
            if (csvError == true)
            {
                return returnVal = 6001;
            }

            int rowStart1 = csvCondenser.getOffsetIncludingStringAtColumn(inData.unitType, 0);
            csvCondenser.putCellsInFloatArray(rowStart1);

            // Each pass fills outData[i]. The loop normally ends through the break on convergence
            // or through one of the returns below, because the last permitted pass returns 3
            // before i can reach the loop bound.
            for (i = 0; i < unit.n_antal_iterationer_max; i++)
            {
                // Set before the pass runs, so a pass that fails with an error code still counts
                // as done.
                out_nbrOfIterationsDone = i + 1;
                // Pass 0 seeds everything from the inputs; every later pass needs the previous
                // record and so cannot run first.
                if (i == 0)
                {
                    returnVal = iterationFirst(inData, unit, i);
                }
                else
                {
                    returnVal = iterationAfterFirst(inData, unit, i);
                }

                // Air
                out_tempAirInC = outData[i].tempAirInC;
                out_RhAirInPcnt = outData[i].RhAirInPcnt;
                out_volFlowAirIn_m3PerSec = outData[i].volFlowAirIn_m3PerSec;
                out_humidityAirIn = outData[i].humidityAirIn;
                out_densityAirIn_kgPerm3 = outData[i].densityAirIn_kgPerm3;
                out_enthalpyAirIn = outData[i].enthalpyAirIn;
                out_massFlowUpstreamEvaporator = outData[i].massFlowUpstreamEvaporator;
                out_massFlow_mDry = outData[i].massFlow_mDry;

                // Calculation data
                out_tempEvaporation = outData[i].tempEvaporation;
                out_tempCondensation = outData[i].tempCondensation;
                out_dTWaterOutTCond = outData[i].dTWaterOutTCond;
                out_dischargeSuperheat = outData[i].dischargeSuperheat;
                out_tempExhaust = outData[i].tempExhaust;
                out_humidityExhaustAir = outData[i].humidityExhaustAir;
                out_enthalpyExhaustAir = outData[i].enthalpyExhaustAir;

                // Compressor heating/cooling:
                out_desiredCoolingCapacity_kW = outData[i].desiredCoolingCapacity_kW;
                out_compressorCoolingCapacity_kW = outData[i].compressorCoolingCapacity_kW;
                out_COPCooling = outData[i].COPCooling;
                out_compressorElP_kW = outData[i].compressorElP_kW;
                out_compressorFreqHz = outData[i].compressorFreqHz;
                out_heatingCapacity = outData[i].heatingCapacity;
                out_heatingDeltaCapacity = outData[i].heatingDeltaCapacity;
                out_COPHeating = outData[i].COPHeating;

                // Water on the condenser-side:
                out_volFlowWater_lPerSec = outData[i].volFlowWater_lPerSec;
                out_tempWaterInC = outData[i].tempWaterInC;
                out_tempWaterOutC = outData[i].tempWaterOutC;
                out_dTWater = outData[i].dTWater;
                out_dPWater = outData[i].dPWater;
                out_dPAirCoil = outData[i].dPAirCoil;

                // Material
                out_pipeSize = outData[i].pipeSize;

                // Limit-values from file
                out_compressorMinFreqHz = unit.comprMinFrequency;
                out_compressorMaxFreqHz = unit.comprMaxFrequency;

                // Convergence is tested only from minNbrOfIterations on, and never on pass 0,
                // because the test reads record i-1. It requires the relative gap |desired −
                // compressor| / desired to be at most nBreakIteration in both this pass and the
                // previous one. For example, 10 kW desired and 9.8 kW delivered gives 0.02, which
                // passes if nBreakIteration were 0.05.
                if (i >= minNbrOfIterations && i > 0) // minNbrOfIterations
                {
                    //caclulation for convergence-check
                    if ((Math.Abs((outData[i].desiredCoolingCapacity_kW - outData[i].compressorCoolingCapacity_kW) / outData[i].desiredCoolingCapacity_kW) <= unit.nBreakIteration) && (Math.Abs((outData[i - 1].desiredCoolingCapacity_kW - outData[i - 1].compressorCoolingCapacity_kW) / outData[i - 1].desiredCoolingCapacity_kW) <= unit.nBreakIteration))
                    {
                        // Convergence is flagged before the limit checks, so the caller sees
                        // ConvergenceIsReached true even when 5103 or 2 is returned.
                        ConvergenceIsReached = true;
                        checkInputData.setErrNoConvergence(false);
                        // These two returns leave the method before the final error and warning
                        // checks; the minimum-frequency test is made first, so it takes priority
                        // over the heating-delta warning.
                        if (outData[i].compressorFreqHz < unit.comprMinFrequency)
                        {
                            returnVal = 5103;    // compressor frequency below minimum
                            return returnVal;
                        }
                        // 5. Heating Delta Capacity <= unit.maxHeatDiffComprCondenser
                        if (outData[i].heatingDeltaCapacity > unit.maxHeatDiffComprCondenser)
                        {
                            returnVal = 2;        // warning
                            return returnVal;
                        }
                        // Only this exit path reaches the final checks with i pointing at the
                        // converged record.
                        break;
                    }
                    else
                    {
                        ConvergenceIsReached = false;
                    }
                }
                
                // An error code from the pass stops the loop only after the outputs have been
                // copied and convergence has been tested.
                if (returnVal != 0)
                {
                    return returnVal;
                }
                // The caller's limit and the unit file's limit both apply, and whichever is
                // smaller stops the loop with code 3. A pass that is allowed to run still gets its
                // convergence test above first.
                if (i + 1 >= maxNbrOfIterations)
                {
                    return returnVal = 3;
                }
                if (i + 1 >= unit.n_antal_iterationer_max)
                {
                    return returnVal = 3;
                }
            }

            // Final checks use the converged record, with the flags reversed from the input check
            // so that outputs are judged instead of inputs.
            out_errors = checkInputData.checkErrors(unit, inData, outData[i], 70.0f, false, true);
            out_warnings = checkInputData.checkWarnings(unit, inData, outData[i], false, true);
            return returnVal;
        }
        #endregion
        #region iterationAfterFirst
        /// <summary>
        ///  duty calculation
        /// </summary>
        private int iterationAfterFirst(InData inData, UnitProperties unit, int i)
        {
            int returnVal = 0;
            // Divisor used only on passes 1 and 2 to move the target toward the compressor result:
            // the target moves only a tenth of the way on pass 1 and half of the way on pass 2.
            int y = 2;                          // calculated from previous return-values
            float dT=0;                          // T_forangning_kondensering
            if (i == 1)
            {
                y = 10;
            }
            else
            {
                y = 2;
            }
            // Inlet air, water and material values do not change during the solve, so they are
            // carried forward from the previous record.
            outData[i].humidityAirIn = outData[i - 1].humidityAirIn;
            outData[i].massFlow_mDry = outData[i - 1].massFlow_mDry;
            outData[i].tempAirInC = outData[i - 1].tempAirInC;
            outData[i].RhAirInPcnt = outData[i - 1].RhAirInPcnt;
            outData[i].volFlowWater_lPerSec = outData[i - 1].volFlowWater_lPerSec;
            outData[i].tempWaterInC = outData[i - 1].tempWaterInC;
            outData[i].dTWater = outData[i - 1].dTWater;
            outData[i].volFlowAirIn_m3PerSec = outData[i - 1].volFlowAirIn_m3PerSec;
            outData[i].densityAirIn_kgPerm3 = outData[i - 1].densityAirIn_kgPerm3;
            outData[i].fuseAndPowersupply = outData[i - 1].fuseAndPowersupply;
            outData[i].massFlowUpstreamEvaporator = outData[i - 1].massFlowUpstreamEvaporator;
            outData[i].pipeSize = outData[i - 1].pipeSize;
            outData[i].finSpacing = outData[i - 1].finSpacing;
            outData[i].dPAirCoil = outData[i - 1].dPAirCoil;
            // iterate toward desired Capacity
            if (i <= 2)
            {
                // The new target lies between the previous delivered and desired capacities. For
                // example, on pass 1 with a previous desired value of 12 kW and a delivered value
                // of 10 kW: 10 + 2/10 = 10.2 kW.
                outData[i].desiredCoolingCapacity_kW = (outData[i - 1].compressorCoolingCapacity_kW + ((outData[i - 1].desiredCoolingCapacity_kW - outData[i - 1].compressorCoolingCapacity_kW) / y));               
            }
            else
            {
                // From pass 3 on, the target is the mean of the desired and delivered capacities
                // of the two previous passes. For example, (10.2 + 10 + 10.1 + 10.05) / 4 ≈ 10.09
                // kW, which damps oscillation.
                outData[i].desiredCoolingCapacity_kW = (outData[i - 1].desiredCoolingCapacity_kW + outData[i - 1].compressorCoolingCapacity_kW + outData[i - 2].desiredCoolingCapacity_kW + outData[i - 2].compressorCoolingCapacity_kW) / 4;
            }

            // Initialize temporary variables
            inData.T_evaporation_start = (float)-1.6;
            // The evaporator starts from the previous pass's evaporation and condensation
            // temperatures and aims at this pass's target capacity.
            coilCalc_inData.condenserCalculation = false;
            coilCalc_inData.coilCode = unit.evaporatorCode;
            coilCalc_inData.T = inData.tempAirIn;
            coilCalc_inData.RH = inData.RhAirInPcnt;
            coilCalc_inData.x = 0.0f;
            coilCalc_inData.x_saturated = 0.0f;
            coilCalc_inData.rho = 0.0f;
            coilCalc_inData.h = 0.0f;
            coilCalc_inData.m = 0.0f;
            coilCalc_inData.m_torr = 0.0f;
            coilCalc_inData.V = inData.volFlowAir_m3PerSec;
            coilCalc_inData.V_rho_12 = 0.0f;
            coilCalc_inData.dischargesuperheat = 0.0f;
            coilCalc_inData.T_evaporation = outData[i - 1].tempEvaporation;
            coilCalc_inData.suctionsuperheat = unit.suctionSuperheat;
            coilCalc_inData.T_condensation = outData[i - 1].tempCondensation;
            coilCalc_inData.subcooling = unit.subCooling;
            coilCalc_inData.P_capacityCoilDesired = outData[i].desiredCoolingCapacity_kW;
            coilCalc_inData.P_capacityCoilResult = 0.0f;
            coilCalc_inData.vaxel = true;
            inData.T_evaporation_min = (float)-1.6;

            //EVAPORATOR
            coilIterationResult= evaporator.calc_evaporator(coilCalc_inData, inData, unit, ref returnVal);
            // Stored before the error check, so a failing pass still shows the evaporator's
            // temperature in the outputs.
            outData[i].tempEvaporation = (float)coilIterationResult.T_forangning_kondensering;

            // Records the evaporator's code for the later checks, whether it is zero or not.
            checkInputData.setErrReCalc(returnVal);
            if (returnVal != 0)
            {
                return returnVal;
            }

            // From pass 11 on, the result is averaged with the previous evaporation temperature to
            // damp late oscillation.
            if (i >= 11)
            {
                outData[i].tempEvaporation = ((outData[i].tempEvaporation + outData[i-1].tempEvaporation) / 2);
            }

            //CONDENSER
            returnVal = condenser.calc_condenserCsv(csvCondenser, inData.unitType, outData[i - 1].volFlowWater_lPerSec, inData.tempWaterInC, outData[i - 1].dTWater, inData.waterGlycolPcnt, outData[i - 1].heatingCapacity, ref outData[i].heatingDeltaCapacity, ref outData[i].dTWaterOutTCond, ref outData[i].tempCondensation, ref dT);
            // The condenser step works from the previous record's water flow, dT and heating
            // capacity. It writes this record's heating delta, water-to-condensation difference
            // and condensation temperature, and any nonzero code ends the pass.
            if (returnVal != 0)
            {
                return returnVal;
            }

            // From pass 2 on, the temperature is averaged with the previous one again, so from
            // pass 11 it is damped twice. For example, an evaporator result of 2 with a previous
            // value of 0 gives 1 after the first average and 0.5 after this one.
            if (i >= 2)
            {
                outData[i].tempEvaporation = (outData[i - 1].tempEvaporation + outData[i].tempEvaporation) / 2;
            }
            
            //COMPRESSOR
            returnVal = compressor.calc_compressor(csvCompressor, unit, inData, unit.unitType, outData[i].tempEvaporation, outData[i].tempCondensation, unit.TCondensationMaxC, outData[i].dTWaterOutTCond, outData[i - 1].volFlowWater_lPerSec, inData.tempWaterInC, outData[0].desiredCoolingCapacity_kW, ref outData[i].compressorCoolingCapacity_kW, ref outData[i].COPCooling, ref outData[i].compressorFreqHz);
            // The compressor is given record 0's desired capacity on every pass, not this pass's
            // target. It returns cooling capacity, COP and frequency, and a nonzero code ends the
            // pass.
            if (returnVal != 0)
            {
                return returnVal;
            }
            
            // Electrical power is cooling divided by COP, and heating is cooling plus that power,
            // so COPHeating always equals COPCooling + 1. For example, 8 kW cooling at COP 4 gives
            // 2 kW, 10 kW heating and COPHeating 5.
            outData[i].compressorElP_kW = outData[i].compressorCoolingCapacity_kW / outData[i].COPCooling;
            outData[i].heatingCapacity = outData[i].compressorCoolingCapacity_kW + outData[i].compressorCoolingCapacity_kW / outData[i].COPCooling;
            outData[i].COPHeating = outData[i].heatingCapacity / outData[i].compressorElP_kW;

            // discharge superheat
            returnVal = dischargeSH.calc_dischargeSH(unit, outData[i].tempEvaporation, outData[i].tempCondensation, unit.suctionSuperheat, unit.subCooling, outData[i].compressorCoolingCapacity_kW, outData[i].compressorElP_kW, ref outData[i].dischargeSuperheat);
            // Discharge superheat is computed from this pass's temperatures, capacity and power.
            // Its result is stored only as output and does not feed the next pass.
            if (returnVal != 0)
            {
                return returnVal;
            }

            // Exhaust air after Evaporator
            outData[i].massFlow_mDry = outData[i - 1].massFlow_mDry;
            outData[i].enthalpyAirIn = outData[i - 1].enthalpyAirIn;
            outData[i].enthalpyExhaustAir = outData[i].enthalpyAirIn - (outData[i].compressorCoolingCapacity_kW / outData[i].massFlow_mDry);
   
            // down-stream
            upStreamAir.T = outData[i].tempAirInC;
            upStreamAir.RH = outData[i].RhAirInPcnt;
            upStreamAir.x = outData[i].humidityAirIn;
            upStreamAir.m_torr = outData[i].massFlow_mDry;

            calcAirAfterEvaporator.calc_AirAfterEvaporator(upStreamAir, outData[i].compressorCoolingCapacity_kW, unit.n_evaporation, ref downStreamAir);

            // Exhaust temperature and humidity are narrowed from the double results to float.
            outData[i].tempExhaust = (float)downStreamAir.T;               
            outData[i].humidityExhaustAir = (float)downStreamAir.x;

            //iterate toward desired Heat Capacity
            if (inData.variableWaterFlow)
            {
                // When variableWaterFlow is true, the flow stays at the caller's value and dT
                // follows from heat; when it is false, dT stays fixed and the flow is solved from
                // heating capacity / (densityWater · CpWater · dT) · 1000. For example, 10 / (1000
                // · 4.18 · 5) · 1000 ≈ 0.48.
                outData[i].volFlowWater_lPerSec = inData.volFlowWater_lPerSec;
            }
            else
            {
                outData[i].volFlowWater_lPerSec = (outData[i].heatingCapacity) / (unit.densityWater * unit.CpWater * outData[i].dTWater) * 1000;
            }

            if (inData.variableWaterFlow)
            {
                // The caller's flow is divided by 1000 to turn litres into cubic metres before the
                // outlet temperature is computed from heating capacity / (density · flow · Cp).
                outData[i].tempWaterOutC = outData[i].tempWaterInC + (outData[i].heatingCapacity) / (unit.densityWater * ((inData.volFlowWater_lPerSec / 1000)) * unit.CpWater);   
            }
            else
            {
                outData[i].tempWaterOutC = outData[i].tempWaterInC + inData.dTWater; 
            }            

            if (inData.variableWaterFlow)
            {
                // With a fixed flow, dT is recomputed from this pass's heating capacity; otherwise
                // the previous dT is kept, so it stays at the caller's value from pass 0 on.
                outData[i].dTWater = (outData[i].heatingCapacity) / (unit.densityWater * ((inData.volFlowWater_lPerSec / 1000)) * unit.CpWater);
            }
            else
            {
                outData[i].dTWater = outData[i - 1].dTWater;
            }

            // dPWater
            double lPerSecCond = outData[i].volFlowWater_lPerSec;
            // Quadratic pressure-drop fit in the water flow, dP = C2·q² + C1·q + C0, taken as an
            // absolute value so the output is never negative.
            outData[i].dPWater = Math.Abs((float)Math.Pow(lPerSecCond, 2) * unit.C2waterPressDrop + (float)lPerSecCond * unit.C1waterPressDrop + unit.C0waterPressDrop);

            return returnVal;
        }
        #endregion
        #region iterationFirst
        /// <summary>
        /// First calculation
        /// </summary>
        private int iterationFirst(InData inData, UnitProperties unit, int i)
        {
            int returnVal = 0;

            // Pass 0 has no earlier record, so every carried value is seeded from the inputs or
            // from unit-file start values.
            outData[i].tempWaterInC = inData.tempWaterInC;
            outData[i].dTWater = inData.dTWater;
            outData[i].tempAirInC = inData.tempAirIn;
            outData[i].RhAirInPcnt = inData.RhAirInPcnt;
            outData[i].volFlowAirIn_m3PerSec = inData.volFlowAir_m3PerSec;
            outData[i].fuseAndPowersupply = unit.fuseAndPowersupply;
            outData[i].pipeSize = unit.pipeSize;
            outData[i].finSpacing = unit.finSpacing;

            // Fixed-dT mode starts at the unit's maximum water flow; later passes replace it with
            // the flow solved from heating capacity.
            if (inData.variableWaterFlow)
            {
                outData[i].volFlowWater_lPerSec = inData.volFlowWater_lPerSec;
            }
            else
            {
                outData[i].volFlowWater_lPerSec = unit.volFlowMaxWater_lPerSec;
            }

            //dPWater
            CalcAirData airData = new CalcAirData();
            double lPerSecCond = outData[i].volFlowWater_lPerSec;
            // Same quadratic water pressure-drop fit as in later passes, but without the absolute
            // value.
            outData[i].dPWater = (float)Math.Pow(lPerSecCond, 2) * unit.C2waterPressDrop + (float)lPerSecCond * unit.C1waterPressDrop + unit.C0waterPressDrop;

            // dPAirCoil (coil pressure drop)
            Double m3PerSecCoil = inData.volFlowAir_m3PerSec / unit.SurfaceEvaporator;
            // Air volume flow divided by the evaporator surface gives the value fed into the
            // quadratic coil pressure-drop fit.
            outData[i].dPAirCoil = (float)Math.Pow(m3PerSecCoil, 2) * unit.C2coilAirPressDrop + (float)m3PerSecCoil * unit.C1coilAirPressDrop + unit.C0coilAirPressDrop;

            // Initial values for water in and out from Condenser
            outData[i].tempWaterInC = inData.tempWaterInC;
            // Start guesses: the outlet water is assumed to be warmer than the inlet by a
            // unit-file offset, and the condensation temperature is placed a further start offset
            // above that.
            outData[i].tempWaterOutC = inData.tempWaterInC + unit.dTempWaterSuppositionC;

            // Condensation temp 
            outData[i].tempCondensation = outData[i].tempWaterOutC + unit.dTCondensationWaterStartValue;

            // volumetric flow
            if (inData.variableWaterFlow)
            {
                outData[i].volFlowWater_lPerSec = inData.volFlowWater_lPerSec;
            }
            else
            {
                outData[i].volFlowWater_lPerSec = unit.volFlowMaxWater_lPerSec;
            }

            // Air in is temp, RH (from VBA-website)
            outData[i].humidityAirIn = (airData.calcRhAndTempToAbsHumidity(inData.tempAirIn, inData.RhAirInPcnt));
            // Density and enthalpy come from the inlet temperature and the humidity just computed,
            // so that line must run first.
            outData[i].densityAirIn_kgPerm3 = (airData.calcTempAndHumidityToDensity(inData.tempAirIn, outData[i].humidityAirIn));
            outData[i].enthalpyAirIn = (airData.calcTempAndHumidityToEnthalpy(inData.tempAirIn, outData[i].humidityAirIn));
            // Dry air mass flow removes the water vapour part. For example, 1.2 kg/m³ × 2 m³/s =
            // 2.4 kg/s moist air, which with x = 0.01 gives 2.4 / 1.01 ≈ 2.376 kg/s dry air.
            outData[i].massFlowUpstreamEvaporator = (outData[i].densityAirIn_kgPerm3 * inData.volFlowAir_m3PerSec);
            outData[i].massFlow_mDry = (outData[i].massFlowUpstreamEvaporator) / (1 + outData[i].humidityAirIn);

            // Exhaust air after Evaporator
            // Initial temp of exhaust air (this temp has is changed in the upgoing iterationCounter)
            outData[i].tempExhaust = unit.tempExhaustAirMin;

            // Initial RH for the Exhaust air, 
            float absoluteHumidityTrySaturateRh = airData.calcRhAndTempToAbsHumidity(outData[i].tempExhaust, 1.0f);
            // Saturation humidity at the start exhaust temperature decides the case. If the inlet
            // air holds no more than that, no water condenses and the humidity is kept; otherwise
            // the exhaust is set to saturation scaled by n_evaporation.
            if (outData[i].humidityAirIn <= absoluteHumidityTrySaturateRh)
            {
                outData[i].humidityExhaustAir = outData[i].humidityAirIn;
            }
            else
            {
                outData[i].humidityExhaustAir = absoluteHumidityTrySaturateRh * unit.n_evaporation;
            }

            // Calculate exhaust air enthalpy from exhaust air temperature and absolute humidity
            outData[i].enthalpyExhaustAir = (airData.calcTempAndHumidityToEnthalpy(outData[i].tempExhaust, outData[i].humidityExhaustAir));

            // disired Heating/cooling Capacity
            outData[i].desiredCoolingCapacity_kW = outData[i].massFlow_mDry * (outData[i].enthalpyAirIn - outData[i].enthalpyExhaustAir);

            // Initialize temporary variables        
            inData.T_evaporation_start = (float)-1.6;
            // The target cooling capacity computed just above, dry mass flow × (inlet − exhaust
            // enthalpy), is the value that every later compressor call receives through record 0.
            // For example, 2.376 kg/s × 8 kJ/kg ≈ 19 kW.
            coilCalc_inData.condenserCalculation = false;
            coilCalc_inData.coilCode = unit.evaporatorCode;
            coilCalc_inData.T = inData.tempAirIn;
            coilCalc_inData.RH = inData.RhAirInPcnt;
            coilCalc_inData.x = 0.0f;
            coilCalc_inData.x_saturated = 0.0f;
            coilCalc_inData.rho = 0.0f;
            coilCalc_inData.h = 0.0f;
            coilCalc_inData.m = 0.0f;
            coilCalc_inData.m_torr = 0.0f;
            coilCalc_inData.V = inData.volFlowAir_m3PerSec;
            coilCalc_inData.V_rho_12 = 0.0f;
            coilCalc_inData.dischargesuperheat = 0.0f;
            // The evaporator starts from the fixed start temperature and the seeded condensation
            // temperature, aiming at the target capacity.
            coilCalc_inData.T_evaporation = inData.T_evaporation_start;
            coilCalc_inData.suctionsuperheat = unit.suctionSuperheat;
            coilCalc_inData.T_condensation = outData[i].tempCondensation;
            coilCalc_inData.subcooling = unit.subCooling;
            coilCalc_inData.P_capacityCoilDesired = outData[i].desiredCoolingCapacity_kW;
            coilCalc_inData.P_capacityCoilResult = 0.0f;
            coilCalc_inData.vaxel = true;
            inData.T_evaporation_min = (float)-1.6;

            inData.T_evaporation_start = (float)-1.6;

            // EVAPORATOR
            coilIterationResult = evaporator.calc_evaporator(coilCalc_inData, inData, unit, ref returnVal);
            // The code is recorded before the early return, so the later checks can see why the
            // first pass stopped.
            checkInputData.setErrReCalc(returnVal);
            if (returnVal != 0)
            {
                return returnVal;
            }
            // Unlike later passes, nothing is stored from the evaporator when it fails here.
            outData[i].tempEvaporation = (float)coilIterationResult.T_forangning_kondensering;

            // CONDENSER
            outData[i].dTWaterOutTCond = unit.dTCondensationWaterStartValue;
            outData[i].dischargeSuperheat = unit.dischargeSuperheatStarValue;

            // COMPRESSOR
            returnVal = compressor.calc_compressor(csvCompressor, unit, inData, unit.unitType, outData[i].tempEvaporation, outData[i].tempCondensation, unit.TCondensationMaxC, unit.dTCondensationWaterStartValue, outData[i].volFlowWater_lPerSec, inData.tempWaterInC, outData[0].desiredCoolingCapacity_kW, ref outData[i].compressorCoolingCapacity_kW, ref outData[i].COPCooling, ref outData[i].compressorFreqHz);
            // The compressor receives the start value for the water-to-condensation difference and
            // the flow chosen above for this record.
            if (returnVal != 0)
            {
                return returnVal;
            }

            // Same relations as in later passes: power = cooling / COP, heating = cooling + power,
            // COPHeating = COPCooling + 1.
            outData[i].compressorElP_kW = outData[i].compressorCoolingCapacity_kW / outData[i].COPCooling;
            outData[i].heatingCapacity = outData[i].compressorCoolingCapacity_kW + outData[i].compressorCoolingCapacity_kW / outData[i].COPCooling;
            outData[i].COPHeating = outData[i].heatingCapacity / outData[i].compressorElP_kW;
    
            // iterations
            // Water-OUT to the Condenser
            if (inData.variableWaterFlow)
            {
                // With a fixed flow, the outlet temperature is the inlet plus heat / (density ·
                // flow · Cp), using the caller's flow converted from l/s. This replaces the start
                // guess made earlier.
                outData[i].tempWaterOutC = outData[i].tempWaterInC + (outData[i].heatingCapacity) / (unit.densityWater * ((inData.volFlowWater_lPerSec / 1000)) * unit.CpWater);
            }
            else
            {
                outData[i].tempWaterOutC = inData.tempWaterInC + inData.dTWater;
            }
            // Delta-temp Condenser
            if (inData.variableWaterFlow)
            {
                // The dT computed here becomes the value that later fixed-dT passes keep carrying
                // forward.
                outData[i].dTWater = (outData[i].heatingCapacity) / (unit.densityWater * ((inData.volFlowWater_lPerSec / 1000)) * unit.CpWater);
            }
            else
            {
                outData[i].dTWater = inData.dTWater;
            }

            // dPWater
            Double lPerSecCondIn = inData.volFlowWater_lPerSec;
            // The pressure drop is computed from the caller's water flow argument, using the same
            // quadratic coefficients as above.
            outData[i].dPWater = unit.C2waterPressDrop * (float)Math.Pow(lPerSecCondIn, 2) + unit.C1waterPressDrop * (float)lPerSecCondIn + unit.C0waterPressDrop;

            return returnVal;
        }
        #endregion

    }

}
