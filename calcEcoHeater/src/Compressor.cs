/*
 * Works out the operating point of a variable-speed compressor: cooling capacity, cooling COP and
 * frequency. It reads these from a performance table accessed through Csv.readValueFromArray. The
 * helper methods turn condensing and evaporating temperatures into a row and column offset with
 * the calculations class. Each reads four neighbouring cells and combines them through
 * intExtPol2points, first along condensing temperature and then along evaporating temperature. The
 * capacity cells lie at column offset +9 and the COP cells at row offset +10. calc_compressor
 * calls the four fixed-speed helpers, fits a frequency to the requested capacity, and can then
 * lower capacity so the fluid temperature rise stays under a limit.
 */
using System;

namespace calcEcoHeater
{
    /// <summary>
    /// Holds no fields; every method works only from its arguments and the shared Csv table, so
    /// calls can come in any order.
    /// </summary>
    class Compressor
    {
        /// <summary>
        /// Fills the three ref outputs and returns 0 on every path. Capacity and COP at the two
        /// table speeds anchor a straight line between minimum and maximum frequency. When
        /// inData.variableWaterFlow is set and a temperature limit is hit, a second pass overwrites
        /// the outputs with a reduced operating point.
        /// </summary>
        public int calc_compressor(Csv csv, UnitProperties unit, InData inData, string inDataAggregatnamn, float inDataTevap, float inDataTcond, float inDataTcondMax, float inDatadT_KondGlykolvatten, float inDataVolymFlode_literPerSek, float inDataTempGlykolvatten_in_C, float inDataPKylaMax, ref float utDataPKylEffektTotal_kW, ref float utDataCopKylaTotal, ref float utDataFrekvensTotalHz)
        {
            int status = 0;
            float Pkyla_kW;
            float comprFrequency;
            float copCooling;
            float PcondLoRps_kW;
            float Pcond_kW;
            float dT_condenseringGlykol;
            float dTWaterCalc;
            float PcaphiRps_kW;
            float PcaploRps_kW;
            float dTWaterAllowed;
            float PcondLimited_kW;
            float copCoolingHigh;
            float copCoolingLow;
            float copEstimate;
            float TCondGlykolCalc;
            float PkylaEstimate_kW;
            float comprFrequencyLimited;
            float PkylaLimited_kW;

            // Capacity at the high-speed block and at the low-speed block, for the same
            // temperatures, give the two ends of the frequency line.
            PcaphiRps_kW = calc_compressor_Pcapacity_kW_HiRps(csv, inDataTcond, inDataTevap);
            PcaploRps_kW = calc_compressor_Pcapacity_kW_LoRps(csv, inDataTcond, inDataTevap);
            // Matching COPs at the two speeds are needed so COP can be placed on the same
            // frequency line as capacity.
            copCoolingHigh = calc_compressor_CopCoolingHiRps(csv, inDataTcond, inDataTevap);
            copCoolingLow = calc_compressor_CopCoolingLoRps(csv, inDataTcond, inDataTevap);
            // A request at or below high-speed capacity is met exactly. A larger request is capped
            // at the high-speed values in the else branch.
            if (inDataPKylaMax <= PcaphiRps_kW)
            {
                Pkyla_kW = inDataPKylaMax;
                // Straight line through (low-speed capacity, min frequency) and (high-speed
                // capacity, max frequency). Example: fmin 30, fmax 60, Plo 5, Phi 10, request 8
                // gives 60 + 30/5·(8−10) = 48. A request below Plo gives a frequency below fmin,
                // because nothing clamps it. Equal Plo and Phi make the float division infinite or
                // NaN.
                comprFrequency = unit.comprMaxFrequency + (unit.comprMaxFrequency - unit.comprMinFrequency) /
                    (PcaphiRps_kW - PcaploRps_kW) * (Pkyla_kW - PcaphiRps_kW);
                // Line through (fmin, low-speed COP) and (fmax, high-speed COP). Continuing the
                // example with copLow 4 and copHigh 3 at 48: 4 + (4−3)/(30−60)·(48−30) = 3.4.
                copCooling = copCoolingLow + (copCoolingLow - copCoolingHigh) /
                    (unit.comprMinFrequency - unit.comprMaxFrequency) * (comprFrequency - unit.comprMinFrequency);
            }
            else
            {
                // Request exceeds what the table gives at high speed, so the unit runs at maximum
                // frequency with its tabulated capacity and COP.
                Pkyla_kW = PcaphiRps_kW;
                comprFrequency = unit.comprMaxFrequency;
                copCooling = copCoolingHigh;
            }
            // Outputs are written here so they stand as the result whenever the variable-flow
            // correction below is skipped or its condition is false.
            utDataPKylEffektTotal_kW = Pkyla_kW;
            utDataCopKylaTotal = copCooling;
            utDataFrekvensTotalHz = comprFrequency;
            // Condenser heat equals cooling plus the input implied by COP, Pkyla·(1 + 1/COP).
            // Example: 8 kW at COP 3.4 gives about 10.35 kW.
            Pcond_kW = Pkyla_kW + Pkyla_kW / copCooling;
            // Temperature rise of the water flow carrying Pcond. The flow in litres per second is
            // divided by 1000 before multiplying by density and specific heat. Example: 12 kW,
            // density 1000, 0.5 l/s, Cp 4.18 gives 12 / 2.09 ≈ 5.74. Here the value feeds only the
            // test below.
            dTWaterCalc = Pcond_kW / (unit.densityWater * (inData.volFlowWater_lPerSec / 1000f) * unit.CpWater);
            // Without variable flow the first-pass results above are final.
            if (inData.variableWaterFlow == true)
            {
                // Correction runs when the condensing temperature is at or above its maximum. It
                // also runs when the computed rise exceeds the headroom TCondensationMaxC − inlet
                // water temperature − condensing offset.
                if (inDataTcond >= inDataTcondMax ||
                    dTWaterCalc > unit.TCondensationMaxC - inData.tempWaterInC - inDatadT_KondGlykolvatten)
                {
                    Pcond_kW = Pkyla_kW + Pkyla_kW / copCooling;
                    PcondLoRps_kW = PcaploRps_kW + PcaploRps_kW / copCoolingLow;
                    // Rise of the flow given by inDataVolymFlode_literPerSek. Here density is
                    // divided by 1000 instead of the flow, which gives the same product as in the
                    // earlier rise.
                    dT_condenseringGlykol = Pcond_kW /
                        ((unit.densityWater / 1000f) * inDataVolymFlode_literPerSek * unit.CpWater);
                    TCondGlykolCalc = inDataTempGlykolvatten_in_C + dT_condenseringGlykol + inDatadT_KondGlykolvatten;
                    // Allowed rise is the gap between the maximum condensing temperature and the
                    // glycol inlet temperature, minus the condensing offset.
                    dTWaterAllowed = inDataTcondMax - inDatadT_KondGlykolvatten - inDataTempGlykolvatten_in_C;
                    // Keeps the smaller of computed and allowed rise. Example: TcondMax 60, offset
                    // 5, inlet 45 gives 10 allowed, so a computed 12 becomes 10. When the two are
                    // equal, either branch gives the same value.
                    if (dT_condenseringGlykol < inDataTcondMax - inDatadT_KondGlykolvatten - inDataTempGlykolvatten_in_C)
                    {
                        dTWaterCalc = dT_condenseringGlykol;
                    }
                    else
                    {
                        dTWaterCalc = dTWaterAllowed;
                    }
                    // Heat the flow can take at the chosen rise; this becomes the condenser heat
                    // limit.
                    PcondLimited_kW = (unit.densityWater / 1000f) * inDataVolymFlode_literPerSek *
                            unit.CpWater * dTWaterCalc;
                    // COP for the reduced point is not yet known, so the midpoint of the current
                    // and low-speed COP is used to estimate cooling.
                    copEstimate = (copCooling + copCoolingLow) / 2f;
                    // Inverts Pcond = Pkyla·(1 + 1/COP) into Pkyla = Pcond·COP/(COP + 1). Example:
                    // 10 kW at COP 3 gives 7.5 kW.
                    PkylaEstimate_kW = PcondLimited_kW * (copEstimate / (copEstimate + 1));
                    // Same capacity-to-frequency line as before, written from the low-speed end.
                    // Example: Plo 5, Phi 10, fmin 30, fmax 60 and estimate 7.5 give 30 +
                    // (−30)/(−5)·2.5 = 45.
                    comprFrequencyLimited = unit.comprMinFrequency +
                        (unit.comprMinFrequency - unit.comprMaxFrequency) / (PcaploRps_kW - PcaphiRps_kW) *
                        (PkylaEstimate_kW - PcaploRps_kW);
                    // New COP lies on the line through (fmin, low-speed COP) and (first-pass
                    // frequency, first-pass COP). A first-pass frequency equal to fmin makes the
                    // divisor zero.
                    copCooling = copCoolingLow + (copCoolingLow - copCooling) /
                        (unit.comprMinFrequency - comprFrequency) *
                        (comprFrequencyLimited - unit.comprMinFrequency);
                    // Cooling is recomputed from the limited condenser heat with the new COP, so
                    // it can differ slightly from the midpoint-COP estimate used for the
                    // frequency.
                    PkylaLimited_kW = PcondLimited_kW * (copCooling / (copCooling + 1));
                    // Overwrites all three outputs set earlier; capacity, COP and frequency stay
                    // consistent with the limited point.
                    utDataPKylEffektTotal_kW = PkylaLimited_kW;
                    utDataCopKylaTotal = copCooling;
                    utDataFrekvensTotalHz = comprFrequencyLimited;
                }
            }
            // Status is never changed, so callers cannot detect errors from it.
            return status;
        }

        /// <summary>
        /// Capacity from the high-speed block, found from the four cells around (Tcond, Tevap).
        /// </summary>
        public float calc_compressor_Pcapacity_kW_HiRps(Csv csv, float Tcond, float Tevap)
        {
            float Pevap_kW = 0;
            float Pevap_kW2 = 0;
            float Pevap_kW3 = 0;
            float Pevap_kW4 = 0;
            int offsetFirstRow;
            int offsetFirstCol;
            // Row offset k is paired with condensing temperature 35 + 5k. Table rows k+2 and k+3
            // hold the values for 35 + 5k and 40 + 5k.
            offsetFirstRow = calculations.calcOffsetToFirstRow(Tcond, 35.0f, 40.0f, 45.0f, 50.0f, 55.0f, 60.0f, 65.0f, 70.0f);
            offsetFirstCol = calculations.calcOffsetToFirstCol(Tevap, -15.0f, -10.0f, -5.0f, 0.0f, 5.0f, 10.0f, 15.0f);
            // The +1 shifts the column index so that column c pairs with evaporating temperature
            // −15 + 5(c−1). Example: an offset of 2 becomes column 3 (−5 °C) and column 4 (0 °C).
            offsetFirstCol = offsetFirstCol + 1;
            /* Se Excel-data Presentacion_de_capacidad_de_refrigeracion_y_calefaccion.xlsx - Table HeatingCoolingCapacityTable
            First part of the table are capacities with the compressor at 60 Hz (approximate
            nominal frequency of HP for Finnish conditions).
            */
            Pevap_kW = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol);
            // Cells (row+2, c) and (row+3, c) share one evaporating temperature; cells at c+1
            // repeat the pair for the next one.
            Pevap_kW2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol);
            Pevap_kW3 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 1);
            Pevap_kW4 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 1);
            // Each column is first reduced along condensing temperature, giving one value per
            // evaporating temperature.
            float paxRps_kW_1 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, Pevap_kW,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, Pevap_kW2);
            float paxRps_kW_2 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, Pevap_kW3,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, Pevap_kW4);
            // The two column results are then combined along evaporating temperature, using the
            // grid temperatures of columns c and c+1.
            float paxRps_kW = calculations.intExtPol2points(Tevap, -15.0f + (offsetFirstCol - 1.0f) * 5.0f, paxRps_kW_1,
                -15.0f + offsetFirstCol * 5.0f, paxRps_kW_2);
            return paxRps_kW;
        }

        /// <summary>
        /// Same lookup as the high-speed capacity, but every column is shifted by 9 into the
        /// low-speed block. With column 3 the cells come from columns 12 and 13.
        /// </summary>
        public float calc_compressor_Pcapacity_kW_LoRps(Csv csv, float Tcond, float Tevap)
        {
            float Pevap_kW = 0;
            float Pevap_kW2 = 0;
            float Pevap_kW3 = 0;
            float Pevap_kW4 = 0;
            int offsetFirstRow;
            int offsetFirstCol;
            offsetFirstRow = calculations.calcOffsetToFirstRow(Tcond, 35.0f, 40.0f, 45.0f, 50.0f, 55.0f, 60.0f, 65.0f, 70.0f);
            offsetFirstCol = calculations.calcOffsetToFirstCol(Tevap, -15.0f, -10.0f, -5.0f, 0.0f, 5.0f, 10.0f, 15.0f);
            offsetFirstCol = offsetFirstCol + 1;
            /* Se Excel-data Presentacion_de_capacidad_de_refrigeracion_y_calefaccion.xlsx - Table HeatingCoolingCapacityTable
            Second part of table (row 11 -> 18) are capacities with the compressor at 30 Hz (lowest speed of the compressor).
            */
            Pevap_kW = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 9);
            // Only the column shift differs from the high-speed reads. Rows and grid temperatures
            // are unchanged, so both speeds share the same temperature grid.
            Pevap_kW2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 9);
            Pevap_kW3 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 1 + 9);
            Pevap_kW4 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 1 + 9);
            float paxRps_kW_1 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, Pevap_kW,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, Pevap_kW2);
            float paxRps_kW_2 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, Pevap_kW3,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, Pevap_kW4);
            float paxRps_kW = calculations.intExtPol2points(Tevap, -15.0f + (offsetFirstCol - 1.0f) * 5.0f, paxRps_kW_1,
                -15.0f + offsetFirstCol * 5.0f, paxRps_kW_2);
            return paxRps_kW;
        }

        /// <summary>
        /// High-speed COP, read from the same columns as high-speed capacity but ten rows lower.
        /// </summary>
        public float calc_compressor_CopCoolingHiRps(Csv csv, float Tcond, float Tevap)
        {
            float cop_1 = 0;
            float cop_2 = 0;
            float cop_3 = 0;
            float cop_4 = 0;
            int offsetFirstRow;
            int offsetFirstCol;
            offsetFirstRow = calculations.calcOffsetToFirstRow(Tcond, 35.0f, 40.0f, 45.0f, 50.0f, 55.0f, 60.0f, 65.0f, 70.0f);
            offsetFirstCol = calculations.calcOffsetToFirstCol(Tevap, -15.0f, -10.0f, -5.0f, 0.0f, 5.0f, 10.0f, 15.0f);
            offsetFirstCol = offsetFirstCol + 1;
            // The shift applies only to the reads. It is undone before the grid temperatures are
            // formed, so they still start at 35 °C.
            offsetFirstRow = offsetFirstRow + 10; // Tabellen är uppdelad i främre och bakre halvan. Alla innehåller 8 rader.
            cop_1 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol);
            cop_2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol);
            cop_3 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 1);
            cop_4 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 1);
            // Restores the unshifted offset; leaving the +10 would pair the cells with
            // temperatures 50 degrees too high.
            offsetFirstRow = offsetFirstRow - 10;
            float copAtTcond_1 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, cop_1,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, cop_2);
            float copAtTcond_2 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, cop_3,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, cop_4);
            float copCooling = calculations.intExtPol2points(Tevap, -15.0f + (offsetFirstCol - 1.0f) * 5.0f, copAtTcond_1,
                -15.0f + offsetFirstCol * 5.0f, copAtTcond_2);
            return copCooling;
        }

        /// <summary>
        /// Low-speed COP: rows shifted by 10 and columns by 9, so it reads the low-speed block of
        /// the COP section.
        /// </summary>
        public float calc_compressor_CopCoolingLoRps(Csv csv, float Tcond, float Tevap)
        {
            float cop_1 = 0;
            float cop_2 = 0;
            float cop_3 = 0;
            float cop_4 = 0;
            int offsetFirstRow;
            int offsetFirstCol;
            offsetFirstRow = calculations.calcOffsetToFirstRow(Tcond, 35.0f, 40.0f, 45.0f, 50.0f, 55.0f, 60.0f, 65.0f, 70.0f);
            offsetFirstCol = calculations.calcOffsetToFirstCol(Tevap, -15.0f, -10.0f, -5.0f, 0.0f, 5.0f, 10.0f, 15.0f);
            offsetFirstCol = offsetFirstCol + 1;
            offsetFirstRow = offsetFirstRow + 10; // Tabellen är uppdelad i främre och bakre halvan. Alla innehåller 8 rader.
            cop_1 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 9);
            cop_2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 9);
            cop_3 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 1 + 9);
            cop_4 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 1 + 9);
            offsetFirstRow = offsetFirstRow - 10;
            float copAtTcond_1 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, cop_1,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, cop_2);
            float copAtTcond_2 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, cop_3,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, cop_4);
            float copCooling = calculations.intExtPol2points(Tevap, -15.0f + (offsetFirstCol - 1.0f) * 5.0f, copAtTcond_1,
                -15.0f + offsetFirstCol * 5.0f, copAtTcond_2);
            return copCooling;
        }

        /// <summary>
        /// COP at any frequency. It combines the high-speed COP (columns c, c+1) and the low-speed
        /// COP (columns c+9, c+10) from the COP rows. The result is placed by frequency between
        /// ComprMinFrequency and ComprMaxFrequency. The name string is accepted but not read.
        /// </summary>
        public float calc_compressor_CopCooling(Csv csv, string inDataAggregatnamn, float Tcond, float Tevap, float ComprFrequency, float ComprMinFrequency, float ComprMaxFrequency)
        {
            float cop = 0;
            float copHi1 = 0;
            float copHi2 = 0;
            float copLo1 = 0;
            float copLo2 = 0;
            float copLoRps1 = 0;
            float copLoRps2 = 0;
            float copLoRps3 = 0;
            float copLoRps4 = 0;
            float temp;
            float temp2;
            float temp3;
            float temp4;
            float temp5;
            int offsetFirstRow;
            int offsetFirstCol;
            offsetFirstRow = calculations.calcOffsetToFirstRow(Tcond, 35.0f, 40.0f, 45.0f, 50.0f, 55.0f, 60.0f, 65.0f, 70.0f);
            offsetFirstCol = calculations.calcOffsetToFirstCol(Tevap, -15.0f, -10.0f, -5.0f, 0.0f, 5.0f, 10.0f, 15.0f);
            offsetFirstCol = offsetFirstCol + 1;
            offsetFirstRow = offsetFirstRow + 10; // Tabellen är uppdelad i främre och bakre halvan. Alla innehåller 8 rader.

            /* Se Excel-data Presentacion_de_capacidad_de_refrigeracion_y_calefaccion.xlsx - Table Heating Caoling Capacity Table
            First part (row 11 -> 18) are COP with the compressor at 60 Hz (approximate nominal frequency of HP for Finnish conditions).
            */
            copHi1 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol);
            // Despite the names, copLo1 and copLo2 are the high-speed cells of the neighbouring
            // column c+1, not low-speed values.
            copHi2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol);
            copLo1 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 1);
            copLo2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 1);

            /* Se Excel-data Presentacion_de_capacidad_de_refrigeracion_y_calefaccion.xlsx - Table Heating Caoling Capacity Table
            Second part of table (row 11 -> 18) are COP with the compressor at 30 Hz (lowest speed of the compressor).
            */
            copLoRps1 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 9);
            copLoRps2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 9);
            copLoRps3 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 1 + 9);
            copLoRps4 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 1 + 9);

            // Offset restored before forming grid temperatures, as in the fixed-speed COP helpers.
            offsetFirstRow = offsetFirstRow - 10;

            temp4 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, copHi1,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, copHi2);
            temp5 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, copLo1,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, copLo2);
            temp = calculations.intExtPol2points(Tevap, -15.0f + (offsetFirstCol - 1.0f) * 5.0f, temp4,
                -15.0f + offsetFirstCol * 5.0f, temp5);
            // Second part
            temp2 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, copLoRps1,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, copLoRps2);
            temp3 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, copLoRps3,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, copLoRps4);
            temp4 = calculations.intExtPol2points(Tevap, -15.0f + (offsetFirstCol - 1.0f) * 5.0f, temp2,
                -15.0f + offsetFirstCol * 5.0f, temp3);

            // Frequency is paired with the low-speed result at the minimum and the high-speed
            // result at the maximum. temp4 here already holds the low-speed value computed just
            // above.
            cop = calculations.intExtPol2points(ComprFrequency, ComprMinFrequency, temp4,
            ComprMaxFrequency, temp);
            return cop;
        }

        /// <summary>
        /// Capacity at any frequency, built the same way as calc_compressor_CopCooling but from the
        /// capacity rows, without the +10 row shift.
        /// </summary>
        public float calc_compressor_Pcapacity_kW(Csv csv, String inDataAggregatnamn, float Tcond, float Tevap, float ComprFrequency, float ComprMinFrequency, float ComprMaxFrequency)
        {
            float Pevap_kW;
            float Pevap_kW2;
            float Pevap_kW3;
            float Pevap_kW4;
            float paxRps_kW_1;
            float paxRps_kW_2;
            float temp2;
            float temp3;
            float temp;
            float paxRps_kW;
            int offsetFirstRow;
            int offsetFirstCol;

            offsetFirstRow = calculations.calcOffsetToFirstRow(Tcond, 35.0f, 40.0f, 45.0f, 50.0f, 55.0f, 60.0f, 65.0f, 70.0f);
            offsetFirstCol = calculations.calcOffsetToFirstCol(Tevap, -15.0f, -10.0f, -5.0f, 0.0f, 5.0f, 10.0f, 15.0f);
            offsetFirstCol = offsetFirstCol + 1;
            /* Se Excel-data Presentacion_de_capacidad_de_refrigeracion_y_calefaccion.xlsx - Table HeatingCoolingCapacityTable
            First part are capacities with the compressor at 60 Hz (approximate nominal frequency of HP for Finnish conditions).
            */
            Pevap_kW = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol);
            Pevap_kW2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol);
            Pevap_kW3 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 1);
            Pevap_kW4 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 1);
            paxRps_kW_1 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, Pevap_kW,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, Pevap_kW2);
            paxRps_kW_2 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, Pevap_kW3,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, Pevap_kW4);
            temp = calculations.intExtPol2points(Tevap, -15.0f + (offsetFirstCol - 1.0f) * 5.0f, paxRps_kW_1,
                -15.0f + offsetFirstCol * 5.0f, paxRps_kW_2);
            // Second part of table (row 11 -> 18) are capacities with the compressor at 30 Hz (lowest speed of the compressor).
            Pevap_kW = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 9);
            Pevap_kW2 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 9);
            Pevap_kW3 = csv.readValueFromArray(offsetFirstRow + 2, offsetFirstCol + 1 + 9);
            Pevap_kW4 = csv.readValueFromArray(offsetFirstRow + 3, offsetFirstCol + 1 + 9);
            paxRps_kW_1 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, Pevap_kW,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, Pevap_kW2);
            paxRps_kW_2 = calculations.intExtPol2points(Tcond, 35.0f + offsetFirstRow * 5.0f, Pevap_kW3,
                35.0f + (offsetFirstRow + 1.0f) * 5.0f, Pevap_kW4);
            temp2 = calculations.intExtPol2points(Tevap, -15.0f + (offsetFirstCol - 1.0f) * 5.0f, paxRps_kW_1,
                -15.0f + offsetFirstCol * 5.0f, paxRps_kW_2);
            // Low-speed capacity (temp2) goes with the minimum frequency and high-speed capacity
            // (temp) with the maximum.
            temp3 = calculations.intExtPol2points(ComprFrequency, ComprMinFrequency, temp2, ComprMaxFrequency, temp);
            paxRps_kW = temp3;
            return paxRps_kW;
        }
    }
}
