/*
 * Sizes a refrigeration machine built around a rotor. It iterates until the coils, compressor and
 * air states agree, then grades the result with a numeric code.
 * Kylmaskinsdimensionering_global_iteration optionally runs one fixed coil calculation through
 * acms, then prepares the input and lowers the supply-air target. It calls
 * Kylmaskinsdimensionering with one circuit and, when n_kretsar allows and that run falls short,
 * with two and then three. Each sizing pass appends one Enskild_iteration: it builds the air
 * states, runs the condenser on the side set by kondensorplacering, then the rotor, evaporator,
 * compressor and hot-gas module, and reads the previous pass for feedback. The modules, the last
 * coil results and the hot-gas input are instance fields, so they carry over between passes and
 * runs, while the caller's Kompressorberakning_indata is shared by every run and rewritten on each
 * pass.
 */
using System;


namespace KylmaskinsDLL
{
    class Kylmaskin
    {
        /// <summary>
        /// Returns 0 when the chosen run passes every check, and otherwise the first matching code
        /// from the chain at the end. kylberakning_resultat receives the chosen run's pass array
        /// and i_loop its length. kylberakning_indata is changed on the way: Delta_T_sakerhet is
        /// set, Sammanstall_indata is applied, and T_tilluft is lowered during the runs and
        /// restored afterwards.
        /// </summary>
        public int Kylmaskinsdimensionering_global_iteration(ref Indata kylberakning_indata, ref Kompressorberakning_indata Kompressorberakningsindata, ref Enskild_iteration[] kylberakning_resultat, ref int i_loop)
        {
            // fel stays 0 unless one of the checks after the sizing runs assigns a code.
            int fel = 0;
            // A one- or two-circuit run is kept when its last supply temperature is below the
            // lowered target plus this 0.05. With a target of 16.0, lowered to 15.9, a run ending
            // at 15.93 is kept, while 15.96 moves on to more circuits.
            double Max_fordelningsskillnad_kretsar = 0.05;
            // Code 101 is set when a condensing temperature exceeds T_kondensering_max minus this
            // margin. With a maximum of 60 the limit is 59.5.
            double Max_kondensering_dimensioneringsmarginal = 0.5;

            // Set on every call and replaces any value in the input, so the target offset used
            // below is always 0.1.
            kylberakning_indata.Delta_T_sakerhet = 0.1;

            //MasterSelection

            if (kylberakning_indata.MasterSelection == true)
            {
                // Keep-data-open is switched on for the MasterSelection run and switched off again
                // at the end, just before the single return. An exception thrown in between would
                // leave it on.
                acms.SetKeepDataOpen(true);
                // Native calls are off only around the MaxCalcCoil2 call and are turned back on
                // right after it, before the sizing runs.
                acms.SetUseNativeCalls(false);

                // The coil-selection inputs below are fixed values. Only the evaporating and
                // condensing temperatures come from the caller's input.
                acms.TInParams MyIn = new acms.TInParams(1);
                acms.TOutParams MyOut = new acms.TOutParams();

                //Configure Input Parameters**************************************************
                MyIn.Function_ = "CD"; // Air Cooler Dry
                MyIn.Frame = "G"; // Meter
                MyIn.Design = "A"; // Ämnat för klena rörkoppar på franluftssidan
                MyIn.Width = 1169; // Width in mm. Set to 0 (zero) if you want Backplane to decide width.
                MyIn.Height = 600; // Height in mm. Set to 0 (zero) if you want Backplane to decide height.
                MyIn.Spiro = 0; // Straight
                MyIn.DripTray = "";

                MyIn.Connection = "X"; // Top inlet bottom outlet
                MyIn.FinSpacing = 2.0; // 2.0 mm
                MyIn.FinSpacingAsMin = 0;
                MyIn.AllowFinTurbo = 0;
                MyIn.AllowedGeos = "R5"; // 5 rows
                MyIn.TubeMaterial = "CU_030"; // Copper
                MyIn.FinMaterial = "AL_010"; // Aluminium
                MyIn.FrameMaterial = "FEZN"; // Zink iron
                MyIn.CollectorMaterial = "CU"; // Copper
                MyIn.DripTrayMaterial = "AISI304"; // Stainless steel

                MyIn.AirFlow = 1.5;
                MyIn.AirVelocity = 0;
                MyIn.AirInTemp = 24;
                MyIn.AirOutTempReq = 0;
                MyIn.AirInHumidity = 50;
                MyIn.AirCapacityReq = 0;
                MyIn.AirTempsUsed = 0;
                MyIn.AirDensity = 1.2;
                MyIn.Fluid = 0;
                MyIn.FluidConcentration = 0;
                MyIn.FluidInTemp = 0;
                MyIn.FluidOutTempReq = 0;
                MyIn.FluidFlowReq = 0;
                MyIn.FluidPressDropMax = 0;
                MyIn.FluidTempsUsed = 0;
                MyIn.FluidViscosity = 0;
                MyIn.Refrigerant = "R410A";
                // These are the same start temperatures that seed the condenser and evaporator on
                // the first sizing pass.
                MyIn.EvaporatingTemp = kylberakning_indata.T_forangning_start;
                MyIn.CondTemp = kylberakning_indata.T_kondensering_start;
                MyIn.Geometry = "R5";
                MyIn.NumTubeRows = 5;
                MyIn.NumCircuits = 15;

                MyIn.AirCoilCode = "";
                MyIn.AirCoilUser = "";
                MyIn.AirCoilKey = "";

                //End configure Input Parameters**************************************************

                //Make the call to Backplane

                acms.MaxCalcCoil2(MyIn, ref MyOut);

                acms.SetUseNativeCalls(true);

            }

            // Runs on every call, whether MasterSelection is set or not. The circuit count and
            // per-circuit data it leaves in kylberakning_indata are copied into the compressor
            // input next. Each compressor pass later reads Krets_1.f_max from that copy, so this
            // order has to hold.
            Hamta_indata.Sammanstall_indata(ref kylberakning_indata, false); //false betyder att alla forangarbatterier ska vara CD
            Kompressorberakningsindata.n_kretsar = kylberakning_indata.n_kretsar;
            Kompressorberakningsindata.Krets_1 = kylberakning_indata.Krets_1;
            Kompressorberakningsindata.Krets_2 = kylberakning_indata.Krets_2;
            Kompressorberakningsindata.Krets_3 = kylberakning_indata.Krets_3;

            // Each run starts from a one-element array. Kylmaskinsdimensionering grows it by
            // reference with Array.Resize, so after a run the local holds the new, longer array. A
            // run that is not made leaves its array at one element, and the circuit temperature
            // reads further down still index it.
            Enskild_iteration[] kylberakning_resultat_1_krets = new Enskild_iteration[1];
            Enskild_iteration[] kylberakning_resultat_2_krets = new Enskild_iteration[1];
            Enskild_iteration[] kylberakning_resultat_3_krets = new Enskild_iteration[1];

            // The sizing loops aim at a target lowered by Delta_T_sakerhet, which is 0.1 K. A
            // target of 16.0 °C is therefore sized for 15.9 °C. The true target is restored
            // before the result checks, so every check compares against the unlowered value.
            kylberakning_indata.T_tilluft = kylberakning_indata.T_tilluft - kylberakning_indata.Delta_T_sakerhet;

            // n_kretsar is the most circuits to try. A value of 1 allows only the one-circuit run
            // and 2 allows up to two runs. Any other value, 3 or not, allows up to three.
            if (kylberakning_indata.n_kretsar == 1)
            {
                Kylmaskinsdimensionering(ref kylberakning_resultat_1_krets, kylberakning_indata, ref Kompressorberakningsindata, 1);
                kylberakning_resultat = kylberakning_resultat_1_krets;
            }
            else if (kylberakning_indata.n_kretsar == 2)
            {
                Kylmaskinsdimensionering(ref kylberakning_resultat_1_krets, kylberakning_indata, ref Kompressorberakningsindata, 1);
                // The one-circuit run is kept when it stopped before the iteration cap and its
                // last supply temperature is below the lowered target plus 0.05. Otherwise the
                // two-circuit run is made, and its result is taken whether or not it meets the
                // same test.
                if (kylberakning_resultat_1_krets.GetLength(0) != kylberakning_indata.n_antal_iterationer_max && kylberakning_resultat_1_krets[kylberakning_resultat_1_krets.GetLength(0) - 1].Tilluftsdata_erhallen.T < kylberakning_indata.T_tilluft + Max_fordelningsskillnad_kretsar)
                {
                    kylberakning_resultat = kylberakning_resultat_1_krets;
                }
                else
                {
                    // The two-circuit run starts from a fresh array but the same shared compressor
                    // input, which still holds what the one-circuit run wrote into it.
                    Kylmaskinsdimensionering(ref kylberakning_resultat_2_krets, kylberakning_indata, ref Kompressorberakningsindata, 2);
                    kylberakning_resultat = kylberakning_resultat_2_krets;
                }
            }
            else
            {
                Kylmaskinsdimensionering(ref kylberakning_resultat_1_krets, kylberakning_indata, ref Kompressorberakningsindata, 1);
                // Same acceptance test as in the two-circuit case. Failing it leads to the
                // two-circuit run, which is tested in turn before a three-circuit run is tried.
                if (kylberakning_resultat_1_krets.GetLength(0) != kylberakning_indata.n_antal_iterationer_max && kylberakning_resultat_1_krets[kylberakning_resultat_1_krets.GetLength(0) - 1].Tilluftsdata_erhallen.T < kylberakning_indata.T_tilluft + Max_fordelningsskillnad_kretsar)
                {
                    kylberakning_resultat = kylberakning_resultat_1_krets;
                }
                else
                {
                    Kylmaskinsdimensionering(ref kylberakning_resultat_2_krets, kylberakning_indata, ref Kompressorberakningsindata, 2);
                    if (kylberakning_resultat_2_krets.GetLength(0) != kylberakning_indata.n_antal_iterationer_max && kylberakning_resultat_2_krets[kylberakning_resultat_2_krets.GetLength(0) - 1].Tilluftsdata_erhallen.T < kylberakning_indata.T_tilluft + Max_fordelningsskillnad_kretsar)
                    {
                        kylberakning_resultat = kylberakning_resultat_2_krets;
                    }
                    else
                    {
                        // The three-circuit result is taken as final without a further test, and
                        // only the checks below grade it.
                        Kylmaskinsdimensionering(ref kylberakning_resultat_3_krets, kylberakning_indata, ref Kompressorberakningsindata, 3);
                        kylberakning_resultat = kylberakning_resultat_3_krets;
                    }
                }
            }

            // Delta_T_sakerhet is fixed above, so adding it back returns T_tilluft to its input
            // value, apart from floating-point rounding.
            kylberakning_indata.T_tilluft = kylberakning_indata.T_tilluft + kylberakning_indata.Delta_T_sakerhet;

            // Records the final supply temperature of each circuit-count run on the last pass of
            // the chosen run. For a run that was not made, index 0 of its untouched one-element
            // array is read and its content is stored. The catch writes 0.0 only if the read
            // throws.
            try
            {kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_1 = kylberakning_resultat_1_krets[kylberakning_resultat_1_krets.GetLength(0) - 1].Tilluftsdata_erhallen.T;} catch (Exception) { kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_1 = 0.0; }

            try
            {kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_2 = kylberakning_resultat_2_krets[kylberakning_resultat_2_krets.GetLength(0) - 1].Tilluftsdata_erhallen.T;} catch (Exception) { kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_2 = 0.0; }
            try
            {kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_3 = kylberakning_resultat_3_krets[kylberakning_resultat_3_krets.GetLength(0) - 1].Tilluftsdata_erhallen.T;} catch (Exception) { kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_3 = 0.0; }
            

            // i_loop reports how many passes the chosen run took, which is at most
            // n_antal_iterationer_max.
            i_loop = kylberakning_resultat.GetLength(0);

            // A run that overshoots is reported at the target itself: with a target of 16.0 and a
            // result of 15.8, the stored supply temperature becomes 16.0. This happens after the
            // circuit temperatures were recorded, so those keep their unclamped values.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_erhallen.T < kylberakning_indata.T_tilluft)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_erhallen.T = kylberakning_indata.T_tilluft;
            }

            //Sätta batterikoder för kondensor/förångare om antalet kretsar ändrats
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.n_aktiva_kretsar != kylberakning_indata.n_kretsar)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.batterikod = null;
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Samtliga_kretsar.batterikod = null;
            }

            // Codes that the coil modules left null for circuit 2, circuit 3 or the combined set
            // are filled from the input, so an unused circuit does not trigger code 2. Circuit 1
            // codes are compared exactly as returned.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_2.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_2.batterikod = kylberakning_indata.Forangare_2;
            }
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_3.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_3.batterikod = kylberakning_indata.Forangare_3;
            }

            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.batterikod = kylberakning_indata.Forangare;
            }

            // The condenser codes are filled the same way as the evaporator codes above.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_2.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_2.batterikod = kylberakning_indata.Kondensor_2;
            }
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_3.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_3.batterikod = kylberakning_indata.Kondensor_3;
            }

            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Samtliga_kretsar.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Samtliga_kretsar.batterikod = kylberakning_indata.Kondensor;
            }


            // The checks form one else-if chain, so only the first failing condition is reported.
            // Code 1 covers two cases: an energy balance error above n_energiavbrottskriterie, or
            // a run whose pass count reached n_antal_iterationer_max. The second case also applies
            // when the criteria were met on that last allowed pass.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].n_energiavbrott > kylberakning_indata.n_energiavbrottskriterie || kylberakning_resultat.GetLength(0) == kylberakning_indata.n_antal_iterationer_max)
            {
                fel = 1;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_1.batterikod != kylberakning_indata.Forangare_1 
                    || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_2.batterikod != kylberakning_indata.Forangare_2 
                    || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_3.batterikod != kylberakning_indata.Forangare_3
                    || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.batterikod != kylberakning_indata.Forangare
                    || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_1.batterikod != kylberakning_indata.Kondensor_1
                    || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_2.batterikod != kylberakning_indata.Kondensor_2
                    || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_3.batterikod != kylberakning_indata.Kondensor_3
                    || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Samtliga_kretsar.batterikod != kylberakning_indata.Kondensor)
            {
                // Code 2 means one of the eight coil codes on the last pass differs, by !=, from
                // the matching code in the input. The eight are circuits 1 to 3 and the combined
                // set, for both the evaporator and the condenser.
                fel = 2;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Rotordata.Rotorresultat.error == -1 && kylberakning_indata.kondensorplacering == "ACR")
            {
                // Codes 3 and 4 apply only with ACR placement, when the rotor module reported
                // error -1 or 3. With any other placement those rotor errors are not turned into
                // codes here.
                fel = 3;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Rotordata.Rotorresultat.error == 3 && kylberakning_indata.kondensorplacering == "ACR")
            {
                fel = 4;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Franluftsdata.RH > 1)
            {
                // Codes 5 and 6 flag an extract-air relative humidity above 1 or below 0, so RH is
                // treated as a fraction here: 1.02 gives code 5.
                fel = 5;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Franluftsdata.RH < 0)
            {
                fel = 6;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering 
                    > kylberakning_indata.T_kondensering_max - 
                    Max_kondensering_dimensioneringsmarginal || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Totalt.T_kondensering 
                    > kylberakning_indata.T_kondensering_max - Max_kondensering_dimensioneringsmarginal)
            {
                // Code 101 compares circuit 1 and the total condensing temperature against the
                // maximum less 0.5. Circuits 2 and 3 are not checked here.
                fel = 101;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_erhallen.T > kylberakning_indata.T_tilluft + 0.2)
            {
                // Code 102 means the supply air ended more than 0.2 above the restored target:
                // 16.25 against 16.0 fails, while 16.15 passes. It is reached only if every
                // earlier check passed.
                fel = 102;
            }

            //MasterSelection

            if (kylberakning_indata.MasterSelection == true)
            {
                acms.SetKeepDataOpen(false);
            }
            // Zero means the chosen run passed every check in the chain.
            return fel;
        }

        /// <summary>
        /// The psychrometric helper and the modules below are created once per instance and used on
        /// every pass of every run.
        /// </summary>
        private AirData airData = new AirData();

        private Batterimodul batterimodul = new Batterimodul();
        /// <summary>
        /// These hold the most recent evaporator and condenser coil results. Each is replaced on a
        /// pass before it is read, and the pass copies it into its own Batterisammanstallning
        /// field.
        /// </summary>
        Batteriberakningssammanstallning forangarresultat = new Batteriberakningssammanstallning();
        Batteriberakningssammanstallning kondensorresultat = new Batteriberakningssammanstallning();
        private Kompressormodul kompressormodul = new Kompressormodul();
        private Hetgasmodul hetgasmodul = new Hetgasmodul();
        private Rotormodul rotormodul = new Rotormodul();
        private Lyftkylningsmodul luftkylningsmodul = new Lyftkylningsmodul();
        private Rotorberakning Rotorberakning_resultat;
        /// <summary>
        /// Hetgasdata is filled field by field on each pass and handed to the hot-gas module.
        /// Hetgasberakningsresultat holds that module's latest output until the next pass replaces
        /// it.
        /// </summary>
        private Hetgasberakningsindata Hetgasdata;
        private Hetgasberakning_resultat Hetgasberakningsresultat;
        private Indata Data;
        /// <summary>
        /// Used once per global call to assemble the input before any sizing run.
        /// </summary>
        private Hamta_data Hamta_indata = new Hamta_data();

        /// <summary>
        /// Runs one sizing calculation for a fixed circuit count n_kretsar. It appends one element
        /// per pass and stops on convergence or after n_antal_iterationer_max passes. Element 0
        /// must exist on entry, since it is written before the array is grown. Each pass reads the
        /// previous element for temperatures, powers, circuit counts and the rotor's supply state,
        /// so pass 0 uses start values from the input instead.
        /// </summary>
        public void Kylmaskinsdimensionering(ref Enskild_iteration[] kylberakning_resultat, Indata kylberakning_indata, ref Kompressorberakning_indata Kompressorberakningsindata, int n_kretsar)
        {
            // x_ute is computed from RH_ute exactly as given, while the outdoor state on each pass
            // uses a clamped RH, so the two can differ when RH_ute lies outside 0 to 1.
            kylberakning_indata.x_ute = airData.calcRhAndTempToAbsHumidity(kylberakning_indata.T_ute, kylberakning_indata.RH_ute);

            // i is the current pass index, and starting at -1 makes the first pass 0.
            int i = -1;
            // This seeds element 0 before the loop. Every pass overwrites n_avbrott in the
            // convergence tests.
            kylberakning_resultat[0].n_avbrott = 0.1;
            // konvergens_uppnadd is set only by the nested criteria at the end of a pass. The
            // iteration cap leaves the loop with break instead.
            bool konvergens_uppnadd = false;
            bool energiforlust_test = false;

            // Half of T_fel_tillatet, 0.1, is the deadband used when the evaporator demand is
            // corrected from the previous pass's supply temperature.
            double T_fel_tillatet = 0.2;
            double n_kompressoravbrott_tillatet = 0.1;

            while (!konvergens_uppnadd)
            {
                i += 1;

                if (i > 0)
                {
                    // Growing by one element per pass keeps every earlier pass, which later passes
                    // read at i-1, i-2 and i-3. Array.Resize copies the elements into a new array,
                    // and the ref parameter lets the caller see that array.
                    Array.Resize(ref kylberakning_resultat, kylberakning_resultat.GetLength(0) + 1);
                }
                // vaxel is reset every pass. It becomes true again only through the evaporator
                // branch that reads the previous pass.
                kylberakning_resultat[i].Forangardata.vaxel = false;

                //Tilluftsdata_onskad
                kylberakning_resultat[i].Tilluftsdata_onskad.T = kylberakning_indata.T_tilluft;
                // Saturated humidity at the target temperature, with RH 1, caps the desired supply
                // humidity just below.
                kylberakning_resultat[i].Tilluftsdata_onskad.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(kylberakning_indata.T_tilluft, 1);
                kylberakning_resultat[i].Tilluftsdata_onskad.x = kylberakning_indata.x_ute;
                // The desired supply keeps the outdoor humidity unless it exceeds n_forangning
                // times saturation. For example, with saturation 0.011 and n_forangning 0.95, an
                // outdoor 0.012 is cut to 0.01045.
                if (kylberakning_resultat[i].Tilluftsdata_onskad.x > kylberakning_resultat[i].Tilluftsdata_onskad.x_mattad_luft * kylberakning_indata.n_forangning)
                {
                    kylberakning_resultat[i].Tilluftsdata_onskad.x = kylberakning_resultat[i].Tilluftsdata_onskad.x_mattad_luft * kylberakning_indata.n_forangning;
                }
                kylberakning_resultat[i].Tilluftsdata_onskad.RH = airData.calcRelHumidity(kylberakning_resultat[i].Tilluftsdata_onskad.T, kylberakning_resultat[i].Tilluftsdata_onskad.x);
                // Enthalpy uses the desired humidity on pass 0 and in most setups. With an HY or
                // HP rotor and ACR placement, later passes instead use the humidity the previous
                // pass actually obtained.
                if (i == 0)
                {
                    kylberakning_resultat[i].Tilluftsdata_onskad.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Tilluftsdata_onskad.T, kylberakning_resultat[i].Tilluftsdata_onskad.x);
                }
                else if ((kylberakning_indata.Rotor.typ == "HY" || kylberakning_indata.Rotor.typ == "HP") && kylberakning_indata.kondensorplacering == "ACR")
                {
                    kylberakning_resultat[i].Tilluftsdata_onskad.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Tilluftsdata_onskad.T, kylberakning_resultat[i - 1].Tilluftsdata_erhallen.x);
                }
                else
                {
                    kylberakning_resultat[i].Tilluftsdata_onskad.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Tilluftsdata_onskad.T, kylberakning_resultat[i].Tilluftsdata_onskad.x);
                }

                kylberakning_resultat[i].Tilluftsdata_onskad.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Tilluftsdata_onskad.T, kylberakning_resultat[i].Tilluftsdata_onskad.x);

                kylberakning_resultat[i].Tilluftsdata_onskad.V_rho_12 = kylberakning_indata.V_tilluft_rho_12;
                // Mass flow is the V_rho_12 volume flow times 1.2, and the dry-air flow divides
                // out the moisture. V_rho_12 of 2.0 gives m 2.4, and with x 0.01, m_torr is 2.4 /
                // 1.01, about 2.376.
                kylberakning_resultat[i].Tilluftsdata_onskad.m = 1.2 * kylberakning_resultat[i].Tilluftsdata_onskad.V_rho_12;
                kylberakning_resultat[i].Tilluftsdata_onskad.m_torr = kylberakning_resultat[i].Tilluftsdata_onskad.m / (1 + kylberakning_resultat[i].Tilluftsdata_onskad.x);
                // Actual volume flow uses the density at the desired state, so it differs from
                // V_rho_12 whenever rho is not 1.2.
                kylberakning_resultat[i].Tilluftsdata_onskad.V = kylberakning_resultat[i].Tilluftsdata_onskad.m / kylberakning_resultat[i].Tilluftsdata_onskad.rho;

                //Franluftsdata
                kylberakning_resultat[i].Franluftsdata.T = kylberakning_indata.T_franluft;
                kylberakning_resultat[i].Franluftsdata.Delta_x = kylberakning_indata.Delta_x_franluft;
                // Extract humidity is a supply humidity plus Delta_x_franluft: the desired one on
                // pass 0, and the previous pass's obtained one later. For example, 0.008 plus
                // 0.001 gives 0.009.
                if (i == 0)
                {
                    kylberakning_resultat[i].Franluftsdata.x = kylberakning_resultat[i].Tilluftsdata_onskad.x + kylberakning_indata.Delta_x_franluft;
                }
                else
                {
                    kylberakning_resultat[i].Franluftsdata.x = kylberakning_resultat[i - 1].Tilluftsdata_erhallen.x + kylberakning_indata.Delta_x_franluft;
                }

                kylberakning_resultat[i].Franluftsdata.RH = airData.calcRelHumidity(kylberakning_resultat[i].Franluftsdata.T, kylberakning_resultat[i].Franluftsdata.x);
                kylberakning_resultat[i].Franluftsdata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Franluftsdata.T, kylberakning_resultat[i].Franluftsdata.x);
                kylberakning_resultat[i].Franluftsdata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Franluftsdata.T, kylberakning_resultat[i].Franluftsdata.x);

                kylberakning_resultat[i].Franluftsdata.V_rho_12 = kylberakning_indata.V_franluft_rho_12;
                kylberakning_resultat[i].Franluftsdata.m = 1.2 * kylberakning_resultat[i].Franluftsdata.V_rho_12;
                kylberakning_resultat[i].Franluftsdata.m_torr = kylberakning_resultat[i].Franluftsdata.m / (1 + kylberakning_resultat[i].Franluftsdata.x);
                kylberakning_resultat[i].Franluftsdata.V = kylberakning_resultat[i].Franluftsdata.m / kylberakning_resultat[i].Franluftsdata.rho;

                //Uteluftsdata
                kylberakning_resultat[i].Uteluftsdata.T = kylberakning_indata.T_ute;
                // Outdoor RH is clamped: 1 or more becomes 0.998 and anything below 0 becomes 0,
                // so a saturated input of 1.0 is calculated at 0.998.
                if (kylberakning_indata.RH_ute >= 1)
                {
                    kylberakning_resultat[i].Uteluftsdata.RH = 0.998;
                }
                else if (kylberakning_indata.RH_ute < 0)
                {
                    kylberakning_resultat[i].Uteluftsdata.RH = 0;
                }
                else
                {
                    kylberakning_resultat[i].Uteluftsdata.RH = kylberakning_indata.RH_ute;
                }

                kylberakning_resultat[i].Uteluftsdata.x = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i].Uteluftsdata.T, kylberakning_resultat[i].Uteluftsdata.RH);
                kylberakning_resultat[i].Uteluftsdata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Uteluftsdata.T, kylberakning_resultat[i].Uteluftsdata.x);
                kylberakning_resultat[i].Uteluftsdata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Uteluftsdata.T, kylberakning_resultat[i].Uteluftsdata.x);

                //DATA TILL KONDENSORBERÄKNING********************************************************

                //kondensordata
                kylberakning_resultat[i].Kondensordata.kondensorberakning = true;
                // The condenser is given the combined Kondensor code from the input on every pass.
                kylberakning_resultat[i].Kondensordata.batterikod = kylberakning_indata.Kondensor;

                kylberakning_resultat[i].Kondensordata.T_forangning = 1000;
                kylberakning_resultat[i].Kondensordata.Delta_T_overhettning = kylberakning_indata.Delta_T_overhettning;
                kylberakning_resultat[i].Kondensordata.Delta_T_underkylning = kylberakning_indata.Delta_T_underkylning;
                // For "ACU", the condenser sits in the extract air upstream of the rotor, so its
                // air inlet is the extract-air state. Every other value of kondensorplacering
                // takes the ACR branch below.
                if (kylberakning_indata.kondensorplacering == "ACU") //ACU berakning
                {
                    // The condenser inlet is the extract-air state. Its dry mass flow is carried
                    // over and the total mass is rebuilt from it, so m_torr 2.0 and x 0.009 give m
                    // 2.018.
                    kylberakning_resultat[i].Kondensordata.T = kylberakning_resultat[i].Franluftsdata.T;
                    kylberakning_resultat[i].Kondensordata.x = kylberakning_resultat[i].Franluftsdata.x;
                    kylberakning_resultat[i].Kondensordata.RH = airData.calcRelHumidity(kylberakning_resultat[i].Kondensordata.T, kylberakning_resultat[i].Kondensordata.x);
                    kylberakning_resultat[i].Kondensordata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Kondensordata.T, kylberakning_resultat[i].Kondensordata.x);
                    kylberakning_resultat[i].Kondensordata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Kondensordata.T, kylberakning_resultat[i].Kondensordata.x);
                    kylberakning_resultat[i].Kondensordata.m_torr = kylberakning_resultat[i].Franluftsdata.m_torr;
                    kylberakning_resultat[i].Kondensordata.m = kylberakning_resultat[i].Kondensordata.m_torr * (1 + kylberakning_resultat[i].Kondensordata.x);
                    kylberakning_resultat[i].Kondensordata.V = kylberakning_resultat[i].Kondensordata.m / kylberakning_resultat[i].Kondensordata.rho;


                    if (i == 0)
                    {
                        //Förångaringångsdata
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_1 = kylberakning_indata.T_forangning_start;
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_2 = kylberakning_indata.T_forangning_start;
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_3 = kylberakning_indata.T_forangning_start;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = kylberakning_indata.T_kondensering_start;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = kylberakning_indata.T_kondensering_start;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = kylberakning_indata.T_kondensering_start;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_1 = kylberakning_indata.Delta_T_hetgasoverhettning_start;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_2 = kylberakning_indata.Delta_T_hetgasoverhettning_start;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_3 = kylberakning_indata.Delta_T_hetgasoverhettning_start;

                        //Kondensorns effektbehov
                        kylberakning_resultat[i].Franluft_uppstroms_rotor_data.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_indata.T_nedstroms_kondensor_start_ACU, kylberakning_resultat[i].Franluftsdata.x);
                        kylberakning_resultat[i].Kondensordata.P_onskad = kylberakning_resultat[i].Franluftsdata.m_torr * (kylberakning_resultat[i].Franluft_uppstroms_rotor_data.h - kylberakning_resultat[i].Franluftsdata.h);
                    }
                    else //Kondensorn är inte första aggregatet i skalet
                    {
                        // Later passes take the evaporating temperatures from the previous
                        // evaporator result and the condensing temperatures from the previous
                        // condenser result.
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_1 = kylberakning_resultat[i - 1].Forangardata.T_forangning_Krets_1;
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_2 = kylberakning_resultat[i - 1].Forangardata.T_forangning_Krets_2;
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_3 = kylberakning_resultat[i - 1].Forangardata.T_forangning_Krets_3;

                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_1;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_2;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_3;
                        // On the third pass, the condensing temperature is the mean of the
                        // last two passes, which damps oscillation. For example, 50 °C and 54 °C
                        // give 52 °C. From the fourth pass on, the last three passes are averaged.
                        if(i == 2)
                        {
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = (kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_1 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_1) / 2;
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = (kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_2 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_2) / 2;
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = (kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_3 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_3) / 2;
                        }
                        else if(i > 2)
                        {
                            // For example 50, 54 and 52 give 52. Each circuit is averaged on its
                            // own.
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = (kylberakning_resultat[i - 3].Kondensordata.T_kondensering_Krets_1 + kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_1 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_1) / 3;
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = (kylberakning_resultat[i - 3].Kondensordata.T_kondensering_Krets_2 + kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_2 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_2) / 3;
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = (kylberakning_resultat[i - 3].Kondensordata.T_kondensering_Krets_3 + kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_3 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_3) / 3;
                        }

                        // Hot-gas superheat comes from the previous pass's hot-gas results, which
                        // closes the loop from that module back into the condenser.
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_1 = kylberakning_resultat[i - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_1;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_2 = kylberakning_resultat[i - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_2;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_3 = kylberakning_resultat[i - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_3;

                        //Kondensorns effektbehov
                        kylberakning_resultat[i].Kondensordata.P_onskad = kylberakning_resultat[i - 1].Kompressordata.P_varme;
                        // Circuit limits are cooling capacity plus compressor work, P_kyla times
                        // (1 + 1/COP), so 10 at COP 4 gives 12.5. Only circuit 1 gets a minimum;
                        // circuits 2 and 3 get only maxima.
                        kylberakning_resultat[i].Kondensordata.P_min_Krets_1 = kylberakning_resultat[i - 1].Kompressordata.Krets_1.P_kyla_min * (1 + 1 / kylberakning_resultat[i - 1].Kompressordata.Krets_1.COP_kyla_min);
                        kylberakning_resultat[i].Kondensordata.P_max_Krets_1 = kylberakning_resultat[i - 1].Kompressordata.Krets_1.P_kyla_max * (1 + 1 / kylberakning_resultat[i - 1].Kompressordata.Krets_1.COP_kyla_max);
                        kylberakning_resultat[i].Kondensordata.P_max_Krets_2 = kylberakning_resultat[i - 1].Kompressordata.Krets_2.P_kyla_max * (1 + 1 / kylberakning_resultat[i - 1].Kompressordata.Krets_2.COP_kyla_max);
                        kylberakning_resultat[i].Kondensordata.P_max_Krets_3 = kylberakning_resultat[i - 1].Kompressordata.Krets_3.P_kyla_max * (1 + 1 / kylberakning_resultat[i - 1].Kompressordata.Krets_3.COP_kyla_max);
                    }
                    // A failed call stops the calculation, so kondensorresultat, a field, never
                    // passes on a result from an earlier pass or an earlier circuit run.
                    try
                    {
                        // Pass 0 calls the coil with one circuit. Later passes use the previous
                        // pass's wanted circuit count, which is reset to n_kretsar at the end of
                        // every pass.
                        if (i == 0)
                        {
                            // An aggregat name starting with "EcoCooler" uses the dedicated
                            // condenser routine. Other names run the evaporator routine in
                            // condenser mode, with false as the last argument.
                            if (kylberakning_indata.aggregat.StartsWith("EcoCooler"))
                            {
                                kondensorresultat = batterimodul.batteriiteration_kondensor(kylberakning_resultat[i].Kondensordata, kylberakning_indata, 1);
                            }
                            else
                            {
                                kondensorresultat = batterimodul.batteriiteration_forangare(kylberakning_resultat[i].Kondensordata, kylberakning_indata, 1, false);
                            }
                        }
                        else
                        {
                            if (kylberakning_indata.aggregat.StartsWith("EcoCooler"))
                            {
                                kondensorresultat = batterimodul.batteriiteration_kondensor(kylberakning_resultat[i].Kondensordata, kylberakning_indata, kylberakning_resultat[i - 1].Kompressordata.n_onskat_antal_kretsar);
                            }
                            else
                            {
                                kondensorresultat = batterimodul.batteriiteration_forangare(kylberakning_resultat[i].Kondensordata, kylberakning_indata, kylberakning_resultat[i - 1].Kompressordata.n_onskat_antal_kretsar, false);
                            }
                        }

                    }
                    catch (Exception) { throw; }

                    // The coil's T_forangning_kondensering replaces the averaged guess as the
                    // condensing temperature, and the averaging on the next pass works on these
                    // results.
                    kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = kondensorresultat.Krets_1.T_forangning_kondensering;
                    kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = kondensorresultat.Krets_2.T_forangning_kondensering;
                    kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = kondensorresultat.Krets_3.T_forangning_kondensering;
                    kylberakning_resultat[i].Kondensordata.P_erhallen = kondensorresultat.Totalt.P_batteri;
                    // The whole coil summary is kept, so later steps and the final checks can read
                    // per-circuit temperatures, P_batteri values and codes from it.
                    kylberakning_resultat[i].Kondensordata.Batterisammanstallning = kondensorresultat;
                    if (i == 0)
                    {
                        // On pass 0 there is no compressor heat yet, so the air leaving the
                        // condenser keeps its inlet enthalpy. Later passes add the previous
                        // compressor heat per unit of dry air: h 40, P_varme 12 and m_torr 2 give
                        // 46.
                        kylberakning_resultat[i].Franluft_uppstroms_rotor_data.h = kylberakning_resultat[i].Kondensordata.h;
                    }
                    else
                    {
                        kylberakning_resultat[i].Franluft_uppstroms_rotor_data.h = kylberakning_resultat[i].Kondensordata.h + kylberakning_resultat[i - 1].Kompressordata.P_varme / kylberakning_resultat[i].Kondensordata.m_torr;
                    }
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data.x = kylberakning_resultat[i].Kondensordata.x;
                    // Humidity does not change through the condenser, so only the temperature
                    // follows from the raised enthalpy.
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data.T = airData.calcEnthalpyAndHumidityToTemp(kylberakning_resultat[i].Franluft_uppstroms_rotor_data.h, kylberakning_resultat[i].Franluft_uppstroms_rotor_data.x);
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data.RH = airData.calcRelHumidity(kylberakning_resultat[i].Franluft_uppstroms_rotor_data.T, kylberakning_resultat[i].Franluft_uppstroms_rotor_data.x);
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Franluft_uppstroms_rotor_data.T, kylberakning_resultat[i].Franluft_uppstroms_rotor_data.x);
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data.m_torr = kylberakning_resultat[i].Franluftsdata.m_torr;
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data.m = kylberakning_resultat[i].Franluft_uppstroms_rotor_data.m_torr * (1 + kylberakning_resultat[i].Franluft_uppstroms_rotor_data.x);
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data.V = kylberakning_resultat[i].Franluft_uppstroms_rotor_data.m / kylberakning_resultat[i].Franluft_uppstroms_rotor_data.rho;
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data.V_rho_12 = kylberakning_resultat[i].Franluftsdata.V_rho_12;

                    // The rotor's supply side is first seeded with the desired supply state. After
                    // that it uses Forangardata_rotor from the previous pass, of which only
                    // V_rho_12 is set in this method.
                    if (i == 0)
                    {
                        // With this placement the rotor gets false as its last argument, while the
                        // ACR branch passes the input's rotordrift.
                        kylberakning_resultat[i].Rotordata = rotormodul.berakna_rotor(kylberakning_indata.Rotor, kylberakning_resultat[i].Uteluftsdata, kylberakning_resultat[i].Tilluftsdata_onskad, kylberakning_resultat[i].Franluft_uppstroms_rotor_data, false);
                    }
                    else
                    {
                        kylberakning_resultat[i].Rotordata = rotormodul.berakna_rotor(kylberakning_indata.Rotor, kylberakning_resultat[i].Uteluftsdata, kylberakning_resultat[i - 1].Forangardata_rotor, kylberakning_resultat[i].Franluft_uppstroms_rotor_data, false);
                    }

                    //Avluftsdata
                    kylberakning_resultat[i].Avluftsdata.T = kylberakning_resultat[i].Rotordata.Rotorresultat.T_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Avluftsdata.x = kylberakning_resultat[i].Rotordata.Rotorresultat.x_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Avluftsdata.RH = airData.calcRelHumidity(kylberakning_resultat[i].Avluftsdata.T, kylberakning_resultat[i].Avluftsdata.x);
                    kylberakning_resultat[i].Avluftsdata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Avluftsdata.T, kylberakning_resultat[i].Avluftsdata.x);
                    kylberakning_resultat[i].Avluftsdata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Avluftsdata.T, kylberakning_resultat[i].Avluftsdata.x);
                    kylberakning_resultat[i].Avluftsdata.m = kylberakning_resultat[i].Rotordata.Rotorresultat.m_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Avluftsdata.m_torr = kylberakning_resultat[i].Rotordata.Rotorresultat.m_franluft_nedstroms_rotor_torr;
                    kylberakning_resultat[i].Avluftsdata.V = kylberakning_resultat[i].Avluftsdata.m / kylberakning_resultat[i].Avluftsdata.rho;
                    // V_rho_12 is the mass flow expressed as a volume at density 1.2, the inverse
                    // of m = 1.2 times V_rho_12 used above.
                    kylberakning_resultat[i].Avluftsdata.V_rho_12 = kylberakning_resultat[i].Avluftsdata.m / 1.2;
                }
                else //ACR berakning
                {
                    // In ACR placement the extract air reaches the rotor without passing the
                    // condenser, so the rotor's extract inlet is the extract state itself.
                    kylberakning_resultat[i].Franluft_uppstroms_rotor_data = kylberakning_resultat[i].Franluftsdata;
                    if (i == 0)
                    {
                        kylberakning_resultat[i].Rotordata = rotormodul.berakna_rotor(kylberakning_indata.Rotor, kylberakning_resultat[i].Uteluftsdata, kylberakning_resultat[i].Tilluftsdata_onskad, kylberakning_resultat[i].Franluft_uppstroms_rotor_data, kylberakning_indata.rotordrift);
                    }
                    else
                    {
                        kylberakning_resultat[i].Rotordata = rotormodul.berakna_rotor(kylberakning_indata.Rotor, kylberakning_resultat[i].Uteluftsdata, kylberakning_resultat[i - 1].Forangardata_rotor, kylberakning_resultat[i].Franluft_uppstroms_rotor_data, kylberakning_indata.rotordrift);
                    }

                    //Franluft_nedstroms_rotor_data
                    kylberakning_resultat[i].Franluft_nedstroms_rotor_data.T = kylberakning_resultat[i].Rotordata.Rotorresultat.T_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Franluft_nedstroms_rotor_data.x = kylberakning_resultat[i].Rotordata.Rotorresultat.x_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Franluft_nedstroms_rotor_data.RH = airData.calcRelHumidity(kylberakning_resultat[i].Franluft_nedstroms_rotor_data.T, kylberakning_resultat[i].Franluft_nedstroms_rotor_data.x);
                    kylberakning_resultat[i].Franluft_nedstroms_rotor_data.h = kylberakning_resultat[i].Rotordata.Rotorresultat.h_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Franluft_nedstroms_rotor_data.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Franluft_nedstroms_rotor_data.T, kylberakning_resultat[i].Franluft_nedstroms_rotor_data.x);
                    kylberakning_resultat[i].Franluft_nedstroms_rotor_data.m = kylberakning_resultat[i].Rotordata.Rotorresultat.m_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Franluft_nedstroms_rotor_data.m_torr = kylberakning_resultat[i].Rotordata.Rotorresultat.m_franluft_nedstroms_rotor_torr;
                    kylberakning_resultat[i].Franluft_nedstroms_rotor_data.V = kylberakning_resultat[i].Franluft_nedstroms_rotor_data.m / kylberakning_resultat[i].Franluft_nedstroms_rotor_data.rho;
                    //Kondensordata
                    kylberakning_resultat[i].Kondensordata.T = kylberakning_resultat[i].Rotordata.Rotorresultat.T_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Kondensordata.x = kylberakning_resultat[i].Rotordata.Rotorresultat.x_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Kondensordata.RH = airData.calcRelHumidity(kylberakning_resultat[i].Kondensordata.T, kylberakning_resultat[i].Kondensordata.x);
                    kylberakning_resultat[i].Kondensordata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Kondensordata.T, kylberakning_resultat[i].Kondensordata.x);
                    kylberakning_resultat[i].Kondensordata.h = kylberakning_resultat[i].Rotordata.Rotorresultat.h_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Kondensordata.m_torr = kylberakning_resultat[i].Rotordata.Rotorresultat.m_franluft_nedstroms_rotor_torr;
                    kylberakning_resultat[i].Kondensordata.m = kylberakning_resultat[i].Rotordata.Rotorresultat.m_franluft_nedstroms_rotor;
                    kylberakning_resultat[i].Kondensordata.V = kylberakning_resultat[i].Kondensordata.m / kylberakning_resultat[i].Kondensordata.rho;

                    if (i == 0)
                    {
                        //Förångaringångsdata
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_1 = kylberakning_indata.T_forangning_start;
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_2 = kylberakning_indata.T_forangning_start;
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_3 = kylberakning_indata.T_forangning_start;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = kylberakning_indata.T_kondensering_start;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = kylberakning_indata.T_kondensering_start;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = kylberakning_indata.T_kondensering_start;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_1 = kylberakning_indata.Delta_T_hetgasoverhettning_start;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_2 = kylberakning_indata.Delta_T_hetgasoverhettning_start;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_3 = kylberakning_indata.Delta_T_hetgasoverhettning_start;

                        //Kondensorns effektbehov
                        kylberakning_resultat[i].Avluftsdata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_indata.T_nedstroms_kondensor_start_ACR, kylberakning_resultat[i].Kondensordata.x);
                        kylberakning_resultat[i].Kondensordata.P_onskad = kylberakning_resultat[i].Kondensordata.m_torr * (kylberakning_resultat[i].Avluftsdata.h - kylberakning_resultat[i].Kondensordata.h);
                    }
                    else //Kondensorn är inte första aggregatet i skalet
                    {
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_1 = kylberakning_resultat[i - 1].Forangardata.T_forangning_Krets_1;
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_2 = kylberakning_resultat[i - 1].Forangardata.T_forangning_Krets_2;
                        kylberakning_resultat[i].Kondensordata.T_forangning_Krets_3 = kylberakning_resultat[i - 1].Forangardata.T_forangning_Krets_3;

                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_1;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_2;
                        kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_3;
                        if (i == 2)
                        {
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = (kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_1 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_1) / 2;
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = (kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_2 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_2) / 2;
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = (kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_3 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_3) / 2;
                        }
                        else if (i > 2)
                        {
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = (kylberakning_resultat[i - 3].Kondensordata.T_kondensering_Krets_1 + kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_1 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_1) / 3;
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = (kylberakning_resultat[i - 3].Kondensordata.T_kondensering_Krets_2 + kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_2 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_2) / 3;
                            kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = (kylberakning_resultat[i - 3].Kondensordata.T_kondensering_Krets_3 + kylberakning_resultat[i - 2].Kondensordata.T_kondensering_Krets_3 + kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_3) / 3;
                        }

                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_1 = kylberakning_resultat[i - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_1;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_2 = kylberakning_resultat[i - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_2;
                        kylberakning_resultat[i].Kondensordata.Delta_T_hetgasoverhettning_Krets_3 = kylberakning_resultat[i - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_3;

                        //Kondensorns effektbehov
                        kylberakning_resultat[i].Kondensordata.P_onskad = kylberakning_resultat[i - 1].Kompressordata.P_varme;
                        // From pass 2 on, if the previous circuit 1 condensing temperature came
                        // within Delta_T_kondensering_max of T_kondensering_max, the new demand is
                        // averaged with the previous one: 20 and 24 give 22. The ACU branch has no
                        // such step.
                        if (i > 1 && kylberakning_resultat[i - 1].Kondensordata.T_kondensering_Krets_1 > kylberakning_indata.T_kondensering_max - kylberakning_indata.Delta_T_kondensering_max)
                        {
                            kylberakning_resultat[i].Kondensordata.P_onskad = (kylberakning_resultat[i - 1].Kondensordata.P_onskad + kylberakning_resultat[i].Kondensordata.P_onskad) / 2;
                        }
                        kylberakning_resultat[i].Kondensordata.P_min_Krets_1 = kylberakning_resultat[i - 1].Kompressordata.Krets_1.P_kyla_min * (1 + 1 / kylberakning_resultat[i - 1].Kompressordata.Krets_1.COP_kyla_min);
                        kylberakning_resultat[i].Kondensordata.P_max_Krets_1 = kylberakning_resultat[i - 1].Kompressordata.Krets_1.P_kyla_max * (1 + 1 / kylberakning_resultat[i - 1].Kompressordata.Krets_1.COP_kyla_max);
                        kylberakning_resultat[i].Kondensordata.P_max_Krets_2 = kylberakning_resultat[i - 1].Kompressordata.Krets_2.P_kyla_max * (1 + 1 / kylberakning_resultat[i - 1].Kompressordata.Krets_2.COP_kyla_max);
                        kylberakning_resultat[i].Kondensordata.P_max_Krets_3 = kylberakning_resultat[i - 1].Kompressordata.Krets_3.P_kyla_max * (1 + 1 / kylberakning_resultat[i - 1].Kompressordata.Krets_3.COP_kyla_max);
                    }


                    try
                    {
                        if (i == 0)
                        {
                            if (kylberakning_indata.aggregat.StartsWith("EcoCooler"))
                            {
                                kondensorresultat = batterimodul.batteriiteration_kondensor(kylberakning_resultat[i].Kondensordata, kylberakning_indata, 1);
                            }
                            else
                            {
                                kondensorresultat = batterimodul.batteriiteration_forangare(kylberakning_resultat[i].Kondensordata, kylberakning_indata, 1, false);
                            }
                        }
                        else
                        {
                            if (kylberakning_indata.aggregat.StartsWith("EcoCooler"))
                            {
                                kondensorresultat = batterimodul.batteriiteration_kondensor(kylberakning_resultat[i].Kondensordata, kylberakning_indata, kylberakning_resultat[i - 1].Kompressordata.n_onskat_antal_kretsar);
                            }
                            else
                            {
                                kondensorresultat = batterimodul.batteriiteration_forangare(kylberakning_resultat[i].Kondensordata, kylberakning_indata, kylberakning_resultat[i - 1].Kompressordata.n_onskat_antal_kretsar, false);
                            }
                        }
                    }
                    catch (Exception) { throw; }

                    kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 = kondensorresultat.Krets_1.T_forangning_kondensering;
                    kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_2 = kondensorresultat.Krets_2.T_forangning_kondensering;
                    kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_3 = kondensorresultat.Krets_3.T_forangning_kondensering;
                    kylberakning_resultat[i].Kondensordata.P_erhallen = kondensorresultat.Totalt.P_batteri;
                    kylberakning_resultat[i].Kondensordata.Batterisammanstallning = kondensorresultat;

                    //Avluftsdata i ACR_berakning
                    kylberakning_resultat[i].Avluftsdata.T = kondensorresultat.Totalt.T;
                    kylberakning_resultat[i].Avluftsdata.RH = kondensorresultat.Totalt.RH;
                    kylberakning_resultat[i].Avluftsdata.x = kylberakning_resultat[i].Kondensordata.x;
                    kylberakning_resultat[i].Avluftsdata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Avluftsdata.T, kylberakning_resultat[i].Avluftsdata.x);
                    kylberakning_resultat[i].Avluftsdata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Avluftsdata.T, kylberakning_resultat[i].Avluftsdata.x);
                    kylberakning_resultat[i].Avluftsdata.m_torr = kylberakning_resultat[i].Franluft_nedstroms_rotor_data.m_torr;
                    kylberakning_resultat[i].Avluftsdata.m = kylberakning_resultat[i].Franluft_nedstroms_rotor_data.m;
                    kylberakning_resultat[i].Avluftsdata.V = kylberakning_resultat[i].Avluftsdata.m / kylberakning_resultat[i].Avluftsdata.rho;
                    kylberakning_resultat[i].Avluftsdata.V_rho_12 = kylberakning_resultat[i].Avluftsdata.m / 1.2;
                }

                //DATA TILL FÖRÅNGARBERÄKNING********************************************************
                //Förångardata
                kylberakning_resultat[i].Forangardata.kondensorberakning = false;
                // The evaporator is given the combined Forangare code, and its inlet is the
                // rotor's supply-side outlet.
                kylberakning_resultat[i].Forangardata.batterikod = kylberakning_indata.Forangare;
                kylberakning_resultat[i].Forangardata.T = kylberakning_resultat[i].Rotordata.Rotorresultat.T_tilluft_nedstroms_rotor;
                kylberakning_resultat[i].Forangardata.x_mattad = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i].Forangardata.T, 1);
                kylberakning_resultat[i].Forangardata.x = kylberakning_resultat[i].Rotordata.Rotorresultat.x_tilluft_nedstroms_rotor;
                // If the air leaving the rotor is at or beyond saturation, its humidity is set to
                // n_forangning times saturation. For example, 0.012 against saturation 0.011 with
                // n_forangning 0.95 becomes 0.01045.
                if (kylberakning_resultat[i].Forangardata.x_mattad <= kylberakning_resultat[i].Forangardata.x)
                {
                    kylberakning_resultat[i].Forangardata.x = kylberakning_resultat[i].Forangardata.x_mattad * kylberakning_indata.n_forangning;
                }
                kylberakning_resultat[i].Forangardata.RH = airData.calcRelHumidity(kylberakning_resultat[i].Forangardata.T, kylberakning_resultat[i].Forangardata.x);
                kylberakning_resultat[i].Forangardata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i].Forangardata.T, kylberakning_resultat[i].Forangardata.x);
                kylberakning_resultat[i].Forangardata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Forangardata.T, kylberakning_resultat[i].Forangardata.x);
                kylberakning_resultat[i].Forangardata.m_torr = kylberakning_resultat[i].Rotordata.Rotorresultat.m_tilluft_nedstroms_rotor_torr;
                kylberakning_resultat[i].Forangardata.m = kylberakning_resultat[i].Rotordata.Rotorresultat.m_tilluft_nedstroms_rotor;
                kylberakning_resultat[i].Forangardata.V = kylberakning_resultat[i].Forangardata.m / kylberakning_resultat[i].Forangardata.rho;
                // V_rho_12 uses the desired supply's dry flow, not the rotor's, scaled to the
                // evaporator humidity. m_torr 2.376 with x 0.01 gives about 2.4 / 1.2 = 2.0.
                kylberakning_resultat[i].Forangardata.V_rho_12 = kylberakning_resultat[i].Tilluftsdata_onskad.m_torr * (1 + kylberakning_resultat[i].Forangardata.x) / 1.2;
                kylberakning_resultat[i].Forangardata.Delta_T_hetgasoverhettning = 1000;
                kylberakning_resultat[i].Forangardata.Delta_T_overhettning = kylberakning_indata.Delta_T_overhettning;
                kylberakning_resultat[i].Forangardata.Delta_T_underkylning = kylberakning_indata.Delta_T_underkylning;
                //Kondensorns kondenseringstemperaturer
                kylberakning_resultat[i].Forangardata.T_kondensering_Krets_1 = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering;
                kylberakning_resultat[i].Forangardata.T_kondensering_Krets_2 = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_2.T_kondensering;
                kylberakning_resultat[i].Forangardata.T_kondensering_Krets_3 = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_3.T_kondensering;
                kylberakning_resultat[i].Forangardata.Delta_T_hetgasoverhettning_Krets_1 = 1000;
                kylberakning_resultat[i].Forangardata.Delta_T_hetgasoverhettning_Krets_2 = 1000;
                kylberakning_resultat[i].Forangardata.Delta_T_hetgasoverhettning_Krets_3 = 1000;
                // Only V_rho_12 is set on Forangardata_rotor here. The next pass hands
                // Forangardata_rotor to the rotor as its supply-side state.
                kylberakning_resultat[i].Forangardata_rotor.V_rho_12 = kylberakning_resultat[i].Forangardata.V_rho_12;

                //Förångarens effektbehov
                if (i == 0)
                {
                    // Pass 0 demand is the dry supply flow times the enthalpy drop from the
                    // evaporator inlet to the desired supply: m_torr 2 and a drop of 8 give 16.
                    kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i].Tilluftsdata_onskad.m_torr * (kylberakning_resultat[i].Forangardata.h - kylberakning_resultat[i].Tilluftsdata_onskad.h);
                }
                else
                {
                    // Later passes correct the demand from the previous pass's supply temperature
                    // error, with a deadband of 0.1. The gains shrink with (i + 1) squared, so a
                    // step of 0.6 is 15% on pass 1 and under 4% on pass 3.
                    if (kylberakning_resultat[i - 1].Tilluftsdata_erhallen.T > kylberakning_resultat[i - 1].Tilluftsdata_onskad.T + T_fel_tillatet / 2) // Erhallen temperatur är väldigt hög jämfört med efterfrågad temperatur
                    {
                        //Ökar kylbehovet med felet
                        kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i].Tilluftsdata_onskad.m_torr * (kylberakning_resultat[i].Forangardata.h - kylberakning_resultat[i].Tilluftsdata_onskad.h);
                        // Once vaxel was on in the previous pass, or the compressor ran at
                        // f_max_aggregat, the demand is set halfway between what the compressor
                        // delivered and what was asked: delivered 18 and asked 22 give 20. vaxel
                        // stays on through later passes as long as the supply stays too warm.
                        if (kylberakning_resultat[i - 1].Forangardata.vaxel || kylberakning_resultat[i - 1].Kompressordata.f == kylberakning_indata.Krets_1.f_max_aggregat)
                        {
                            kylberakning_resultat[i].Forangardata.vaxel = true;
                            kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i - 1].Kompressordata.P_kyla + (kylberakning_resultat[i - 1].Forangardata.P_onskad - kylberakning_resultat[i - 1].Kompressordata.P_kyla) / 2;
                            // Below the maximum frequency the midpoint is raised by 2/(i+1)^2 when
                            // the supply is more than 0.2 too warm, and by 0.2/(i+1)^2 otherwise.
                            // On pass 2 that is a factor of about 1.222 or 1.022.
                            if (kylberakning_resultat[i - 1].Kompressordata.f < kylberakning_indata.Krets_1.f_max_aggregat)
                            {
                                if (kylberakning_resultat[i - 1].Tilluftsdata_erhallen.T > kylberakning_resultat[i - 1].Tilluftsdata_onskad.T + 0.2)
                                {
                                    kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i].Forangardata.P_onskad * (1 + 2 / Math.Pow((i + 1), 2));
                                }
                                else
                                {
                                    kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i].Forangardata.P_onskad * (1 + 0.2 / Math.Pow((i + 1), 2));
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the fresh demand is raised by 0.6/(i+1)^2, so on pass 2 a
                            // demand of 16 becomes about 17.07.
                            kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i].Forangardata.P_onskad * (1 + 0.6 / Math.Pow((i + 1), 2));
                        }

                    }
                    else
                    {
                        // When the supply is more than 0.1 too cold, the fresh demand is cut,
                        // unless the compressor already ran at f_min or below, in which case it
                        // stays unscaled. On pass 1 the cut is 15% when the error exceeds 0.2 and
                        // 5% otherwise.
                        if (kylberakning_resultat[i - 1].Tilluftsdata_erhallen.T < kylberakning_resultat[i - 1].Tilluftsdata_onskad.T - T_fel_tillatet / 2)
                        {
                            //Minskar kylbehovet med felet
                            kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i].Tilluftsdata_onskad.m_torr * (kylberakning_resultat[i].Forangardata.h - kylberakning_resultat[i].Tilluftsdata_onskad.h);
                            if (kylberakning_resultat[i - 1].Kompressordata.f > kylberakning_indata.Krets_1.f_min)
                            {
                                if (kylberakning_resultat[i - 1].Tilluftsdata_erhallen.T < kylberakning_resultat[i - 1].Tilluftsdata_onskad.T - 0.2)
                                {
                                    kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i].Forangardata.P_onskad * (1 - 0.6 / Math.Pow((i + 1), 2));
                                }
                                else
                                {
                                    kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i].Forangardata.P_onskad * (1 - 0.2 / Math.Pow((i + 1), 2));
                                }
                            }
                        }
                        else
                        {
                            // Within the deadband the demand is what the compressor delivered on
                            // the previous pass, which holds the operating point.
                            kylberakning_resultat[i].Forangardata.P_onskad = kylberakning_resultat[i - 1].Kompressordata.P_kyla;
                        }
                    }
                    // From pass 4 on, if this pass's circuit 1 condensing temperature is within
                    // Delta_T_kondensering_max of the maximum, the demand is averaged with the
                    // previous pass's demand.
                    if (i > 3)
                    {
                        if (kylberakning_resultat[i].Kondensordata.T_kondensering_Krets_1 > kylberakning_indata.T_kondensering_max - kylberakning_indata.Delta_T_kondensering_max)
                        {
                            kylberakning_resultat[i].Forangardata.P_onskad = (kylberakning_resultat[i - 1].Forangardata.P_onskad + kylberakning_resultat[i].Forangardata.P_onskad) / 2;
                        }
                    }
                }

                // Evaporating temperatures restart from T_forangning_start on every pass. The coil
                // result overwrites them.
                kylberakning_resultat[i].Forangardata.T_forangning_Krets_1 = kylberakning_indata.T_forangning_start;
                kylberakning_resultat[i].Forangardata.T_forangning_Krets_2 = kylberakning_indata.T_forangning_start;
                kylberakning_resultat[i].Forangardata.T_forangning_Krets_3 = kylberakning_indata.T_forangning_start;
                if (i > 0)
                {
                    // Evaporator circuit limits are the compressor's cooling capacities from the
                    // previous pass. On pass 0 these fields keep whatever the element already
                    // holds.
                    kylberakning_resultat[i].Forangardata.P_min_Krets_1 = kylberakning_resultat[i - 1].Kompressordata.Krets_1.P_kyla_min;
                    kylberakning_resultat[i].Forangardata.P_max_Krets_1 = kylberakning_resultat[i - 1].Kompressordata.Krets_1.P_kyla_max;
                    kylberakning_resultat[i].Forangardata.P_max_Krets_2 = kylberakning_resultat[i - 1].Kompressordata.Krets_2.P_kyla_max;
                    kylberakning_resultat[i].Forangardata.P_max_Krets_3 = kylberakning_resultat[i - 1].Kompressordata.Krets_3.P_kyla_max;
                }
                // A failed evaporator call stops the calculation, so the field forangarresultat
                // never passes on an earlier result.
                try
                {
                    if (i == 0)
                    {
                        // The circuit count follows the same rule as in the condenser call: one on
                        // pass 0 and the previous wanted count after that.
                        forangarresultat = batterimodul.batteriiteration_forangare(kylberakning_resultat[i].Forangardata, kylberakning_indata, 1, true);
                    }
                    else
                    {
                        forangarresultat = batterimodul.batteriiteration_forangare(kylberakning_resultat[i].Forangardata, kylberakning_indata, kylberakning_resultat[i - 1].Kompressordata.n_onskat_antal_kretsar, true);
                    }

                }
                catch (Exception) { throw; }

                //Kompressordata
                //Förångarens effektleverans
                kylberakning_resultat[i].Forangardata.T_forangning_Krets_1 = forangarresultat.Krets_1.T_forangning;
                kylberakning_resultat[i].Forangardata.T_forangning_Krets_2 = forangarresultat.Krets_2.T_forangning;
                kylberakning_resultat[i].Forangardata.T_forangning_Krets_3 = forangarresultat.Krets_3.T_forangning;
                kylberakning_resultat[i].Forangardata.P_erhallen = forangarresultat.Totalt.P_batteri;
                kylberakning_resultat[i].Forangardata.Batterisammanstallning = forangarresultat;

                // The compressor is asked for the demand P_onskad, not for the coil's P_erhallen.
                // The convergence test later compares P_erhallen with what the compressor
                // delivers.
                Kompressorberakningsindata.P_kyla_onskad = kylberakning_resultat[i].Forangardata.P_onskad;
                Kompressorberakningsindata.P_varme_erhallen_Krets_1 = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_1.P_batteri;
                if (i == 0)
                {
                    Kompressorberakningsindata.T_forangning_Krets_1 = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_1.T_forangning;
                    Kompressorberakningsindata.T_forangning_Krets_2 = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_2.T_forangning;
                    Kompressorberakningsindata.T_forangning_Krets_3 = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_3.T_forangning;
                }
                else
                {
                    // On later passes the evaporating temperatures passed to the compressor are
                    // lowered by Delta_T_forangning. For circuit 1 the drop scales with the
                    // previous frequency over f_max to the power 0.6, so a Delta of 2 at half
                    // speed gives 2 × 0.66 = 1.32. Circuits 2 and 3 take the full drop on those
                    // passes.
                    Kompressorberakningsindata.T_forangning_Krets_1 = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_1.T_forangning - (kylberakning_indata.Delta_T_forangning * Math.Pow((((double)(kylberakning_resultat[i - 1].Kompressordata.f)) / ((double)(Kompressorberakningsindata.Krets_1.f_max))), .6));
                    Kompressorberakningsindata.T_forangning_Krets_2 = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_2.T_forangning - kylberakning_indata.Delta_T_forangning;
                    Kompressorberakningsindata.T_forangning_Krets_3 = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_3.T_forangning - kylberakning_indata.Delta_T_forangning;
                }
                Kompressorberakningsindata.T_kondensering_Krets_1 = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering;
                Kompressorberakningsindata.T_kondensering_Krets_2 = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_2.T_kondensering;
                Kompressorberakningsindata.T_kondensering_Krets_3 = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_3.T_kondensering;

                if (i == 0)
                {
                    // Pass 0 runs one circuit, and later passes take the previous wanted count,
                    // which is n_kretsar.
                    Kompressorberakningsindata.n_aktiva_kretsar = 1;
                }
                else
                {
                    Kompressorberakningsindata.n_aktiva_kretsar = kylberakning_resultat[i - 1].Kompressordata.n_onskat_antal_kretsar;
                }

                // If the compressor calculation throws, the calculation stops with that exception.
                try
                {
                    // The compressor result replaces the whole Kompressordata of this pass, so
                    // every later read of its circuit values in this pass sees this call's output.
                    kylberakning_resultat[i].Kompressordata = kompressormodul.kompressorberakning(Kompressorberakningsindata, kylberakning_indata);
                }
                catch (Exception) { throw; }

                // If circuit 1 condensing on this pass or the previous one is within
                // Delta_T_kondensering_max of the maximum, and more than one circuit is active,
                // the heat output is capped at what the condenser rejected. COP_varme is then
                // lowered by Delta_COP times the relative excess. For example, P_varme 30,
                // condenser 27, COP_varme 4 and Delta_COP 1 give COP_varme 3.9, P_el 6.92 and
                // P_kyla 20.08. The COP line must run first, because it uses the old P_varme.
                if ((i > 0 && kylberakning_resultat[i - 1].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering > kylberakning_indata.T_kondensering_max - kylberakning_indata.Delta_T_kondensering_max) || kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering > kylberakning_indata.T_kondensering_max - kylberakning_indata.Delta_T_kondensering_max)
                {
                    if (kylberakning_resultat[i].Kompressordata.n_aktiva_kretsar != 1)
                    {
                            kylberakning_resultat[i].Kompressordata.COP_varme = kylberakning_resultat[i].Kompressordata.COP_varme - kylberakning_indata.Delta_COP * (kylberakning_resultat[i].Kompressordata.P_varme - kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Totalt.P_batteri) / kylberakning_resultat[i].Kompressordata.P_varme;
                            kylberakning_resultat[i].Kompressordata.P_varme = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Totalt.P_batteri;
                            kylberakning_resultat[i].Kompressordata.COP_kyla = kylberakning_resultat[i].Kompressordata.COP_varme - 1;
                            kylberakning_resultat[i].Kompressordata.P_el = kylberakning_resultat[i].Kompressordata.P_varme / kylberakning_resultat[i].Kompressordata.COP_varme;
                            kylberakning_resultat[i].Kompressordata.P_kyla = kylberakning_resultat[i].Kompressordata.COP_kyla * kylberakning_resultat[i].Kompressordata.P_el;
                    }
                }

                //Antalet kretsar kan ökas igen efter att det minskat
                kylberakning_resultat[i].Kompressordata.n_onskat_antal_kretsar = n_kretsar;

                //Tilluftsdata_erhallen
                if (forangarresultat.Totalt.T == 0)
                {
                    kylberakning_resultat[i].Tilluftsdata_erhallen.h = kylberakning_resultat[i].Forangardata.h - kylberakning_resultat[i].Kompressordata.P_kyla / kylberakning_resultat[i].Tilluftsdata_onskad.m_torr;
                    kylberakning_resultat[i].Tilluftsdata_erhallen.x = kylberakning_resultat[i].Tilluftsdata_onskad.x;
                    kylberakning_resultat[i].Tilluftsdata_erhallen.T = airData.calcEnthalpyAndHumidityToTemp(kylberakning_resultat[i].Tilluftsdata_erhallen.h, kylberakning_resultat[i].Tilluftsdata_erhallen.x);
                    kylberakning_resultat[i].Tilluftsdata_erhallen.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i].Tilluftsdata_erhallen.T, 1);
                }
                else
                {
                    kylberakning_resultat[i].Tilluftsdata_erhallen = luftkylningsmodul.nedstroms_forangare(kylberakning_resultat[i].Forangardata, kylberakning_resultat[i].Kompressordata.P_kyla, kylberakning_indata);
                }
                kylberakning_resultat[i].Tilluftsdata_erhallen.RH = airData.calcRelHumidity(kylberakning_resultat[i].Tilluftsdata_erhallen.T, kylberakning_resultat[i].Tilluftsdata_erhallen.x);
                kylberakning_resultat[i].Tilluftsdata_erhallen.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i].Tilluftsdata_erhallen.T, kylberakning_resultat[i].Tilluftsdata_erhallen.x);
                // The obtained supply keeps the desired dry flow, and its total and volume flows
                // follow from its own humidity and density.
                kylberakning_resultat[i].Tilluftsdata_erhallen.m_torr = kylberakning_resultat[i].Tilluftsdata_onskad.m_torr;
                kylberakning_resultat[i].Tilluftsdata_erhallen.m = kylberakning_resultat[i].Tilluftsdata_erhallen.m_torr * (1 + kylberakning_resultat[i].Tilluftsdata_erhallen.x);
                kylberakning_resultat[i].Tilluftsdata_erhallen.V = kylberakning_resultat[i].Tilluftsdata_erhallen.m / kylberakning_resultat[i].Tilluftsdata_erhallen.rho;
                kylberakning_resultat[i].Tilluftsdata_erhallen.V_rho_12 = kylberakning_resultat[i].Tilluftsdata_erhallen.m / 1.2;

                // Condensate is counted only when the evaporator inlet humidity exceeds
                // n_forangning times saturation at the obtained supply temperature. For water
                // volume, m_torr 2 and a humidity drop of 0.002 with rho_vatten 1000 give 2 ×
                // 0.002 × 1000 × 3600 / 1000 = 14.4.
                if (kylberakning_resultat[i].Forangardata.x > kylberakning_resultat[i].Tilluftsdata_erhallen.x_mattad_luft * kylberakning_indata.n_forangning)
                {
                    kylberakning_resultat[i].P_kyla_latent = kylberakning_resultat[i].Tilluftsdata_erhallen.m_torr * (kylberakning_resultat[i].Forangardata.x - kylberakning_resultat[i].Tilluftsdata_erhallen.x) * kylberakning_indata.h_avdunstning;
                    kylberakning_resultat[i].V_vatten = kylberakning_resultat[i].Tilluftsdata_erhallen.m_torr * (kylberakning_resultat[i].Forangardata.x - kylberakning_resultat[i].Tilluftsdata_erhallen.x) * 1000 * 3600 / kylberakning_indata.rho_vatten; //dm^3/h
                }
                else
                {
                    kylberakning_resultat[i].P_kyla_latent = 0;
                    kylberakning_resultat[i].V_vatten = 0;
                }

                // Sensible cooling is what remains of the compressor's cooling after the latent
                // part is taken away.
                kylberakning_resultat[i].P_kyla_sensibel = kylberakning_resultat[i].Kompressordata.P_kyla - kylberakning_resultat[i].P_kyla_latent;
                // Internal load is 1.2 × V_tilluft_rho_12 × (extract temperature minus obtained
                // supply temperature), so a flow of 2 with 24 and 16 gives 19.2.
                kylberakning_resultat[i].P_kyla_intern_last = 1.2 * kylberakning_indata.V_tilluft_rho_12 * 1 * (kylberakning_resultat[i].Franluftsdata.T - kylberakning_resultat[i].Tilluftsdata_erhallen.T);

                //ÖVERHETTNING
                Hetgasdata.Krets_1.T_forangning = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_1.T_forangning;
                Hetgasdata.Krets_1.T_kondensering = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering;
                Hetgasdata.Krets_1.P_kyla = kylberakning_resultat[i].Kompressordata.P_kyla_Krets_1;
                Hetgasdata.Krets_1.P_el = kylberakning_resultat[i].Kompressordata.P_el_Krets_1;

                Hetgasdata.Krets_2.T_forangning = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_2.T_forangning;
                Hetgasdata.Krets_2.T_kondensering = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_2.T_kondensering;
                Hetgasdata.Krets_2.P_kyla = kylberakning_resultat[i].Kompressordata.P_kyla_Krets_2;
                Hetgasdata.Krets_2.P_el = kylberakning_resultat[i].Kompressordata.P_el_Krets_2;

                Hetgasdata.Krets_3.T_forangning = kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_3.T_forangning;
                Hetgasdata.Krets_3.T_kondensering = kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_3.T_kondensering;
                Hetgasdata.Krets_3.P_kyla = kylberakning_resultat[i].Kompressordata.P_kyla_Krets_3;
                Hetgasdata.Krets_3.P_el = kylberakning_resultat[i].Kompressordata.P_el_Krets_3;

                // Pass 0 evaluates hot gas for one circuit, and later passes use the compressor's
                // active circuit count.
                if (i == 0)
                {
                    Hetgasberakningsresultat = hetgasmodul.hetgasoverhettning_sammanstallning(Hetgasdata, kylberakning_indata, 1);
                }
                else
                {
                    Hetgasberakningsresultat = hetgasmodul.hetgasoverhettning_sammanstallning(Hetgasdata, kylberakning_indata, kylberakning_resultat[i].Kompressordata.n_aktiva_kretsar);
                }
                //Hetgasdata resultat
                kylberakning_resultat[i].Hetgasdata.Delta_T_hetgasoverhettning_Krets_1 = Hetgasberakningsresultat.Delta_T_hetgasoverhettning_Krets_1;
                kylberakning_resultat[i].Hetgasdata.Delta_T_hetgasoverhettning_Krets_2 = Hetgasberakningsresultat.Delta_T_hetgasoverhettning_Krets_2;
                kylberakning_resultat[i].Hetgasdata.Delta_T_hetgasoverhettning_Krets_3 = Hetgasberakningsresultat.Delta_T_hetgasoverhettning_Krets_3;
                kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_2.Delta_T_hetgasoverhettning = Hetgasberakningsresultat.Delta_T_hetgasoverhettning_Krets_2;
                kylberakning_resultat[i].Kondensordata.Batterisammanstallning.Krets_3.Delta_T_hetgasoverhettning = Hetgasberakningsresultat.Delta_T_hetgasoverhettning_Krets_3;

                //Uteluftsdata mass och volymflöde
                kylberakning_resultat[i].Uteluftsdata.m_torr = kylberakning_resultat[i].Rotordata.Rotorresultat.m_tilluft_uppstroms_rotor_torr;
                kylberakning_resultat[i].Uteluftsdata.m = kylberakning_resultat[i].Uteluftsdata.m_torr * (1 + kylberakning_resultat[i].Uteluftsdata.x);
                kylberakning_resultat[i].Uteluftsdata.V = kylberakning_resultat[i].Uteluftsdata.m / kylberakning_resultat[i].Uteluftsdata.rho;


                //KONVERGENS
                kylberakning_resultat[i].n_avbrott = Math.Abs((kylberakning_resultat[i].Forangardata.P_erhallen - kylberakning_resultat[i].Kompressordata.P_kyla) / kylberakning_resultat[i].Kompressordata.P_kyla);
                if (i >= 1)
                {
                    // n_kompressoravbrott is the relative change in compressor cooling since the
                    // previous pass. Pass 0 gets 1, so it cannot count as settled.
                    kylberakning_resultat[i].n_kompressoravbrott = Math.Abs((kylberakning_resultat[i - 1].Kompressordata.P_kyla - kylberakning_resultat[i].Kompressordata.P_kyla) / kylberakning_resultat[i].Kompressordata.P_kyla);
                }
                else
                {
                    kylberakning_resultat[i].n_kompressoravbrott = 1; //avbrottsindex hyfsat högt värde
                }
                // For circuit 1, compressor cooling is compared with the evaporator's circuit 1
                // capacity, relative to the compressor value.
                kylberakning_resultat[i].n_kompressoravbrott_Krets_1 = Math.Abs(kylberakning_resultat[i].Kompressordata.P_kyla_Krets_1 - kylberakning_resultat[i].Forangardata.Batterisammanstallning.Krets_1.P_batteri) / kylberakning_resultat[i].Kompressordata.P_kyla_Krets_1;
                if (i > 0)
                {
                    // n_hygrorotoravbrott is the relative change in obtained supply humidity
                    // between passes: 0.0080 then 0.0081 gives about 0.0123. Pass 0 gets 1.
                    kylberakning_resultat[i].n_hygrorotoravbrott = Math.Abs((kylberakning_resultat[i - 1].Tilluftsdata_erhallen.x - kylberakning_resultat[i].Tilluftsdata_erhallen.x) / kylberakning_resultat[i].Tilluftsdata_erhallen.x);
                }
                else
                {
                    kylberakning_resultat[i].n_hygrorotoravbrott = 1;
                }

                // COP_total subtracts the rotor's supply-side heat from the compressor cooling
                // before dividing by the electric power.
                kylberakning_resultat[i].COP_total = (kylberakning_resultat[i].Kompressordata.P_kyla - kylberakning_resultat[i].Rotordata.Rotorresultat.Q_tilluft_exklusive_lackageflode_och_renblasningsflode) / kylberakning_resultat[i].Kompressordata.P_el;

                //Energikontroll på hela systemet
                kylberakning_resultat[i].Q_varme_tilluft = kylberakning_resultat[i].Uteluftsdata.m_torr * kylberakning_resultat[i].Uteluftsdata.h - kylberakning_resultat[i].Tilluftsdata_erhallen.m_torr * kylberakning_resultat[i].Tilluftsdata_erhallen.h - Math.Abs(kylberakning_resultat[i].Rotordata.Rotorresultat.Q_tilluft_total) + kylberakning_resultat[i].Kompressordata.P_el;
                kylberakning_resultat[i].Q_varme_franluft = kylberakning_resultat[i].Avluftsdata.m_torr * kylberakning_resultat[i].Avluftsdata.h - Math.Abs(kylberakning_resultat[i].Rotordata.Rotorresultat.Q_franluft_total) - kylberakning_resultat[i].Franluftsdata.m_torr * kylberakning_resultat[i].Franluftsdata.h;
                kylberakning_resultat[i].n_energiavbrott = Math.Abs(kylberakning_resultat[i].Q_varme_tilluft - kylberakning_resultat[i].Q_varme_franluft) / kylberakning_resultat[i].Q_varme_tilluft;


                // Convergence is tested only once i reaches n_antal_iterationer_min, so at least
                // that many plus one passes run unless the cap comes first.
                if (i > kylberakning_indata.n_antal_iterationer_min - 1)
                {

                    // All four conditions must hold. First, circuit 1 matches within its
                    // criterion, or its mismatch changed by less than twice that criterion
                    // relative to itself. Second, both of the last two passes are within the
                    // capacity criterion, or both are within the compressor-change criterion.
                    // Third, both are within the humidity-change criterion. Fourth, both are
                    // within the energy criterion.
                    if (kylberakning_resultat[i].n_kompressoravbrott_Krets_1 < kylberakning_indata.n_kompressoravbrottskriterie_Krets_1 || Math.Abs(kylberakning_resultat[i - 1].n_kompressoravbrott_Krets_1 - kylberakning_resultat[i].n_kompressoravbrott_Krets_1) / kylberakning_resultat[i].n_kompressoravbrott_Krets_1 < 2 * kylberakning_indata.n_kompressoravbrottskriterie_Krets_1)
                    {
                        if ((kylberakning_resultat[i - 1].n_avbrott < kylberakning_indata.n_avbrottskriterie && kylberakning_resultat[i].n_avbrott < kylberakning_indata.n_avbrottskriterie) || kylberakning_resultat[i - 1].n_kompressoravbrott < kylberakning_indata.n_kompressoravbrottskriterie && kylberakning_resultat[i].n_kompressoravbrott < kylberakning_indata.n_kompressoravbrottskriterie)
                        {
                            if (kylberakning_resultat[i - 1].n_hygrorotoravbrott < kylberakning_indata.n_hygrorotoravbrottskriterie && kylberakning_resultat[i].n_hygrorotoravbrott < kylberakning_indata.n_hygrorotoravbrottskriterie)
                            {
                                if (kylberakning_resultat[i - 1].n_energiavbrott < kylberakning_indata.n_energiavbrottskriterie && kylberakning_resultat[i].n_energiavbrott < kylberakning_indata.n_energiavbrottskriterie)
                                {
                                    konvergens_uppnadd = true;
                                }
                            }
                        }
                    }
                }
                // The cap stops the loop after pass n_antal_iterationer_max - 1, which leaves
                // exactly n_antal_iterationer_max elements. The global method reads that length as
                // code 1, whether or not this pass met the criteria.
                if (i >= kylberakning_indata.n_antal_iterationer_max - 1)
                {
                    break;
                }
            }
            i += 1;
        }
    }
}
