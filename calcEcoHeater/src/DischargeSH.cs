/*
 * Computes a compressor's discharge superheat from these inputs: evaporating and condensing
 * temperatures, suction superheat, liquid subcooling, cooling power and compressor electrical
 * power. It uses two R134a property tables held as fields. calc_dischargeSH turns both
 * temperatures into pressures, reads the suction vapour enthalpy and the subcooled liquid enthalpy
 * from the enthalpy table, and derives refrigerant flow from the cooling power. It then adds the
 * electrical energy per unit of flow to the suction enthalpy and converts that discharge enthalpy
 * back to a temperature. Every enthalpy lookup brackets the pressure with two equal-pressure
 * blocks, picks two rows in each and hands the points to calculations.intExtPol2points, first
 * inside each block and then across the two block pressures. Nothing assigns to the tables, so the
 * methods carry no state between calls and can be called in any order.
 */
using System;

namespace calcEcoHeater
{
    /// <summary>
    /// The only fields are the two private R134a tables at the end. Every method reads them and
    /// none writes them, so one instance can serve any number of calls.
    /// </summary>
    class DischargeSH
    {

		#region Interface

		//*************************************************************
		//	Function	Returns the discharge Superheat
		//	input		Unit Properties,evaporation temperature, condensing temperature
		//              suction superheat, liquid subcooling, cooling power
		//				and electric power of compressore
		//  Output      returnDischargeSH
		//  Return      2260  internal error
		//*************************************************************
		public int calc_dischargeSH(UnitProperties unit, float inDataTevap, float inDataTcond, float suctionSH,
			float liquidSC, float P_cooling, float P_comprEl, ref float returnDischargeSH)
		{

			// Returns 0 on success, with the superheat written to returnDischargeSH, or 2260 when
			// the liquid-enthalpy lookup raises refError; on 2260 returnDischargeSH keeps whatever
			// the caller passed in. The other lookups set no error code and return whatever their
			// interpolation gives, including 0 from calcTempToPressure_kPa for a refrigerant code
			// other than 134. Steps must run in this order because each one feeds the next:
			// pressures, then enthalpies, then flow, then discharge enthalpy, then temperature.
			Int32 returnValue = 0;

			// Only calcTempAndPressToEnthalpyLiquid writes this flag, and it clears it itself
			// before searching, so the initial false here is just a definite starting value.
			bool refError = false;

			// Temperature of the vapour leaving the evaporator: the evaporating temperature raised
			// by the suction superheat, e.g. 0 + 5 = 5. The vapour lookup treats anything above
			// 130 as 130.
			float cTot_evap_SH = inDataTevap + suctionSH;
			// Temperature of the liquid leaving the condenser: the condensing temperature lowered
			// by the subcooling, e.g. 40 - 5 = 35. The liquid lookup clamps this value to the
			// range -14..130 before using it.
			float cTot_cond_SC = inDataTcond - liquidSC;


			//P_comprEl  = Electrical power as % (to obtain 60% then P_comprEl = 0.6
			float m3_electricalPower = P_comprEl * (unit.nCompr / 100f);

			// Saturation pressure at the evaporating temperature, read from R134aTempPress. The
			// vapour enthalpy below is then taken at this pressure with the superheated
			// temperature. Example: inDataTevap 0 falls between the rows -0.27 °C/290 kPa and 0.67
			// °C/300 kPa, so the pressure comes from that pair.
			float m3_evapPress = calcTempToPressure_kPa(inDataTevap, unit.Refrigerant);
			float m3_suctionPress = m3_evapPress;



			// Saturation pressure at the condensing temperature. It serves both the subcooled
			// liquid enthalpy and the conversion of the discharge enthalpy back to a temperature.
			// Example: inDataTcond 40 falls between 39.76 °C/1010 kPa and 40.12 °C/1020 kPa.
			float m3_condPress = calcTempToPressure_kPa(inDataTcond, unit.Refrigerant);
			// The discharge side is taken at exactly the condensing pressure, so the compressor
			// outlet and the condenser share one pressure in every lookup that follows.
			float m3_dischargePress = m3_condPress;


			// Suction enthalpy: a vapour row of the enthalpy table at the superheated temperature
			// and the evaporating pressure. With 5 °C and a pressure a little under 300 kPa, the
			// lookup uses the 10 and 15 °C rows of the 300 kPa block (407.34, 411.79). It also
			// uses the same rows of the 200 kPa block (409.73, 414.02).
			float m3_Enthalpyout_evap_SH = calcTempAndPressToEnthalpyVapour(cTot_evap_SH, m3_evapPress);
			// Liquid enthalpy at the condenser outlet, looked up at the condensing pressure. With
			// 35 °C and about 1017 kPa it reads the 25 and 20 °C rows of the 1100 kPa block and of
			// the 1000 kPa block. This is the only call here that can report a failure, and it
			// does so through refError.
			float m3_Enthalpyout_cond_SC = calcTempAndPressToEnthalpyLiquid(cTot_cond_SC, m3_dischargePress, ref refError);

			// Leaves before any division, so a failed liquid lookup (which returns 0) never
			// reaches the flow calculation. 2260 is the only nonzero code this method produces.
			if (refError)
				return returnValue = 2260;

			// Enthalpy gained per unit mass of refrigerant between the condenser outlet and the
			// compressor inlet. For example, suction 405 minus liquid 249 gives 156, in the kJ/kg
			// of the enthalpy table.
			float m3_EnthalpyAbsorbed = m3_Enthalpyout_evap_SH - m3_Enthalpyout_cond_SC;


			// Refrigerant mass flow as cooling power over that enthalpy difference, e.g. 10 / 156
			// ≈ 0.0641. P_cooling and P_comprEl must be in the same power unit so that the next
			// quotient is an enthalpy. Float division does not throw: a zero difference gives an
			// infinite flow, and a zero P_cooling gives a zero flow, which makes the next quotient
			// infinite.
			float m3_FlowRefrigerant = P_cooling / m3_EnthalpyAbsorbed;




			// Energy balance over the compressor: the discharge enthalpy is the suction enthalpy
			// plus the electrical power per unit of flow. m3_electricalPower is P_comprEl scaled
			// by unit.nCompr / 100. Continuing the example with m3_electricalPower 3: 3 / 0.0641 ≈
			// 46.8, so the discharge enthalpy is about 405 + 46.8 = 451.8.
			float m3_Enthalpy_dischargeComp = m3_Enthalpyout_evap_SH + (m3_electricalPower / m3_FlowRefrigerant);

			// Temperature at which the table reaches the discharge enthalpy at the condensing
			// pressure. With about 1017 kPa and 451.8 the lookup pairs the 75 and 80 °C rows of
			// the 1100 kPa block (455.71, 460.99). It also pairs the 70 and 75 °C rows of the 1000
			// kPa block (452, 457.21).
			float m3_dischargeTemp = calcPressAndEnthalpyToTemp(m3_condPress, m3_Enthalpy_dischargeComp);

			// Superheat is measured against the saturated condensing temperature, not the
			// subcooled liquid temperature, e.g. discharge 70 with inDataTcond 40 gives 30.
			returnDischargeSH = m3_dischargeTemp - inDataTcond;

			// 0 means every step ran. The result is not checked against the temperature or
			// pressure ranges covered by the tables.
			return returnValue;
		}
		#endregion

		#region Code


		/// <summary>
		/// Converts a saturation temperature to a pressure in kPa using R134aTempPress. That table
		/// lists temperatures rising with pressure, from 100 to 2200 kPa in 10 kPa steps. Only
		/// refrigerant code 134 is looked up; any other code skips the lookup and returns the
		/// initial 0, which callers then use as a pressure.
		/// </summary>
		public float calcTempToPressure_kPa(float temperature, int Refrigerant)
		{
			float returnValue = 0; // Result


			// The refrigerant is compared as a plain integer. calcTempAndPressToEnthalpyVapour
			// also calls this method with the literal 134 for its vapour test, whatever
			// refrigerant the unit uses.
			if (Refrigerant == 134)
			{
				// Searching TOP
				int i = 1;
				// Linear scan for the first row hotter than temperature, starting at 1 so that row
				// i - 1 always exists. Inputs below -24.26 stop at once and use rows 0 and 1. If
				// no row up to index 209 is hotter, the loop ends with i = 210, so the last two
				// rows are used for any hotter input.
				for (; i < 210; i++)
					if (R134aTempPress[i, 0] > temperature)
						break;

				// Passes the input temperature plus the two bracketing rows as (temperature,
				// pressure) points to calculations.intExtPol2points. Example: temperature 0 stops
				// at i = 20 (0.67 °C, 300 kPa) and pairs it with row 19 (-0.27 °C, 290 kPa).
				returnValue = calculations.intExtPol2points(
						temperature,
						R134aTempPress[i - 1, 0], R134aTempPress[i - 1, 1],
						R134aTempPress[i, 0], R134aTempPress[i, 1]
						);

			}

			return returnValue;
		}

		#region Calc PressAndEnthalpyToTemp
		/// <summary>
		/// Inverse lookup: finds the temperature at which the enthalpy table reaches inEnthalpy at
		/// pressure inPress. It takes the block just above inPress and the block just below it, and
		/// in each block converts enthalpy to temperature from two rows. It then combines the two
		/// temperatures by pressure. calc_dischargeSH uses it only for the discharge vapour.
		/// </summary>
		public float calcPressAndEnthalpyToTemp(float inPress, float inEnthalpy)
		{

			float returnValue = 0; // Result

			// Searching UP
			int itopP = 33;
			// Starts at 33, the first row of the 200 kPa block, and moves one row at a time to the
			// first row whose pressure exceeds inPress. Pressure is constant within a block, so
			// when the loop breaks it is on a block's first row. Example: inPress 1016.7 stops at
			// 330, the first 1100 kPa row; any inPress below 200 stops at 33.
			for (; itopP < 724; itopP++)
				if (R134aTempPressEnthalpy[itopP][1] > inPress)
					break;



			int topP = itopP;
			// bottomP is the first row of the previous block, 297 (1000 kPa) in the example. The
			// two blocks bracket inPress, and when topP is 33 the lower block is the 100 kPa block
			// at 0.
			int bottomP = topP - 33;
			if (bottomP < 0)
				bottomP = 0;


			// Searching UP
			itopP = topP;
			// Scans upward from the upper block's first row for the first row whose enthalpy
			// exceeds inEnthalpy. Within a block enthalpy rises with temperature, jumping from
			// liquid to vapour values, so the match is the first row above the target. The scan is
			// not limited to the block, so inEnthalpy must be below the block's highest enthalpy
			// for the rows to stay inside it.
			for (; itopP < 724; itopP++)
				if (R134aTempPressEnthalpy[itopP][2] > inEnthalpy)
					break;

			// The pair is the matched row and the next hotter one, both at or above inEnthalpy, so
			// the target lies just below the pair rather than between its rows. In the example,
			// 451.8 in the 1100 kPa block pairs 455.71 at 75 °C with 460.99 at 80 °C.
			int topTopP = itopP;
			int bottomTopP = topTopP + 1;

			// Searching UP
			itopP = bottomP;
			// The same search in the lower block, starting at its first row. In the example, 451.8
			// in the 1000 kPa block pairs 452 at 70 °C with 457.21 at 75 °C.
			for (; itopP < 724; itopP++)
				if (R134aTempPressEnthalpy[itopP][2] > inEnthalpy)
					break;

			int topBottomP = itopP;
			int bottomBottomP = topBottomP + 1;

			// Column 0 holds temperature; these variables, despite their names, carry the
			// temperatures of the four chosen rows.
			float topTopPterature = R134aTempPressEnthalpy[topTopP][0];
			float bottomTopPterature = R134aTempPressEnthalpy[bottomTopP][0];

			float topBottomPterature = R134aTempPressEnthalpy[topBottomP][0];
			float bottomBottomPterature = R134aTempPressEnthalpy[bottomBottomP][0];

			// Temperature at inEnthalpy along the upper block: enthalpy (column 2) is the x value
			// and temperature the y value passed to calculations.intExtPol2points.
			float valueTopP = calculations.intExtPol2points(
					inEnthalpy,
					R134aTempPressEnthalpy[topTopP][2], topTopPterature,
					R134aTempPressEnthalpy[bottomTopP][2], bottomTopPterature
					);


			// The same conversion along the lower block's pair, giving the temperature at
			// inEnthalpy at the lower block's pressure.
			float valueBottomP = calculations.intExtPol2points(
					inEnthalpy,
					R134aTempPressEnthalpy[topBottomP][2], topBottomPterature,
					R134aTempPressEnthalpy[bottomBottomP][2], bottomBottomPterature
					);



			// Combines the two block results by pressure. inPress is the x value, and the points
			// are (lower block pressure, valueBottomP) and (upper block pressure, valueTopP), read
			// from column 1 of the chosen rows: 1000 and 1100 kPa in the example.
			returnValue = calculations.intExtPol2points(
					inPress,
					R134aTempPressEnthalpy[topBottomP][1], valueBottomP,
					R134aTempPressEnthalpy[topTopP][1], valueTopP
					);




			//ritorna il valore restituito

			return returnValue;

		}
		#endregion

		#region Calc PressAndTempToEnthalpyLiquid


		/// <summary>
		/// Enthalpy of subcooled liquid at inTemp and inPress, from the same 33-row blocks. Unlike
		/// the other lookups, it catches any exception from indexing or interpolation, sets
		/// refError to true and returns 0. It also chooses rows by scanning each block downward
		/// from its hottest row instead of upward.
		/// </summary>
		public float calcTempAndPressToEnthalpyLiquid(float inTemp, float inPress, ref bool refError)
		{

			float returnValue = 0; // Result

			// Cleared first so that a true value from an earlier call never survives a successful
			// one; calc_dischargeSH checks only this flag.
			refError = false;

			// Temperatures above 130 are treated as 130, e.g. 150 becomes 130. At 130 the downward
			// scan stops on the 125 row, well inside the block.
			if (inTemp > 130)
				inTemp = 130;
			// Temperatures below -14 are treated as -14. Because -15 is below any clamped inTemp,
			// the downward scan always stops by the -15 row, the second row of a block, so the row
			// pair never drops below the block's first row.
			if (inTemp < -14)
				inTemp = -14;

			// Searching UP
			int itopP = 33;
			// Same block search as the other lookups, bounded at 692 and wrapped in try/catch so
			// that a failed row read becomes refError and a 0 result. For inPress 1016.7 it stops
			// at 330, the first 1100 kPa row.
			for (; itopP < 692; itopP++)
			{
				try
				{
					if (R134aTempPressEnthalpy[itopP][1] > inPress)
						break;
				}
				catch (Exception)
				{
					refError = true;
					return 0;
				}
			}

			// topP is the first row of the block above inPress and bottomP the first row of the
			// block below, e.g. 330 and 297.
			int topP = itopP;
			int bottomP = topP - 33;
			if (bottomP < 0)
				bottomP = 0;

			// Holds the temperature of the last row read by the scan; after the loop it shows
			// whether the break landed on the -15 row.
			float ltemperature = 0f;

			// Starts at offset 32, the block's 140 °C row, and walks down to the first row colder
			// than inTemp. Offset 0 is never read, because the loop ends when itopP reaches topP.
			itopP = topP + 32;
			for (; itopP > topP; itopP--)
			{
				try
				{
					ltemperature = R134aTempPressEnthalpy[itopP][0];
					if (ltemperature < inTemp)
						break;
				}
				catch (Exception)
				{
					refError = true;
					return 0;
				}
			}

			int topTopP = itopP;
			// Steps one more row down unless the break was on the -15 row. Example: inTemp 35
			// breaks on 30 °C (offset 10), so topTopP becomes 25 °C (offset 9). inTemp -10 breaks
			// on -15 (offset 1), which is kept and paired with -20.
			if (ltemperature > -15f)
				topTopP--;



			// The second row of the pair is one row colder, e.g. 20 °C for inTemp 35, so both rows
			// lie below inTemp. Together with the -15 test this keeps the index at or above the
			// block's first row.
			int bottomTopP = topTopP - 1;


			// Repeats the downward scan in the lower block. ltemperature is overwritten here, so
			// the -15 test that follows refers to this block.
			itopP = bottomP + 32;
			for (; itopP > bottomP; itopP--)
			{
				try
				{
					ltemperature = R134aTempPressEnthalpy[itopP][0];
					if (ltemperature < inTemp)
						break;
				}
				catch (Exception)
				{
					refError = true;
					return 0;
				}
			}

			int topBottomP = itopP;
			// Same one-row step as in the upper block. Every block lists the same temperatures, so
			// both blocks end at the same offsets, e.g. 9 and 8 for inTemp 35.
			if (ltemperature > -15f)
				topBottomP--;

			int bottomBottomP = topBottomP - 1;
			// Any exception from the row reads or the three interpolations below is turned into
			// refError = true and a 0 result.
			try
			{
				// Column 2 holds enthalpy; these four variables, despite their names, carry the
				// enthalpies of the chosen rows.
				float topTopPterature = R134aTempPressEnthalpy[topTopP][2];
				float bottomTopPterature = R134aTempPressEnthalpy[bottomTopP][2];

				float topBottomPterature = R134aTempPressEnthalpy[topBottomP][2];
				float bottomBottomPterature = R134aTempPressEnthalpy[bottomBottomP][2];

				// Enthalpy at inTemp along the upper block, with temperature as the x value. For
				// inTemp 35 the points are 25 °C/234.56 and 20 °C/227.51 in the 1100 kPa block.
				float valueTopP = calculations.intExtPol2points(
						inTemp,
						R134aTempPressEnthalpy[topTopP][0], topTopPterature,
						R134aTempPressEnthalpy[bottomTopP][0], bottomTopPterature
						);


				// The same for the lower block; for inTemp 35 the points are 25 °C/234.56 and 20
				// °C/227.5 in the 1000 kPa block.
				float valueBottomP = calculations.intExtPol2points(
						inTemp,
						R134aTempPressEnthalpy[topBottomP][0], topBottomPterature,
						R134aTempPressEnthalpy[bottomBottomP][0], bottomBottomPterature
						);



				// Combines the two block enthalpies by pressure, with inPress as x and the block
				// pressures from column 1 as the points' x values. Liquid enthalpies change little
				// from block to block, e.g. 234.56 at both 1000 and 1100 kPa for 25 °C.
				returnValue = calculations.intExtPol2points(
						inPress,
						R134aTempPressEnthalpy[topBottomP][1], valueBottomP,
						R134aTempPressEnthalpy[topTopP][1], valueTopP
						);

				//ritorna il valore restituito
			}
			catch (Exception)
			{
				refError = true;
				return 0;
			}
			return returnValue;

		}
		#endregion

		#region Calc PressAndTempToEnthalpyVapour
		/// <summary>
		/// Enthalpy of superheated vapour at inTemp and inPress. Like the other lookups it brackets
		/// inPress with two 33-row blocks, but it picks rows by scanning upward for the first row
		/// hotter than inTemp. In the upper block that row must also be vapour. There is no
		/// try/catch and no error flag, so an index outside the table throws
		/// IndexOutOfRangeException to the caller.
		/// </summary>
		public float calcTempAndPressToEnthalpyVapour(float inTemp, float inPress)
		{

			float returnValue = 0; // Result

			// Only an upper clamp: inputs above 130 are treated as 130, so the upward scan still
			// finds a hotter row (135 °C) and its partner (140 °C) inside the block. There is no
			// lower clamp.
			if (inTemp > 130)
				inTemp = 130;
			// Searching UP
			int itopP = 33;
			// Block search bounded at 725, the table's last row. Example: inPress 292.9 stops at
			// 66, the first 300 kPa row, so bottomP becomes 33, the first 200 kPa row.
			for (; itopP < 725; itopP++)
				if (R134aTempPressEnthalpy[itopP][1] > inPress)
					break;


			int topP = itopP;
			int bottomP = topP - 33;
			if (bottomP < 0)
				bottomP = 0;


			// Searching UP
			itopP = topP;
			// Finds, in the upper block, the first row whose temperature is above inTemp and above
			// the saturation temperature of the block's pressure, so liquid rows are passed over.
			for (; itopP < 725; itopP++)
				if (R134aTempPressEnthalpy[itopP][0] > inTemp && calcTempToPressure_kPa(R134aTempPressEnthalpy[itopP][0], 134) > R134aTempPressEnthalpy[itopP][1])
					break;

			// First vapour row above inTemp in the upper block.
			int topTopP = itopP;
			// Pairs the found row with the next hotter one. For inTemp 5 in the 300 kPa block, 10
			// °C passes the vapour test because R134aTempPress puts 10 °C between 410 and 420 kPa,
			// above 300. So the rows are 10 °C (407.34) and 15 °C (411.79).
			int bottomTopP = topTopP + 1;

			// Searching UP
			itopP = bottomP;
			// The lower block is scanned on temperature alone, without the vapour test. For inTemp
			// 5 it stops at 10 °C (409.73) in the 200 kPa block, with 15 °C (414.02) as the second
			// row.
			for (; itopP < 725; itopP++)
				if (R134aTempPressEnthalpy[itopP][0] > inTemp)
					break;

			int topBottomP = itopP;
			int bottomBottomP = topBottomP + 1;

			// Column 2 enthalpies of the four chosen rows; the names say temperature but the
			// values are enthalpies.
			float topTopPterature = R134aTempPressEnthalpy[topTopP][2];
			float bottomTopPterature = R134aTempPressEnthalpy[bottomTopP][2];

			float topBottomPterature = R134aTempPressEnthalpy[topBottomP][2];
			float bottomBottomPterature = R134aTempPressEnthalpy[bottomBottomP][2];

			// Enthalpy at inTemp along the upper block, with temperature as x. Both rows are
			// hotter than inTemp, so the target lies below the pair rather than between its rows.
			float valueTopP = calculations.intExtPol2points(
					inTemp,
					R134aTempPressEnthalpy[topTopP][0], topTopPterature,
					R134aTempPressEnthalpy[bottomTopP][0], bottomTopPterature
					);


			// The same conversion for the lower block, again from two rows that are both hotter
			// than inTemp.
			float valueBottomP = calculations.intExtPol2points(
					inTemp,
					R134aTempPressEnthalpy[topBottomP][0], topBottomPterature,
					R134aTempPressEnthalpy[bottomBottomP][0], bottomBottomPterature
					);



			// Combines the two block enthalpies by pressure, with inPress as x. The points' x
			// values are the block pressures from column 1, e.g. 200 and 300 kPa for inPress
			// 292.9.
			returnValue = calculations.intExtPol2points(
					inPress,
					R134aTempPressEnthalpy[topBottomP][1], valueBottomP,
					R134aTempPressEnthalpy[topTopP][1], valueTopP
					);




			//ritorna il valore restituito

			return returnValue;

		}
		#endregion


		#region DataBase Tables
		// Table conversion Temp. / Pressure
		float[,] R134aTempPress = new float[,] {
												{-26.36f,100},
												{-24.26f,110},
												{-22.31f,120},
												{-20.48f,130},
												{-18.76f,140},
												{-17.13f,150},
												{-15.59f,160},
												{-14.12f,170},
												{-12.71f,180},
												{-11.37f,190},
												{-10.08f,200},
												{-8.83f,210},
												{-7.64f,220},
												{-6.48f,230},
												{-5.37f,240},
												{-4.28f,250},
												{-3.24f,260},
												{-2.22f,270},
												{-1.23f,280},
												{-0.27f,290},
												{0.67f,300},
												{1.59f,310},
												{2.48f,320},
												{3.35f,330},
												{4.2f,340},
												{5.03f,350},
												{5.84f,360},
												{6.64f,370},
												{7.42f,380},
												{8.18f,390},
												{8.93f,400},
												{9.67f,410},
												{10.39f,420},
												{11.1f,430},
												{11.79f,440},
												{12.48f,450},
												{13.15f,460},
												{13.81f,470},
												{14.46f,480},
												{15.1f,490},
												{15.73f,500},
												{16.36f,510},
												{16.97f,520},
												{17.57f,530},
												{18.17f,540},
												{18.75f,550},
												{19.33f,560},
												{19.9f,570},
												{20.47f,580},
												{21.02f,590},
												{21.57f,600},
												{22.11f,610},
												{22.65f,620},
												{23.18f,630},
												{23.7f,640},
												{24.22f,650},
												{24.73f,660},
												{25.23f,670},
												{25.73f,680},
												{26.23f,690},
												{26.71f,700},
												{27.2f,710},
												{27.67f,720},
												{28.15f,730},
												{28.62f,740},
												{29.08f,750},
												{29.54f,760},
												{29.99f,770},
												{30.44f,780},
												{30.89f,790},
												{31.33f,800},
												{31.76f,810},
												{32.2f,820},
												{32.63f,830},
												{33.05f,840},
												{33.47f,850},
												{33.89f,860},
												{34.3f,870},
												{34.72f,880},
												{35.12f,890},
												{35.53f,900},
												{35.93f,910},
												{36.32f,920},
												{36.72f,930},
												{37.11f,940},
												{37.5f,950},
												{37.88f,960},
												{38.26f,970},
												{38.64f,980},
												{39.01f,990},
												{39.39f,1000},
												{39.76f,1010},
												{40.12f,1020},
												{40.49f,1030},
												{40.85f,1040},
												{41.21f,1050},
												{41.57f,1060},
												{41.92f,1070},
												{42.27f,1080},
												{42.62f,1090},
												{42.97f,1100},
												{43.31f,1110},
												{43.66f,1120},
												{44f,1130},
												{44.33f,1140},
												{44.67f,1150},
												{45f,1160},
												{45.33f,1170},
												{45.66f,1180},
												{45.99f,1190},
												{46.31f,1200},
												{46.64f,1210},
												{46.96f,1220},
												{47.28f,1230},
												{47.59f,1240},
												{47.91f,1250},
												{48.22f,1260},
												{48.53f,1270},
												{48.84f,1280},
												{49.15f,1290},
												{49.46f,1300},
												{49.76f,1310},
												{50.06f,1320},
												{50.36f,1330},
												{50.66f,1340},
												{50.96f,1350},
												{51.26f,1360},
												{51.55f,1370},
												{51.84f,1380},
												{52.13f,1390},
												{52.42f,1400},
												{52.71f,1410},
												{53f,1420},
												{53.28f,1430},
												{53.56f,1440},
												{53.85f,1450},
												{54.13f,1460},
												{54.4f,1470},
												{54.68f,1480},
												{54.96f,1490},
												{55.23f,1500},
												{55.51f,1510},
												{55.78f,1520},
												{56.05f,1530},
												{56.32f,1540},
												{56.59f,1550},
												{56.85f,1560},
												{57.12f,1570},
												{57.38f,1580},
												{57.64f,1590},
												{57.91f,1600},
												{58.17f,1610},
												{58.43f,1620},
												{58.68f,1630},
												{58.94f,1640},
												{59.2f,1650},
												{59.45f,1660},
												{59.7f,1670},
												{59.96f,1680},
												{60.21f,1690},
												{60.46f,1700},
												{60.7f,1710},
												{60.95f,1720},
												{61.2f,1730},
												{61.44f,1740},
												{61.69f,1750},
												{61.93f,1760},
												{62.17f,1770},
												{62.42f,1780},
												{62.66f,1790},
												{62.9f,1800},
												{63.13f,1810},
												{63.37f,1820},
												{63.61f,1830},
												{63.84f,1840},
												{64.08f,1850},
												{64.31f,1860},
												{64.54f,1870},
												{64.77f,1880},
												{65f,1890},
												{65.23f,1900},
												{65.46f,1910},
												{65.69f,1920},
												{65.92f,1930},
												{66.14f,1940},
												{66.37f,1950},
												{66.59f,1960},
												{66.82f,1970},
												{67.04f,1980},
												{67.26f,1990},
												{67.48f,2000},
												{67.7f,2010},
												{67.92f,2020},
												{68.14f,2030},
												{68.36f,2040},
												{68.57f,2050},
												{68.79f,2060},
												{69f,2070},
												{69.22f,2080},
												{69.43f,2090},
												{69.64f,2100},
												{69.86f,2110},
												{70.07f,2120},
												{70.28f,2130},
												{70.49f,2140},
												{70.7f,2150},
												{70.9f,2160},
												{71.11f,2170},
												{71.32f,2180},
												{71.52f,2190},
												{71.73f,2200},

		};



		/// <summary>
		/// 22 blocks of 33 rows. Pressure rises from 100 to 2200 kPa in 100 kPa steps from block to
		/// block; temperature runs from -20 to 140 °C in 5 °C steps inside each block. So row 33*b
		/// + k holds pressure 100*(b+1) and temperature -20 + 5*k. Every lookup depends on this
		/// layout through the constant 33. Within a block enthalpy jumps from liquid to vapour
		/// values, e.g. at 200 kPa from 180.15 at -15 °C to 392.68 at -10 °C.
		/// </summary>
		float[][] R134aTempPressEnthalpy = new float[][] {
															//Table : temperature (°C), pressure (Kpa), enthalpy KJ/Kg
															new float[]{ -20f,100f,387.65f},
															new float[]{ -15f,100f,391.63f},
															new float[]{ -10f,100f,395.64f},
															new float[]{ -5f,100f,399.67f},
															new float[]{ 0,100f,403.73f},
															new float[]{ 5f,100f,407.82f},
															new float[]{ 10f,100f,411.95f},
															new float[]{ 15f,100f,416.11f},
															new float[]{ 20f,100f,420.31f},
															new float[]{ 25f,100f,424.55f},
															new float[]{ 30f,100f,428.82f},
															new float[]{ 35f,100f,433.14f},
															new float[]{ 40f,100f,437.49f},
															new float[]{ 45f,100f,441.88f},
															new float[]{ 50f,100f,446.3f},
															new float[]{ 55f,100f,450.77f},
															new float[]{ 60f,100f,455.28f},
															new float[]{ 65f,100f,459.82f},
															new float[]{ 70f,100f,464.41f},
															new float[]{ 75f,100f,469.03f},
															new float[]{ 80f,100f,473.7f},
															new float[]{ 85f,100f,478.4f},
															new float[]{ 90f,100f,483.14f},
															new float[]{ 95f,100f,487.92f},
															new float[]{ 100f,100f,492.74f},
															new float[]{ 105f,100f,497.6f},
															new float[]{ 110f,100f,502.5f},
															new float[]{ 115f,100f,507.44f},
															new float[]{ 120f,100f,512.42f},
															new float[]{ 125f,100f,517.43f},
															new float[]{ 130f,100f,522.49f},
															new float[]{ 135f,100f,527.58f},
															new float[]{ 140f,100f,532.71f},

															new float[]{ -20f,200f,173.66f},
															new float[]{ -15f,200f,180.15f},
															new float[]{ -10f,200f,392.68f},
															new float[]{ -5f,200f, 396.94f},
															new float[]{ 0f,200f, 401.2f},
															new float[]{ 5f,200f, 405.45f},
															new float[]{ 10f,200f,409.73f},
															new float[]{ 15f,200f, 414.02f},
															new float[]{ 20f,200f, 418.33f},
															new float[]{ 25f,200f, 422.67f},
															new float[]{ 30f,200f,427.04f},
															new float[]{ 35f,200f,431.44f},
															new float[]{ 40f,200f, 435.87f},
															new float[]{ 45f,200f,440.33f},
															new float[]{ 50f,200f,444.83f},
															new float[]{ 55f,200f, 449.36f},
															new float[]{ 60f,200f, 453.92f},
															new float[]{ 65f,200f, 458.52f},
															new float[]{ 70f,200f, 463.16f},
															new float[]{ 75f,200f, 467.83f},
															new float[]{ 80f,200f,472.54f},
															new float[]{ 85f,200f,477.29f},
															new float[]{ 90f,200f, 482.07f},
															new float[]{ 95f,200f, 486.89f},
															new float[]{ 100f,200f, 491.75f},
															new float[]{ 105f,200f, 496.64f},
															new float[]{ 110f,200f, 501.57f},
															new float[]{ 115f,200f, 506.54f},
															new float[]{ 120f,200f,511.55f},
															new float[]{ 125f,200f, 516.59f},
															new float[]{ 130f,200f, 521.67f},
															new float[]{ 135f,200f, 526.79f},
															new float[]{ 140f,200f, 531.94f},

															new float[]{ -20f,300f, 173.69f},
															new float[]{ -15f,300f, 180.18f},
															new float[]{ -10f,300f, 186.72f},
															new float[]{ -5f,300f,193.33f },
															new float[]{ 0f,300f, 200f},
															new float[]{ 5f,300f, 402.88f},
															new float[]{ 10f,300f, 407.34f},
															new float[]{ 15f,300f, 411.79f},
															new float[]{ 20f,300f, 416.24f},
															new float[]{ 25f,300f, 420.7f},
															new float[]{ 30f,300f, 425.17f},
															new float[]{ 35f,300f, 429.67f},
															new float[]{ 40f,300f, 434.19f},
															new float[]{ 45f,300f, 438.73f},
															new float[]{ 50f,300f, 443.31f},
															new float[]{ 55f,300f, 447.91f},
															new float[]{ 60f,300f, 452.53f},
															new float[]{ 65f,300f,457.19f },
															new float[]{ 70f,300f, 461.89f},
															new float[]{ 75f,300f, 466.61f},
															new float[]{ 80f,300f, 471.37f},
															new float[]{ 85f,300f, 476.16f},
															new float[]{ 90f,300f, 480.99f},
															new float[]{ 95f,300f,485.85f },
															new float[]{ 100f,300f,490.74f},
															new float[]{ 105f,300f, 495.67f},
															new float[]{ 110f,300f, 500.63f},
															new float[]{ 115f,300f, 505.63f},
															new float[]{ 120f,300f, 510.67f},
															new float[]{ 125f,300f, 515.74f},
															new float[]{ 130f,300f, 520.85f},
															new float[]{ 135f,300f, 525.99f},
															new float[]{ 140f,300f, 531.17f},

															new float[]{ -20f,400f, 173.72f},
															new float[]{ -15f,400f, 180.21f},
															new float[]{ -10f,400f, 186.75f},
															new float[]{ -5f,400f,193.36f },
															new float[]{ 0f,400f, 200.02f},
															new float[]{ 5f,400f,206.76f },
															new float[]{ 10f,400f, 404.72f},
															new float[]{ 15f,400f, 409.38f},
															new float[]{ 20f,400f, 414.01f},
															new float[]{ 25f,400f, 418.62f},
															new float[]{ 30f,400f, 423.22f},
															new float[]{ 35f,400f, 427.83f},
															new float[]{ 40f,400f, 432.45f},
															new float[]{ 45f,400f, 437.08f},
															new float[]{ 50f,400f, 441.74f},
															new float[]{ 55f,400f, 446.41f},
															new float[]{ 60f,400f, 451.11f},
															new float[]{ 65f,400f,455.83f },
															new float[]{ 70f,400f, 460.58f},
															new float[]{ 75f,400f, 465.36f},
															new float[]{ 80f,400f, 470.17f},
															new float[]{ 85f,400f, 475.01f},
															new float[]{ 90f,400f, 479.88f},
															new float[]{ 95f,400f,484.78f },
															new float[]{ 100f,400f,489.72f},
															new float[]{ 105f,400f, 494.68f},
															new float[]{ 110f,400f, 499.68f},
															new float[]{ 115f,400f, 504.71f},
															new float[]{ 120f,400f,509.78f},
															new float[]{ 125f,400f, 514.88f},
															new float[]{ 130f,400f,520.02f},
															new float[]{ 135f,400f, 525.19f},
															new float[]{ 140f,400f, 530.39f},

															new float[]{ -20f,500f, 173.75f},
															new float[]{ -15f,500f, 180.24f},
															new float[]{ -10f,500f, 186.78f},
															new float[]{ -5f,500f, 193.38f},
															new float[]{ 0f,500f, 200.05f},
															new float[]{ 5f,500f,206.78f },
															new float[]{ 10f,500f, 213.59f},
															new float[]{ 15f,500f, 220.48f},
															new float[]{ 20f,500f, 411.61f},
															new float[]{ 25f,500f, 416.4f},
															new float[]{ 30f,500f, 421.16f},
															new float[]{ 35f,500f, 425.9f},
															new float[]{ 40f,500f, 430.63f},
															new float[]{ 45f,500f, 435.37f},
															new float[]{ 50f,500f, 440.11f},
															new float[]{ 55f,500f, 444.87f},
															new float[]{ 60f,500f, 449.64f},
															new float[]{ 65f,500f, 454.43f},
															new float[]{ 70f,500f, 459.25f},
															new float[]{ 75f,500f, 464.09f},
															new float[]{ 80f,500f, 468.95f},
															new float[]{ 85f,500f, 473.84f},
															new float[]{ 90f,500f, 478.76f},
															new float[]{ 95f,500f,483.7f },
															new float[]{ 100f,500f,488.68f},
															new float[]{ 105f,500f, 493.68f},
															new float[]{ 110f,500f, 498.72f},
															new float[]{ 115f,500f, 503.78f},
															new float[]{ 120f,500f, 508.88f},
															new float[]{ 125f,500f,514.01f },
															new float[]{ 130f,500f,519.18f},
															new float[]{ 135f,500f, 524.37f},
															new float[]{ 140f,500f, 529.6f},

															new float[]{ -20f,600f, 173.78f},
															new float[]{ -15f,600f, 180.27f},
															new float[]{ -10f,600f, 186.81f},
															new float[]{ -5f,600f,193.41f },
															new float[]{ 0f,600f, 200.07f},
															new float[]{ 5f,600f,206.8f },
															new float[]{ 10f,600f, 213.61f},
															new float[]{ 15f,600f, 220.49f},
															new float[]{ 20f,600f, 227.47f},
															new float[]{ 25f,600f, 414.01f},
															new float[]{ 30f,600f, 418.96f},
															new float[]{ 35f,600f, 423.86f},
															new float[]{ 40f,600f, 428.73f},
															new float[]{ 45f,600f, 433.58f},
															new float[]{ 50f,600f, 438.43f},
															new float[]{ 55f,600f, 443.28f},
															new float[]{ 60f,600f, 448.13f},
															new float[]{ 65f,600f, 453f},
															new float[]{ 70f,600f, 457.88f},
															new float[]{ 75f,600f, 462.78f},
															new float[]{ 80f,600f, 467.7f},
															new float[]{ 85f,600f, 472.64f},
															new float[]{ 90f,600f,477.61f },
															new float[]{ 95f,600f,482.6f },
															new float[]{ 100f,600f, 487.62f},
															new float[]{ 105f,600f, 492.66f},
															new float[]{ 110f,600f, 497.74f},
															new float[]{ 115f,600f,502.84f },
															new float[]{ 120f,600f, 507.97f},
															new float[]{ 125f,600f,513.13f },
															new float[]{ 130f,600f, 518.33f},
															new float[]{ 135f,600f,523.55f },
															new float[]{ 140f,600f,528.81f},

															new float[]{ -20f,700f, 173.81f},
															new float[]{ -15f,700f, 180.3f},
															new float[]{ -10f,700f,186.84f },
															new float[]{ -5f,700f, 193.43f},
															new float[]{ 0f,700f, 200.09f},
															new float[]{ 5f,700f, 206.82f},
															new float[]{ 10f,700f, 213.62f},
															new float[]{ 15f,700f, 220.51f},
															new float[]{ 20f,700f, 227.48f},
															new float[]{ 25f,700f,234.55f },
															new float[]{ 30f,700f,416.6f },
															new float[]{ 35f,700f,421.69f },
															new float[]{ 40f,700f,426.72f },
															new float[]{ 45f,700f,431.71f },
															new float[]{ 50f,700f,436.67f },
															new float[]{ 55f,700f,441.62f },
															new float[]{ 60f,700f,446.57f },
															new float[]{ 65f,700f,451.52f },
															new float[]{ 70f,700f,456.47f },
															new float[]{ 75f,700f,461.44f },
															new float[]{ 80f,700f,466.42f },
															new float[]{ 85f,700f, 471.42f},
															new float[]{ 90f,700f, 476.44f},
															new float[]{ 95f,700f, 481.48f},
															new float[]{ 100f,700f, 486.54f},
															new float[]{ 105f,700f,491.63f },
															new float[]{ 110f,700f, 496.74f},
															new float[]{ 115f,700f, 501.88f},
															new float[]{ 120f,700f,507.05f },
															new float[]{ 125f,700f,512.24f },
															new float[]{ 130f,700f,517.47f},
															new float[]{ 135f,700f, 522.72f},
															new float[]{ 140f,700f, 528.01f},

															new float[]{ -20f,800f, 173.85f},
															new float[]{ -15f,800f, 180.33f},
															new float[]{ -10f,800f,186.86f },
															new float[]{ -5f,800f, 193.46f},
															new float[]{ 0f,800f, 200.12f},
															new float[]{ 5f,800f, 206.84f},
															new float[]{ 10f,800f, 213.64f},
															new float[]{ 15f,800f, 220.52f},
															new float[]{ 20f,800f,227.49f },
															new float[]{ 25f,800f,234.55f },
															new float[]{ 30f,800f,241.72f },
															new float[]{ 35f,800f,419.37f },
															new float[]{ 40f,800f, 424.59f},
															new float[]{ 45f,800f, 429.74f},
															new float[]{ 50f,800f,434.84f },
															new float[]{ 55f,800f,439.91f },
															new float[]{ 60f,800f, 444.95f},
															new float[]{ 65f,800f, 449.99f},
															new float[]{ 70f,800f, 455.03f},
															new float[]{ 75f,800f, 460.07f},
															new float[]{ 80f,800f, 465.12f},
															new float[]{ 85f,800f, 470.18f},
															new float[]{ 90f,800f,475.25f },
															new float[]{ 95f,800f, 480.34f},
															new float[]{ 100f,800f, 485.45f},
															new float[]{ 105f,800f, 490.58f},
															new float[]{ 110f,800f,495.74f },
															new float[]{ 115f,800f,500.91f },
															new float[]{ 120f,800f,506.12f },
															new float[]{ 125f,800f, 511.34f},
															new float[]{ 130f,800f, 516.6f},
															new float[]{ 135f,800f,521.88f },
															new float[]{ 140f,800f, 527.2f},

															new float[]{ -20f,900f, 173.88f},
															new float[]{ -15f,900f, 180.36f},
															new float[]{ -10f,900f, 186.89f},
															new float[]{ -5f,900f, 193.48f},
															new float[]{ 0f,900f, 200.14f},
															new float[]{ 5f,900f,206.86f },
															new float[]{ 10f,900f, 213.66f},
															new float[]{ 15f,900f, 220.53f},
															new float[]{ 20f,900f,227.5f },
															new float[]{ 25f,900f,234.55f },
															new float[]{ 30f,900f,241.72f },
															new float[]{ 35f,900f, 249.01f},
															new float[]{ 40f,900f, 422.32f},
															new float[]{ 45f,900f, 427.66f},
															new float[]{ 50f,900f, 432.92f},
															new float[]{ 55f,900f, 438.11f},
															new float[]{ 60f,900f, 443.28f},
															new float[]{ 65f,900f, 448.41f},
															new float[]{ 70f,900f, 453.54f},
															new float[]{ 75f,900f,458.66f },
															new float[]{ 80f,900f,463.78f },
															new float[]{ 85f,900f,468.9f },
															new float[]{ 90f,900f,474.03f },
															new float[]{ 95f,900f, 479.18f},
															new float[]{ 100f,900f,484.34f },
															new float[]{ 105f,900f,489.52f },
															new float[]{ 110f,900f,494.71f },
															new float[]{ 115f,900f,499.93f },
															new float[]{ 120f,900f,505.17f },
															new float[]{ 125f,900f, 510.43f},
															new float[]{ 130f,900f, 515.72f},
															new float[]{ 135f,900f, 521.04f},
															new float[]{ 140f,900f,526.38f },

															new float[]{ -20f, 1000f, 173.91f}, new float[]{ -15f,1000f, 180.39f}, new float[]{ -10f,1000f,186.92f },
															new float[]{ -5f, 1000f, 193.51f}, new float[]{ 0f,1000f, 200.16f}, new float[]{ 5f,1000f, 206.88f},
															new float[]{ 10f,1000f, 213.68f},  new float[]{ 15f, 1000f,220.55f }, new float[]{ 20f, 1000f, 227.5f},
															new float[]{ 25f, 1000f,234.56f }, new float[]{ 30f, 1000f,241.72f }, new float[]{ 35f,1000f, 249f},
															new float[]{ 40f, 1000f,419.86f }, new float[]{ 45f, 1000f,425.44f }, new float[]{ 50f, 1000f,430.88f},
															new float[]{ 55f, 1000f,436.24f }, new float[]{ 60f, 1000f,441.53f }, new float[]{ 65f, 1000f,446.78f},
															new float[]{ 70f, 1000f,452f },    new float[]{ 75f, 1000f,457.21f }, new float[]{ 80f, 1000f,462.4f},
															new float[]{ 85f, 1000f, 467.59f}, new float[]{ 90f, 1000f,472.79f }, new float[]{ 95f, 1000f,477.99f},
															new float[]{ 100f, 1000f,483.21f}, new float[]{ 105f, 1000f, 488.43f}, new float[]{ 110f, 1000f,493.67f},
															new float[]{ 115f, 1000f,498.93f}, new float[]{ 120f, 1000f,504.21f }, new float[]{ 125f, 1000f,509.51f},
															new float[]{ 130f, 1000f,514.83f}, new float[]{ 135f, 1000f,520.18f }, new float[]{ 140f, 1000f,525.55f},


															new float[]{ -20f, 1100f, 173.94f},  new float[]{ -15f, 1100f, 180.42f}, new float[]{ -10f, 1100f, 186.95f},
															new float[]{ -5f, 1100f, 193.54f},   new float[]{ 0f, 1100f,200.19f},    new float[]{ 5f, 1100f,206.9f},
															new float[]{ 10f, 1100f, 213.69f}, new float[]{ 15f, 1100f,220.56f },   new float[]{ 20f, 1100f, 227.51f},
															new float[]{ 25f, 1100f,234.56f }, new float[]{ 30f, 1100f,241.71f}, new float[]{ 35f, 1100f, 248.99f},
															new float[]{ 40f, 1100f,256.39f }, new float[]{ 45f, 1100f,423.05f}, new float[]{ 50f, 1100f,428.73f},
															new float[]{ 55f, 1100f,434.26f },   new float[]{ 60f, 1100f,439.7f }, new float[]{ 65f, 1100f,445.08f},
															new float[]{ 70f, 1100f,450.41f },   new float[]{ 75f, 1100f, 455.71f}, new float[]{ 80f, 1100f, 460.99f},
															new float[]{ 85f, 1100f,466.26f },   new float[]{ 90f, 1100f,471.52f}, new float[]{ 95f, 1100f,476.78f},
															new float[]{ 100f, 1100f, 482.05f}, new float[]{ 105f, 1100f, 487.33f}, new float[]{ 110f, 1100f,492.62f},
															new float[]{ 115f, 1100f, 497.92f}, new float[]{ 120f, 1100f, 503.24f}, new float[]{ 125f, 1100f,508.58f },
															new float[]{ 130f, 1100f, 513.94f}, new float[]{ 135f, 1100f,519.31f }, new float[]{ 140f, 1100f, 524.72f},

															new float[]{ -20f, 1200f, 173.97f},
															new float[]{ -15f, 1200f, 180.45f},
															new float[]{ -10f, 1200f, 186.98f},
															new float[]{ -5f, 1200f, 193.56f},
															new float[]{ 0f, 1200f, 200.21f},
															new float[]{ 5f,1200f, 206.93f},
															new float[]{ 10f, 1200f, 213.71f},
															new float[]{ 15f, 1200f, 220.57f},
															new float[]{ 20f, 1200f,227.52f },
															new float[]{ 25f, 1200f,234.57f },
															new float[]{ 30f, 1200f, 241.71f},
															new float[]{ 35f, 1200f,248.98f} ,
															new float[]{ 40f, 1200f,256.37f },
															new float[]{ 45f, 1200f,263.93f} ,
															new float[]{ 50f, 1200f,426.41f} ,
															new float[]{ 55f, 1200f,432.17f} ,
															new float[]{ 60f, 1200f,437.79f} ,
															new float[]{ 65f, 1200f,443.31f} ,
															new float[]{ 70f, 1200f,448.76f} ,
															new float[]{ 75f,1200f, 454.16f},
															new float[]{ 80f, 1200f,459.53f },
															new float[]{ 85f, 1200f,464.88f },
															new float[]{ 90f, 1200f,470.22f },
															new float[]{ 95f, 1200f,475.55f },
															new float[]{ 100f, 1200f,480.87f},
															new float[]{ 105f, 1200f, 486.21f},
															new float[]{ 110f,1200f, 491.54f},
															new float[]{ 115f,1200f, 496.89f},
															new float[]{ 120f, 1200f,  502.25f},
															new float[]{ 125f,1200f, 507.63f },
															new float[]{ 130f,1200f, 513.03f},
															new float[]{ 135f, 1200f,518.44f },
															new float[]{ 140f, 1200f, 523.87f},


															new float[]{ -20f,1300f, 174.01f},
															new float[]{ -15f,1300f, 180.48f},
															new float[]{ -10f,1300f, 187f},
															new float[]{ -5f, 1300f, 193.59f},
															new float[]{ 0f, 1300f, 200.23f},
															new float[]{ 5f, 1300f, 206.95f},
															new float[]{ 10f, 1300f, 213.73f},
															new float[]{ 15f, 1300f, 220.59f},
															new float[]{ 20f, 1300f, 227.53f},
															new float[]{ 25f, 1300f, 234.57f},
															new float[]{ 30f, 1300f, 241.71f},
															new float[]{ 35f, 1300f, 248.97f},
															new float[]{ 40f, 1300f, 256.36f},
															new float[]{ 45f, 1300f, 263.9f},
															new float[]{ 50f,1300f, 423.91f},
															new float[]{ 55f,1300f, 429.94f},
															new float[]{ 60f, 1300f, 435.77f},
															new float[]{ 65f, 1300f, 441.45f},
															new float[]{ 70f, 1300f, 447.04f},
															new float[]{ 75f, 1300f, 452.56f},
															new float[]{ 80f, 1300f, 458.03f},
															new float[]{ 85f, 1300f, 463.47f},
															new float[]{ 90f, 1300f, 468.88f},
															new float[]{ 95f, 1300f,474.28f },
															new float[]{ 100f, 1300f, 479.67f},
															new float[]{ 105f, 1300f,485.06f},
															new float[]{ 110f, 1300f, 490.45f},
															new float[]{ 115f, 1300f, 495.85f},
															new float[]{ 120f, 1300f, 501.25f},
															new float[]{ 125f, 1300f,506.67f },
															new float[]{ 130f, 1300f, 512.1f},
															new float[]{ 135f,1300f, 517.55f},
															new float[]{ 140f,1300f, 523.02f},

															new float[]{ -20f,1400f, 174.04f},
															new float[]{ -15f,1400f, 180.51f},
															new float[]{ -10f,1400f, 187.03f},
															new float[]{ -5f,1400f, 193.61f},
															new float[]{ 0f,1400f, 200.26f},
															new float[]{ 5f,1400f, 206.97f},
															new float[]{ 10f,1400f, 213.75f},
															new float[]{ 15f,1400f, 220.6f},
															new float[]{ 20f,1400f, 227.54f},
															new float[]{ 25f,1400f, 234.57f},
															new float[]{ 30f,1400f, 241.71f},
															new float[]{ 35f,1400f, 248.96f},
															new float[]{ 40f,1400f, 256.34f},
															new float[]{ 45f,1400f, 263.87f},
															new float[]{ 50f,1400f, 271.59f},
															new float[]{ 55f,1400f, 427.54f},
															new float[]{ 60f,1400f, 433.62f},
															new float[]{ 65f,1400f, 439.5f},
															new float[]{ 70f,1400f, 445.25f},
															new float[]{ 75f,1400f, 450.9f},
															new float[]{ 80f,1400f, 456.48f},
															new float[]{ 85f,1400f, 462.02f},
															new float[]{ 90f,1400f, 467.52f},
															new float[]{ 95f,1400f, 472.99f},
															new float[]{ 100f,1400f, 478.45f},
															new float[]{ 105f,1400f, 483.9f},
															new float[]{ 110f,1400f, 489.34f},
															new float[]{ 115f,1400f, 494.79f},
															new float[]{ 120f,1400f, 500.24f},
															new float[]{ 125f,1400f,505.7f },
															new float[]{ 130f,1400f, 511.17f},
															new float[]{ 135f,1400f, 516.66f},
															new float[]{ 140f,1400f, 522.16f},

															new float[]{ -20f,1500f, 174.07f},
															new float[]{ -15f,1500f, 180.54f},
															new float[]{ -10f,1500f, 187.06f},
															new float[]{ -5f,1500f, 193.64f},
															new float[]{ 0f,1500f, 200.28f},
															new float[]{ 5f,1500f, 206.99f},
															new float[]{ 10f,1500f, 213.76f},
															new float[]{ 15f,1500f, 220.62f},
															new float[]{ 20f,1500f, 227.55f},
															new float[]{ 25f,1500f, 234.58f},
															new float[]{ 30f,1500f, 241.71f},
															new float[]{ 35f,1500f, 248.95f},
															new float[]{ 40f,1500f, 256.32f},
															new float[]{ 45f,1500f, 263.85f},
															new float[]{ 50f,1500f, 271.55f},
															new float[]{ 55f,1500f, 279.46f},
															new float[]{ 60f,1500f, 431.32f},
															new float[]{ 65f,1500f, 437.44f},
															new float[]{ 70f,1500f, 443.37f},
															new float[]{ 75f,1500f, 449.17f},
															new float[]{ 80f,1500f, 454.88f},
															new float[]{ 85f,1500f, 460.52f},
															new float[]{ 90f,1500f, 466.11f},
															new float[]{ 95f,1500f, 471.66f},
															new float[]{ 100f,1500f, 477.19f},
															new float[]{ 105f,1500f, 482.71f},
															new float[]{ 110f,1500f, 488.21f},
															new float[]{ 115f,1500f, 493.71f},
															new float[]{ 120f,1500f, 499.21f},
															new float[]{ 125f,1500f, 504.71f},
															new float[]{ 130f,1500f, 510.23f},
															new float[]{ 135f,1500f, 515.75f},
															new float[]{ 140f,1500f, 521.29f},

															new float[]{ -20f,1600f, 174.1f},
															new float[]{ -15f,1600f, 180.57f},
															new float[]{ -10f,1600f, 187.09f},
															new float[]{ -5f,1600f, 193.67f},
															new float[]{ 0f,1600f, 200.31f},
															new float[]{ 5f,1600f, 207.01f},
															new float[]{ 10f,1600f, 213.78f},
															new float[]{ 15f,1600f, 220.63f},
															new float[]{ 20f,1600f, 227.56f},
															new float[]{ 25f,1600f, 234.59f},
															new float[]{ 30f,1600f, 241.71f},
															new float[]{ 35f,1600f, 248.94f},
															new float[]{ 40f,1600f, 256.31f},
															new float[]{ 45f,1600f, 263.82f},
															new float[]{ 50f,1600f, 271.51f},
															new float[]{ 55f,1600f, 279.41f},
															new float[]{ 60f,1600f, 428.84f},
															new float[]{ 65f,1600f, 435.25f},
															new float[]{ 70f,1600f, 441.4f},
															new float[]{ 75f,1600f, 447.37f},
															new float[]{ 80f,1600f, 453.22f},
															new float[]{ 85f,1600f, 458.97f},
															new float[]{ 90f,1600f, 464.66f},
															new float[]{ 95f,1600f, 470.3f},
															new float[]{ 100f,1600f, 475.91f},
															new float[]{ 105f,1600f, 481.49f},
															new float[]{ 110f,1600f, 487.06f},
															new float[]{ 115f,1600f, 492.61f},
															new float[]{ 120f,1600f, 498.16f},
															new float[]{ 125f,1600f, 503.71f},
															new float[]{ 130f,1600f, 509.27f},
															new float[]{ 135f,1600f, 514.83f},
															new float[]{ 140f,1600f, 520.4f},

															new float[]{ -20f,1700f, 174.13f},
															new float[]{ -15f,1700f, 180.6f},
															new float[]{ -10f,1700f, 187.12f},
															new float[]{ -5f,1700f, 193.69f},
															new float[]{ 0f,1700f, 200.33f},
															new float[]{ 5f,1700f, 207.03f},
															new float[]{ 10f,1700f, 213.8f},
															new float[]{ 15f,1700f, 220.65f},
															new float[]{ 20f,1700f, 227.57f},
															new float[]{ 25f,1700f, 234.59f},
															new float[]{ 30f,1700f, 241.71f},
															new float[]{ 35f,1700f, 248.94f},
															new float[]{ 40f,1700f, 256.29f},
															new float[]{ 45f,1700f, 263.79f},
															new float[]{ 50f,1700f, 271.47f},
															new float[]{ 55f,1700f, 279.35f},
															new float[]{ 60f,1700f, 287.49f},
															new float[]{ 65f,1700f, 432.89f},
															new float[]{ 70f,1700f, 439.3f},
															new float[]{ 75f,1700f, 445.48f},
															new float[]{ 80f,1700f, 451.48f},
															new float[]{ 85f,1700f, 457.37f},
															new float[]{ 90f,1700f, 463.17f},
															new float[]{ 95f,1700f, 468.91f},
															new float[]{ 100f,1700f, 474.6f},
															new float[]{ 105f,1700f, 480.25f},
															new float[]{ 110f,1700f, 485.88f},
															new float[]{ 115f,1700f, 491.5f},
															new float[]{ 120f,1700f, 497.1f},
															new float[]{ 125f,1700f, 502.7f},
															new float[]{ 130f,1700f, 508.3f},
															new float[]{ 135f,1700f, 513.9f},
															new float[]{ 140f,1700f, 519.51f},

															new float[]{ -20f,1800f, 174.17f},
															new float[]{ -15f,1800f, 180.63f},
															new float[]{ -10f,1800f, 187.15f},
															new float[]{ -5f,1800f, 193.72f},
															new float[]{ 0f,1800f, 200.35f},
															new float[]{ 5f,1800f, 207.05f},
															new float[]{ 10f,1800f, 213.82f},
															new float[]{ 15f,1800f, 220.66f},
															new float[]{ 20f,1800f, 227.58f},
															new float[]{ 25f,1800f, 234.6f},
															new float[]{ 30f,1800f, 241.71f},
															new float[]{ 35f,1800f, 248.93f},
															new float[]{ 40f,1800f, 256.28f},
															new float[]{ 45f,1800f, 263.77f},
															new float[]{ 50f,1800f, 271.43f},
															new float[]{ 55f,1800f, 279.29f},
															new float[]{ 60f,1800f, 287.41f},
															new float[]{ 65f,1800f, 430.33f},
															new float[]{ 70f,1800f, 437.07f},
															new float[]{ 75f,1800f, 443.48f},
															new float[]{ 80f,1800f, 449.67f},
															new float[]{ 85f,1800f, 455.71f},
															new float[]{ 90f,1800f, 461.63f},
															new float[]{ 95f,1800f, 467.47f},
															new float[]{ 100f,1800f, 473.25f},
															new float[]{ 105f,1800f, 478.98f},
															new float[]{ 110f,1800f, 484.68f},
															new float[]{ 115f,1800f, 490.36f},
															new float[]{ 120f,1800f, 496.02f},
															new float[]{ 125f,1800f, 501.67f},
															new float[]{ 130f,1800f, 507.32f},
															new float[]{ 135f,1800f, 512.96f},
															new float[]{ 140f,1800f, 518.61f},

															new float[]{ -20f,1900f, 174.2f},
															new float[]{ -15f,1900f, 180.66f},
															new float[]{ -10f,1900f, 187.18f},
															new float[]{ -5f,1900f, 193.75f},
															new float[]{ 0f,1900f, 200.38f},
															new float[]{ 5f,1900f, 207.07f},
															new float[]{ 10f,1900f, 213.84f},
															new float[]{ 15f,1900f, 220.68f},
															new float[]{ 20f,1900f, 227.6f},
															new float[]{ 25f,1900f, 234.6f},
															new float[]{ 30f,1900f, 241.71f},
															new float[]{ 35f,1900f, 248.92f},
															new float[]{ 40f,1900f, 256.26f},
															new float[]{ 45f,1900f, 263.74f},
															new float[]{ 50f,1900f, 271.39f},
															new float[]{ 55f,1900f, 279.24f},
															new float[]{ 60f,1900f, 287.33f},
															new float[]{ 65f,1900f, 295.75f},
															new float[]{ 70f,1900f, 434.67f},
															new float[]{ 75f,1900f, 441.37f},
															new float[]{ 80f,1900f, 447.77f},
															new float[]{ 85f,1900f, 453.98f},
															new float[]{ 90f,1900f, 460.04f},
															new float[]{ 95f,1900f, 465.99f},
															new float[]{ 100f,1900f, 471.87f},
															new float[]{ 105f,1900f, 477.69f},
															new float[]{ 110f,1900f, 483.46f},
															new float[]{ 115f,1900f, 489.2f},
															new float[]{ 120f,1900f, 494.92f},
															new float[]{ 125f,1900f, 500.62f},
															new float[]{ 130f,1900f, 506.32f},
															new float[]{ 135f,1900f, 512.01f},
															new float[]{ 140f,1900f, 517.7f},

															new float[]{ -20f,2000f, 174.23f},
															new float[]{ -15f,2000f, 180.69f},
															new float[]{ -10f,2000f, 187.21f},
															new float[]{ -5f,2000f, 193.77f},
															new float[]{ 0f,2000f, 200.4f},
															new float[]{ 5f,2000f, 207.1f},
															new float[]{ 10f,2000f, 213.86f},
															new float[]{ 15f,2000f, 220.69f},
															new float[]{ 20f,2000f, 227.61f},
															new float[]{ 25f,2000f, 234.61f},
															new float[]{ 30f,2000f, 241.71f},
															new float[]{ 35f,2000f, 248.92f},
															new float[]{ 40f,2000f, 256.25f},
															new float[]{ 45f,2000f, 263.72f},
															new float[]{ 50f,2000f, 271.35f},
															new float[]{ 55f,2000f, 279.18f},
															new float[]{ 60f,2000f, 287.26f},
															new float[]{ 65f,2000f, 295.64f},
															new float[]{ 70f,2000f, 432.06f},
															new float[]{ 75f,2000f, 439.12f},
															new float[]{ 80f,2000f, 445.77f},
															new float[]{ 85f,2000f, 452.17f},
															new float[]{ 90f,2000f, 458.38f},
															new float[]{ 95f,2000f, 464.47f},
															new float[]{ 100f,2000f, 470.45f},
															new float[]{ 105f,2000f, 476.36f},
															new float[]{ 110f,2000f, 482.21f},
															new float[]{ 115f,2000f, 488.02f},
															new float[]{ 120f,2000f, 493.8f},
															new float[]{ 125f,2000f, 499.56f},
															new float[]{ 130f,2000f, 505.31f},
															new float[]{ 135f,2000f, 511.04f},
															new float[]{ 140f,2000f, 516.78f},

															new float[]{ -20f,2100f, 174.26f},
															new float[]{ -15f,2100f, 180.72f},
															new float[]{ -10f,2100f, 187.23f},
															new float[]{ -5f,2100f, 193.8f},
															new float[]{ 0f,2100f, 200.43f},
															new float[]{ 5f,2100f, 207.12f},
															new float[]{ 10f,2100f, 213.88f},
															new float[]{ 15f,2100f, 220.71f},
															new float[]{ 20f,2100f, 227.62f},
															new float[]{ 25f,2100f, 234.62f},
															new float[]{ 30f,2100f, 241.71f},
															new float[]{ 35f,2100f, 248.91f},
															new float[]{ 40f,2100f, 256.23f},
															new float[]{ 45f,2100f, 263.7f},
															new float[]{ 50f,2100f, 271.32f},
															new float[]{ 55f,2100f, 279.13f},
															new float[]{ 60f,2100f, 287.19f},
															new float[]{ 65f,2100f, 295.54f},
															new float[]{ 70f,2100f, 429.17f},
															new float[]{ 75f,2100f, 436.69f},
															new float[]{ 80f,2100f, 443.66f},
															new float[]{ 85f,2100f, 450.28f},
															new float[]{ 90f,2100f, 456.67f},
															new float[]{ 95f,2100f, 462.89f},
															new float[]{ 100f,2100f, 468.99f},
															new float[]{ 105f,2100f, 474.99f},
															new float[]{ 110f,2100f, 480.93f},
															new float[]{ 115f,2100f, 486.82f},
															new float[]{ 120f,2100f, 492.66f},
															new float[]{ 125f,2100f, 498.48f},
															new float[]{ 130f,2100f, 504.28f},
															new float[]{ 135f,2100f, 510.06f},
															new float[]{ 140f,2100f, 515.84f},

															new float[]{ -20f,2200f, 174.3f},
															new float[]{ -15f,2200f, 180.75f},
															new float[]{ -10f,2200f, 187.26f},
															new float[]{ -5f,2200f, 193.83f},
															new float[]{ 0f,2200f, 200.45f},
															new float[]{ 5f,2200f, 207.14f},
															new float[]{ 10f,2200f, 213.9f},
															new float[]{ 15f,2200f, 220.72f},
															new float[]{ 20f,2200f, 227.63f},
															new float[]{ 25f,2200f, 234.62f},
															new float[]{ 30f,2200f, 241.71f},
															new float[]{ 35f,2200f, 248.91f},
															new float[]{ 40f,2200f, 256.22f},
															new float[]{ 45f,2200f, 263.67f},
															new float[]{ 50f,2200f, 271.28f},
															new float[]{ 55f,2200f, 279.08f},
															new float[]{ 60f,2200f, 287.11f},
															new float[]{ 65f,2200f, 295.44f},
															new float[]{ 70f,2200f, 304.16f},
															new float[]{ 75f,2200f, 434.04f},
															new float[]{ 80f,2200f, 441.4f},
															new float[]{ 85f,2200f, 448.29f},
															new float[]{ 90f,2200f, 454.87f},
															new float[]{ 95f,2200f, 461.25f},
															new float[]{ 100f,2200f, 467.48f},
															new float[]{ 105f,2200f, 473.59f},
															new float[]{ 110f,2200f, 479.62f},
															new float[]{ 115f,2200f, 485.59f},
															new float[]{ 120f,2200f, 491.5f},
															new float[]{ 125f,2200f, 497.39f},
															new float[]{ 130f,2200f, 503.24f},
															new float[]{ 135f,2200f, 509.07f},
															new float[]{ 140f,2200f, 514.89f},
														};


		#endregion
		#endregion
	}
}
