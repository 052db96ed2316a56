/*
 * Computes the condenser's heat output and water temperature rise from a CSV table, then derives
 * the condensing temperature and the shortfall against the requested heating capacity.
 * calc_condenserCsv turns one volume flow into two mass flows, one at the 0 % glycol density and
 * one at the 30 % density, and passes both to the two lookup methods. Each lookup reads 4-row
 * blocks of mass-flow and value columns and interpolates on mass flow. It then interpolates on the
 * temperature difference between two bracketing blocks, and finally on glycol content between the
 * 0 % and 30 % sides. The class holds no fields, so the only state shared between calls is the Csv
 * object passed in.
 */
namespace calcEcoHeater
{
    /// <summary>
    /// Condenser heat output and water temperature rise, read from tables indexed by mass flow,
    /// temperature difference and glycol content (0 or 30 %).
    /// </summary>
    class Condenser
    {
        /// <summary>
        /// Returns four times x, so 5 gives 20. In the default unchecked context a product past
        /// int.MaxValue wraps instead of throwing.
        /// </summary>
        public int mcMath(int x)
        {
            return x * 4;
        }

        /// <summary>
        /// Always returns 0. heatingDeltaCapacity is the relative shortfall of condenser heat
        /// against the requested heating capacity.
        /// </summary>
        public int calc_condenserCsv
        (Csv csv,
            string inDataAggregatnamn,
            float inDataVolymFlode_literPerSek,
            float inDataTempGlykolvatten_in_C,
            float inDatadTWater,
            float inDataGlykolhaltPcnt,
            float heatingCapacity,
            // Övergripande out-parametrar
            ref float heatingDeltaCapacity, ref float dT_kondenseringVatten, ref float T_condensation,
            ref float condenser_PHeat_kW)
        {
            int status = 0;
            // Two mass flows are needed because the lookups read the 0 % glycol side of the table
            // at the first and the 30 % side at the second.
            float flowWaterMin0pcnt_kgPerHr;
            float flowWaterMin30pcnt_kgPerHr;
            // Litres per second are converted to kg/h using a fixed density for each glycol
            // content. For example, 0.5 l/s at 0 % gives 992.468 * 0.0005 * 3600, about 1786 kg/h.
            flowWaterMin0pcnt_kgPerHr = 992.468f * (inDataVolymFlode_literPerSek / 1000f) * 3600f;
            // For example, 0.5 l/s at 30 % gives 1042.9099 * 0.0005 * 3600, about 1877 kg/h,
            // roughly 5 % more than the 0 % figure for the same volume flow.
            flowWaterMin30pcnt_kgPerHr = 1042.9099f * (inDataVolymFlode_literPerSek / 1000f) * 3600f;
            // Both lookups work their result out from the two mass flows, inDatadTWater and
            // inDataGlykolhaltPcnt.
            condenser_PHeat_kW = calc_condenser_PHeat_kW(csv, inDataAggregatnamn, inDataVolymFlode_literPerSek,
                inDataTempGlykolvatten_in_C, inDatadTWater, inDataGlykolhaltPcnt, flowWaterMin0pcnt_kgPerHr,
                flowWaterMin30pcnt_kgPerHr);
            // For example, a 10 °C inlet, 5 K inDatadTWater and a looked-up rise of 4 K give a
            // condensing temperature of 19 °C below.
            dT_kondenseringVatten = calc_condenser_dTempCondWater(csv, inDataAggregatnamn, inDataVolymFlode_literPerSek,
                inDataTempGlykolvatten_in_C, inDatadTWater, inDataGlykolhaltPcnt, flowWaterMin0pcnt_kgPerHr,
                flowWaterMin30pcnt_kgPerHr);
            // Condensing temperature = inlet temperature + inDatadTWater + condenser water rise.
            T_condensation = inDataTempGlykolvatten_in_C + inDatadTWater + dT_kondenseringVatten;
            // This divides by heatingCapacity, so zero requested capacity yields infinity or NaN.
            heatingDeltaCapacity = (heatingCapacity - condenser_PHeat_kW) / heatingCapacity;
            return status;
        }

        /// <summary>
        /// Interpolates on mass flow over 4 table points, then on temperature difference between
        /// the bracketing table values (6/12 or 12/18 K), then on glycol content between 0 and 30
        /// %.
        /// </summary>
        public float calc_condenser_dTempCondWater(Csv csv, string inDataAggregatnamn,
            float inDataVolymFlode_literPerSek,
            float inDataTempGlykolvatten_in_C,
            float inDatadTWater,
            float inDataGlykolhaltPcnt,
            float massFlodeVatten0pcnt_KgPerH,
            float massFlodeVatten30pcnt_KgPerH)
        {
            // Only slots 0 to 3 are ever filled, so slot 4 stays 0. Both arrays are refilled for
            // each of the four table blocks read below.
            float[] massFlowPoints = new float[5];
            float[] valuePoints = new float[5];
            float dT_extWater0pcnt;
            float dT_extWater30pcnt;
            float dT_water0pcnt;
            float dT_water30pcnt;
            float dT_condWater;
            // y2 and mfEaRows stay 0, so every read depends only on the block offsets and the
            // fixed +2 to +5 row span.
            int y2 = 0;
            int mfEaRows = 0;

            // Exactly 12 K takes the upper pair, where it falls on that pair's lower bound.
            float dTrad = 12.0f;
            // If inDatadTWater is NaN, neither comparison holds, so every offset and both dT
            // bounds keep their initial 0.
            float dT_plusMinus = 0;
            float dT_minusMinus = 0;
            int rowMinus6 = 0;
            int rowMinus12 = 0;
            int rowPlus6 = 0;
            int rowPlus12 = 0;
            // rowInt2_dTminus and rowInt2_dTplus are passed as column indexes. The 30 % columns
            // sit 12 to the right of the 0 % columns, both for mass flow (4 to 16) and for values
            // (9 to 21).
            int colExt2_dTminus = 0;
            int colExt2_dTplus = 0;
            int rowInt2_dTminus = 0;
            int rowInt2_dTplus = 0;
            // Below 12 K the 6 K and 12 K row blocks bracket the input. At 12 K and above the 12 K
            // and 18 K blocks are used. Each block is 4 rows tall.
            if (inDatadTWater < dTrad)
            {
                // Example: 9 K reads rows 2 to 5 for the 6 K block and rows 6 to 9 for the 12 K
                // block, then lands halfway between their results.
                rowMinus6 = 0;
                rowMinus12 = 4;
                rowPlus6 = 0;
                rowPlus12 = 4;
                colExt2_dTminus = 4;
                colExt2_dTplus = 16;
                rowInt2_dTminus = 9;
                rowInt2_dTplus = 21;
                dT_minusMinus = 6.0f;
                dT_plusMinus = 12.0f;
            }
            else if (inDatadTWater >= dTrad)
            {
                // Example: 15 K reads rows 6 to 9 for the 12 K block and rows 10 to 13 for the 18
                // K block, halfway between them. Inputs above 18 K still use this pair.
                rowMinus6 = 4;
                rowMinus12 = 8;
                rowPlus6 = 4;
                rowPlus12 = 8;
                colExt2_dTminus = 4;
                colExt2_dTplus = 16;
                rowInt2_dTminus = 9;
                rowInt2_dTplus = 21;
                dT_minusMinus = 12.0f;
                dT_plusMinus = 18.0f;
            }
            // Left-hand columns hold the 0 % glycol data: mass flows in colExt2_dTminus and values
            // in rowInt2_dTminus.
            massFlowPoints[0] = csv.readValueFromArray(y2 + rowMinus6 + 2, mfEaRows + colExt2_dTminus);
            massFlowPoints[1] = csv.readValueFromArray(y2 + rowMinus6 + 3, mfEaRows + colExt2_dTminus);
            massFlowPoints[2] = csv.readValueFromArray(y2 + rowMinus6 + 4, mfEaRows + colExt2_dTminus);
            massFlowPoints[3] = csv.readValueFromArray(y2 + rowMinus6 + 5, mfEaRows + colExt2_dTminus);
            valuePoints[0] = csv.readValueFromArray(y2 + rowMinus6 + 2, mfEaRows + rowInt2_dTminus);
            valuePoints[1] = csv.readValueFromArray(y2 + rowMinus6 + 3, mfEaRows + rowInt2_dTminus);
            valuePoints[2] = csv.readValueFromArray(y2 + rowMinus6 + 4, mfEaRows + rowInt2_dTminus);
            valuePoints[3] = csv.readValueFromArray(y2 + rowMinus6 + 5, mfEaRows + rowInt2_dTminus);
            // Lower dT block at 0 % glycol, found by intExtPol4points over the four mass-flow and
            // value pairs at the 0 % mass flow.
            dT_extWater0pcnt = calculations.intExtPol4points(massFlodeVatten0pcnt_KgPerH,
                massFlowPoints, valuePoints);
            // Same columns, now the block at rowMinus12, which gives the upper dT bound.
            massFlowPoints[0] = csv.readValueFromArray(y2 + rowMinus12 + 2, mfEaRows + colExt2_dTminus);
            massFlowPoints[1] = csv.readValueFromArray(y2 + rowMinus12 + 3, mfEaRows + colExt2_dTminus);
            massFlowPoints[2] = csv.readValueFromArray(y2 + rowMinus12 + 4, mfEaRows + colExt2_dTminus);
            massFlowPoints[3] = csv.readValueFromArray(y2 + rowMinus12 + 5, mfEaRows + colExt2_dTminus);
            valuePoints[0] = csv.readValueFromArray(y2 + rowMinus12 + 2, mfEaRows + rowInt2_dTminus);
            valuePoints[1] = csv.readValueFromArray(y2 + rowMinus12 + 3, mfEaRows + rowInt2_dTminus);
            valuePoints[2] = csv.readValueFromArray(y2 + rowMinus12 + 4, mfEaRows + rowInt2_dTminus);
            valuePoints[3] = csv.readValueFromArray(y2 + rowMinus12 + 5, mfEaRows + rowInt2_dTminus);
            // The 0 % mass flow is used for both row blocks of the 0 % side.
            dT_extWater30pcnt = calculations.intExtPol4points(massFlodeVatten0pcnt_KgPerH,
                massFlowPoints, valuePoints);
            // dT_extWater30pcnt holds the upper dT block at 0 % glycol here. This step weights the
            // two blocks by where inDatadTWater sits between dT_minusMinus and dT_plusMinus.
            dT_water0pcnt = calculations.intExtPol2points(inDatadTWater, dT_minusMinus, dT_extWater0pcnt,
                dT_plusMinus, dT_extWater30pcnt);

            // Right-hand columns, 12 further over, hold the 30 % glycol data, read at the 30 %
            // mass flow.
            massFlowPoints[0] = csv.readValueFromArray(y2 + rowPlus6 + 2, mfEaRows + colExt2_dTplus);
            massFlowPoints[1] = csv.readValueFromArray(y2 + rowPlus6 + 3, mfEaRows + colExt2_dTplus);
            massFlowPoints[2] = csv.readValueFromArray(y2 + rowPlus6 + 4, mfEaRows + colExt2_dTplus);
            massFlowPoints[3] = csv.readValueFromArray(y2 + rowPlus6 + 5, mfEaRows + colExt2_dTplus);
            valuePoints[0] = csv.readValueFromArray(y2 + rowPlus6 + 2, mfEaRows + rowInt2_dTplus);
            valuePoints[1] = csv.readValueFromArray(y2 + rowPlus6 + 3, mfEaRows + rowInt2_dTplus);
            valuePoints[2] = csv.readValueFromArray(y2 + rowPlus6 + 4, mfEaRows + rowInt2_dTplus);
            valuePoints[3] = csv.readValueFromArray(y2 + rowPlus6 + 5, mfEaRows + rowInt2_dTplus);
            // dT_extWater0pcnt is reused for the lower block on the 30 % side. Its 0 % value has
            // already gone into dT_water0pcnt, so moving this step above that line would mix the
            // two sides.
            dT_extWater0pcnt = calculations.intExtPol4points(massFlodeVatten30pcnt_KgPerH,
                massFlowPoints, valuePoints);
            massFlowPoints[0] = csv.readValueFromArray(y2 + rowPlus12 + 2, mfEaRows + colExt2_dTplus);
            massFlowPoints[1] = csv.readValueFromArray(y2 + rowPlus12 + 3, mfEaRows + colExt2_dTplus);
            massFlowPoints[2] = csv.readValueFromArray(y2 + rowPlus12 + 4, mfEaRows + colExt2_dTplus);
            massFlowPoints[3] = csv.readValueFromArray(y2 + rowPlus12 + 5, mfEaRows + colExt2_dTplus);
            valuePoints[0] = csv.readValueFromArray(y2 + rowPlus12 + 2, mfEaRows + rowInt2_dTplus);
            valuePoints[1] = csv.readValueFromArray(y2 + rowPlus12 + 3, mfEaRows + rowInt2_dTplus);
            valuePoints[2] = csv.readValueFromArray(y2 + rowPlus12 + 4, mfEaRows + rowInt2_dTplus);
            valuePoints[3] = csv.readValueFromArray(y2 + rowPlus12 + 5, mfEaRows + rowInt2_dTplus);
            dT_extWater30pcnt = calculations.intExtPol4points(massFlodeVatten30pcnt_KgPerH,
                massFlowPoints, valuePoints);
            // The 30 % glycol result at inDatadTWater, built the same way as dT_water0pcnt.
            dT_water30pcnt = calculations.intExtPol2points(inDatadTWater, dT_minusMinus, dT_extWater0pcnt,
                dT_plusMinus, dT_extWater30pcnt);
            // Glycol content is interpolated linearly between the 0 % and 30 % results. Values
            // outside that range extrapolate.
            dT_condWater = calculations.intExtPol2points(inDataGlykolhaltPcnt, 0.0f, dT_water0pcnt,
                30.0f, dT_water30pcnt);
            // Example: 15 % glycol with 4 K at 0 % and 5 K at 30 % returns 4.5 K.
            return dT_condWater;
        }

        /// <summary>
        /// Same scheme as calc_condenser_dTempCondWater, but the heat values sit in columns 6 and
        /// 18 instead of 9 and 21.
        /// </summary>
        public float calc_condenser_PHeat_kW(Csv csv, string inDataAggregatnamn, float inDataVolymFlode_literPerSek,
            float inDataTempGlykolvatten_in_C, float inDatadTWater, float inDataGlykolhaltPcnt,
            float massFlodeVatten0pcnt_KgPerH, float massFlodeVatten30pcnt_KgPerH)
        {
            // As in the temperature-rise method, only slots 0 to 3 are filled and both arrays are
            // refilled for each block.
            float[] massFlowPoints = new float[5];
            float[] valuePoints = new float[5];
            float condPHeat_ExtWater0pcnt;
            float condPHeat_ExtWater30pcnt;
            float condPHeat_Water0pcnt;
            float condPHeat_Water30pcnt;
            float condPHeat_CondWater;
            // y and mfEffectEaRows stay 0, so reads depend only on the block offsets.
            int y = 0;
            int mfEffectEaRows = 0;

            float dTrad = 12.0f;
            float dT_plusMinus = 0;
            float dT_minusMinus = 0;
            int rowMinus6 = 0;
            int rowMinus12 = 0;
            int colExt2_dTminus = 0;
            int colExt2_dTplus = 0;
            int rowInt2_dTminus = 0;
            int rowInt2_dTplus = 0;
            // Same split as the temperature-rise method: below 12 K the 6 K and 12 K blocks are
            // used, otherwise the 12 K and 18 K blocks. A NaN input takes neither branch and
            // leaves every offset at 0.
            if (inDatadTWater < dTrad)
            {
                rowMinus6 = 0;
                rowMinus12 = 4;
                colExt2_dTminus = 4;
                colExt2_dTplus = 16;
                rowInt2_dTminus = 6;
                rowInt2_dTplus = 18;
                dT_minusMinus = 6.0f;
                dT_plusMinus = 12.0f;
            }
            else if (inDatadTWater >= dTrad)
            {
                rowMinus6 = 4;
                rowMinus12 = 8;
                colExt2_dTminus = 4;
                colExt2_dTplus = 16;
                rowInt2_dTminus = 6;
                rowInt2_dTplus = 18;
                dT_minusMinus = 12.0f;
                dT_plusMinus = 18.0f;
            }
            massFlowPoints[0] = csv.readValueFromArray(y + rowMinus6 + 2, mfEffectEaRows + colExt2_dTminus);
            massFlowPoints[1] = csv.readValueFromArray(y + rowMinus6 + 3, mfEffectEaRows + colExt2_dTminus);
            massFlowPoints[2] = csv.readValueFromArray(y + rowMinus6 + 4, mfEffectEaRows + colExt2_dTminus);
            massFlowPoints[3] = csv.readValueFromArray(y + rowMinus6 + 5, mfEffectEaRows + colExt2_dTminus);
            valuePoints[0] = csv.readValueFromArray(y + rowMinus6 + 2, mfEffectEaRows + rowInt2_dTminus);
            valuePoints[1] = csv.readValueFromArray(y + rowMinus6 + 3, mfEffectEaRows + rowInt2_dTminus);
            valuePoints[2] = csv.readValueFromArray(y + rowMinus6 + 4, mfEffectEaRows + rowInt2_dTminus);
            valuePoints[3] = csv.readValueFromArray(y + rowMinus6 + 5, mfEffectEaRows + rowInt2_dTminus);
            // Lower dT block at 0 % glycol, interpolated on the 0 % mass flow.
            condPHeat_ExtWater0pcnt = calculations.intExtPol4points(massFlodeVatten0pcnt_KgPerH,
                massFlowPoints, valuePoints);
            massFlowPoints[0] = csv.readValueFromArray(y + rowMinus12 + 2, mfEffectEaRows + colExt2_dTminus);
            massFlowPoints[1] = csv.readValueFromArray(y + rowMinus12 + 3, mfEffectEaRows + colExt2_dTminus);
            massFlowPoints[2] = csv.readValueFromArray(y + rowMinus12 + 4, mfEffectEaRows + colExt2_dTminus);
            massFlowPoints[3] = csv.readValueFromArray(y + rowMinus12 + 5, mfEffectEaRows + colExt2_dTminus);
            valuePoints[0] = csv.readValueFromArray(y + rowMinus12 + 2, mfEffectEaRows + rowInt2_dTminus);
            valuePoints[1] = csv.readValueFromArray(y + rowMinus12 + 3, mfEffectEaRows + rowInt2_dTminus);
            valuePoints[2] = csv.readValueFromArray(y + rowMinus12 + 4, mfEffectEaRows + rowInt2_dTminus);
            valuePoints[3] = csv.readValueFromArray(y + rowMinus12 + 5, mfEffectEaRows + rowInt2_dTminus);
            // The upper block on the 0 % side is also read at the 0 % mass flow, matching the
            // temperature-rise method.
            condPHeat_ExtWater30pcnt = calculations.intExtPol4points(massFlodeVatten0pcnt_KgPerH,
                massFlowPoints, valuePoints);
            // Heat at 0 % glycol for the given inDatadTWater. For example, 9 K with 8 kW at 6 K
            // and 10 kW at 12 K gives 9 kW.
            condPHeat_Water0pcnt =
                calculations.intExtPol2points(inDatadTWater, dT_minusMinus, condPHeat_ExtWater0pcnt, dT_plusMinus,
                    condPHeat_ExtWater30pcnt);
            // The 30 % side reuses rowMinus6 and rowMinus12. These equal the row offsets used by
            // the temperature-rise method.
            massFlowPoints[0] = csv.readValueFromArray(y + rowMinus6 + 2, mfEffectEaRows + colExt2_dTplus);
            massFlowPoints[1] = csv.readValueFromArray(y + rowMinus6 + 3, mfEffectEaRows + colExt2_dTplus);
            massFlowPoints[2] = csv.readValueFromArray(y + rowMinus6 + 4, mfEffectEaRows + colExt2_dTplus);
            massFlowPoints[3] = csv.readValueFromArray(y + rowMinus6 + 5, mfEffectEaRows + colExt2_dTplus);
            valuePoints[0] = csv.readValueFromArray(y + rowMinus6 + 2, mfEffectEaRows + rowInt2_dTplus);
            valuePoints[1] = csv.readValueFromArray(y + rowMinus6 + 3, mfEffectEaRows + rowInt2_dTplus);
            valuePoints[2] = csv.readValueFromArray(y + rowMinus6 + 4, mfEffectEaRows + rowInt2_dTplus);
            valuePoints[3] = csv.readValueFromArray(y + rowMinus6 + 5, mfEffectEaRows + rowInt2_dTplus);
            // The 30 % side is read at the 30 % mass flow. This variable is overwritten only after
            // condPHeat_Water0pcnt has taken its 0 % value.
            condPHeat_ExtWater0pcnt = calculations.intExtPol4points(massFlodeVatten30pcnt_KgPerH,
                massFlowPoints, valuePoints);
            massFlowPoints[0] = csv.readValueFromArray(y + rowMinus12 + 2, mfEffectEaRows + colExt2_dTplus);
            massFlowPoints[1] = csv.readValueFromArray(y + rowMinus12 + 3, mfEffectEaRows + colExt2_dTplus);
            massFlowPoints[2] = csv.readValueFromArray(y + rowMinus12 + 4, mfEffectEaRows + colExt2_dTplus);
            massFlowPoints[3] = csv.readValueFromArray(y + rowMinus12 + 5, mfEffectEaRows + colExt2_dTplus);
            valuePoints[0] = csv.readValueFromArray(y + rowMinus12 + 2, mfEffectEaRows + rowInt2_dTplus);
            valuePoints[1] = csv.readValueFromArray(y + rowMinus12 + 3, mfEffectEaRows + rowInt2_dTplus);
            valuePoints[2] = csv.readValueFromArray(y + rowMinus12 + 4, mfEffectEaRows + rowInt2_dTplus);
            valuePoints[3] = csv.readValueFromArray(y + rowMinus12 + 5, mfEffectEaRows + rowInt2_dTplus);
            condPHeat_ExtWater30pcnt = calculations.intExtPol4points(massFlodeVatten30pcnt_KgPerH,
                massFlowPoints, valuePoints);
            // Heat at 30 % glycol for the given inDatadTWater, weighted between the same two dT
            // bounds as the 0 % side.
            condPHeat_Water30pcnt =
                calculations.intExtPol2points(inDatadTWater, dT_minusMinus, condPHeat_ExtWater0pcnt, dT_plusMinus,
                    condPHeat_ExtWater30pcnt);
            // The 0 % and 30 % heats are blended by glycol content. An input of 0 returns the 0 %
            // heat and 30 returns the 30 % heat, so 15 % with 10 kW and 12 kW gives 11 kW.
            condPHeat_CondWater =
                calculations.intExtPol2points(inDataGlykolhaltPcnt, 0.0f, condPHeat_Water0pcnt,
                    30.0f, condPHeat_Water30pcnt);
            return condPHeat_CondWater;
        }
    }
}
