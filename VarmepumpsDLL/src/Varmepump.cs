/*
 * Sizes a heat pump working with a rotor heat exchanger by iterating air states, coil
 * calculations, a compressor model and a hot-gas model until convergence criteria hold or an
 * iteration cap is reached. Varmepumpsdimensionering_global_iteration adds a margin to the supply
 * target and runs Varmepumpsdimensionering for one circuit. It moves to two or three circuits when
 * fewer fall short, may repeat the pass once with a lowered target, and turns the chosen run's
 * last entry into a status code. Varmepumpsdimensionering grows an array by one entry per
 * iteration and seeds and damps each entry from the one or two before it. The compressor input is
 * shared by reference across all runs.
 */
using System;

namespace VarmepumpsDLL
{
    /// <summary>
    /// Results leave through the ref arguments and the iteration arrays rather than through fields;
    /// Hamta_indata and airData at the bottom are helper objects the outer method calls, while
    /// Varmepumpsdimensionering creates its own local AirData instead.
    /// </summary>
    class Varmepump
    {
        private Indata Data;

        /// <summary>
        /// Sizes the heat pump behind the rotor and returns a status: 0 when no check trips, 1 for
        /// energy imbalance or the iteration cap, 2 for coil codes that differ from the input, 3 or
        /// 4 from the rotor error, 101 for a condensing temperature within 0.5 of its maximum, and
        /// 102 for supply air short of target by more than 0.2.
        /// </summary>
        public int Varmepumpsdimensionering_global_iteration(ref Indata kylberakning_indata,
            ref Kompressorberakning_indata Kompressorberakningsindata, ref Enskild_iteration[] kylberakning_resultat,
            ref int i_loop, ref int j_loop)
        {
            // Stays 0 unless a check after the loop sets it. The checks form one else-if chain, so
            // the first match wins: energy imbalance or the cap outranks coil codes, which outrank
            // rotor errors, which outrank the condensing and supply temperature warnings.
            int Result_varmepump = 0;
            // Acceptance tolerance for a run with fewer circuits than configured. With a target of
            // 20 plus the 0.1 margin, a one-circuit run must end above 20.1 - 0.05 = 20.05 to be
            // kept.
            double T_tilluft_tillatet_fel = 0.05;
            // Margin below T_kondensering_max for status 101. With a maximum of 60, any circuit or
            // the combined coil condensing above 59.5 gives 101, provided no earlier status check
            // matched.
            double T_elvarme_upptining_max = 0.5;
            // The caller's electric-heat flag is saved because a retry pass can switch elvarme
            // off; after a retry the second pass always reaches the restore branch, because
            // rotordrift was already true on the first pass.
            bool n_anvand_elvarme_temp = kylberakning_indata.elvarme;
            // The supply target is raised by this margin before iterating and lowered by it again
            // afterwards, so the caller's T_tilluft comes back unchanged.
            kylberakning_indata.Delta_T_sakerhet = 0.1;

            if (kylberakning_indata.MasterSelection)
            {
                // The coil calculation is run once here only with fixed demo inputs and its output
                // is not read; native calls are turned back on afterwards, and SetKeepDataOpen is
                // reset to false only at the end of the method.
                acms.SetKeepDataOpen(true);
                // Native calls are switched off only around the single MaxCalcCoil2 call below and
                // switched back on right after it.
                acms.SetUseNativeCalls(false);
                var inParams = new acms.TInParams(1);
                acms.TOutParams outParams = default(acms.TOutParams);
                inParams.Function_ = @"CD";
                inParams.Frame = @"G";
                inParams.Design = @"A";
                inParams.Width = 1169;
                inParams.Height = 600;
                inParams.Spiro = 0;
                inParams.DripTray = @"";
                inParams.Connection = @"X";
                inParams.FinSpacing = 2.0;
                inParams.FinSpacingAsMin = 0;
                inParams.AllowFinTurbo = 0;
                inParams.AllowedGeos = @"R5";
                inParams.TubeMaterial = @"CU_030";
                inParams.FinMaterial = @"AL_010";
                inParams.FrameMaterial = @"FEZN";
                inParams.CollectorMaterial = @"CU";
                inParams.DripTrayMaterial = @"AISI304";
                inParams.AirFlow = 1.5;
                inParams.AirVelocity = 0.0;
                inParams.AirInTemp = 24.0;
                inParams.AirOutTempReq = 0.0;
                inParams.AirInHumidity = 50.0;
                inParams.AirCapacityReq = 0.0;
                inParams.AirTempsUsed = 0;
                inParams.AirDensity = 1.2;
                inParams.Fluid = 0;
                inParams.FluidConcentration = 0.0;
                inParams.FluidInTemp = 0.0;
                inParams.FluidOutTempReq = 0.0;
                inParams.FluidFlowReq = 0.0;
                inParams.FluidPressDropMax = 0.0;
                inParams.FluidTempsUsed = 0;
                inParams.FluidViscosity = 0.0;
                inParams.Refrigerant = @"R410A";
                // These read the caller's input.
                inParams.EvaporatingTemp = kylberakning_indata.T_forangning_start;
                inParams.CondTemp = kylberakning_indata.T_kondensering_start;
                inParams.Geometry = @"R5";
                inParams.NumTubeRows = 5;
                inParams.NumCircuits = 15;
                inParams.AirCoilCode = @"";
                inParams.AirCoilUser = @"";
                inParams.AirCoilKey = @"";
                acms.MaxCalcCoil2(inParams, ref outParams);
                acms.SetUseNativeCalls(true);
            }

            // Runs before anything reads the circuit data, so the counts and circuit records
            // copied into the compressor input below, and everything Varmepumpsdimensionering
            // reads later, are the values this call leaves in kylberakning_indata.
            Hamta_indata.Sammanstall_indata(ref kylberakning_indata, true);
            // The compressor input takes its circuit count and circuit records from the prepared
            // input; Varmepumpsdimensionering later reads
            // Kompressorberakningsindata.Krets_1.f_max, so these copies must come before the first
            // sizing run.
            Kompressorberakningsindata.n_kretsar = kylberakning_indata.n_kretsar;
            Kompressorberakningsindata.Krets_1 = kylberakning_indata.Krets_1;
            Kompressorberakningsindata.Krets_2 = kylberakning_indata.Krets_2;
            Kompressorberakningsindata.Krets_3 = kylberakning_indata.Krets_3;
            // Outdoor absolute humidity is computed once here, and every iteration takes the
            // desired supply humidity from it.
            kylberakning_indata.x_ute = airData.calcRhAndTempToAbsHumidity(kylberakning_indata.T_ute, kylberakning_indata.RH_ute);

            // Each circuit attempt starts from a one-element array because the sizing loop writes
            // index 0 before it grows the array.
            Enskild_iteration[] kylberakning_Krets_1 = new Enskild_iteration[1];
            Enskild_iteration[] kylberakning_Krets_2 = new Enskild_iteration[1];
            Enskild_iteration[] kylberakning_Krets_3 = new Enskild_iteration[1];

            // For example, a requested 20.0 becomes 20.1 here, and every sizing run and acceptance
            // check in the loop works with 20.1.
            kylberakning_indata.T_tilluft = kylberakning_indata.T_tilluft + kylberakning_indata.Delta_T_sakerhet;
            // Holds the margined target so the restore branch can put it back after a retry has
            // lowered T_tilluft; on the first pass it equals T_tilluft.
            double T_tilluft_temp = kylberakning_indata.T_tilluft;
            // j_loop is ref, so the caller sees which pass ended the loop. The second pass always
            // ends in a break, so j_loop comes back as 1 or 2 and never 3.
            for (j_loop = 1; j_loop <= 2; j_loop++)
            {
                // With exactly one circuit configured, only the one-circuit run is made. Any count
                // other than 1 or 2, including 0, falls through to the three-step branch below.
                if (kylberakning_indata.n_kretsar == 1)
                {
                    // The input goes in by value and the circuit array by reference, because
                    // Varmepumpsdimensionering replaces the array with Array.Resize each time it
                    // grows it.
                    Varmepumpsdimensionering(kylberakning_indata, ref Kompressorberakningsindata, ref kylberakning_Krets_1, 1);
                    // kylberakning_resultat now refers to the same array object as
                    // kylberakning_Krets_1, so writes to its last entry below also show in the
                    // circuit array while no resize has replaced either.
                    kylberakning_resultat = kylberakning_Krets_1;
                }
                else if (kylberakning_indata.n_kretsar == 2)
                {
                    // Even with two circuits configured, one circuit is tried first; two circuits
                    // are computed only when the single circuit is rejected.
                    Varmepumpsdimensionering(kylberakning_indata, ref Kompressorberakningsindata, ref kylberakning_Krets_1, 1);
                    // A one-circuit result is accepted only when it stopped before the iteration
                    // cap and came within 0.05 of the target; otherwise the next circuit count is
                    // tried.
                    if (kylberakning_Krets_1.GetLength(0) != kylberakning_indata.n_antal_iterationer_max
                        && kylberakning_Krets_1[kylberakning_Krets_1.GetLength(0) - 1].Tilluftsdata_erhallen.T > (kylberakning_indata.T_tilluft - T_tilluft_tillatet_fel))
                    {
                        kylberakning_resultat = kylberakning_Krets_1;
                    }
                    else
                    {
                        // The two-circuit run works on its own array, so none of the rejected
                        // one-circuit history carries into it.
                        Varmepumpsdimensionering(kylberakning_indata, ref Kompressorberakningsindata, ref kylberakning_Krets_2, 2);
                        kylberakning_resultat = kylberakning_Krets_2;
                    }
                }
                else
                {
                    // Same staged search as for two circuits, extended to three: each larger
                    // circuit count is tried only when the smaller one hit the cap or ended at or
                    // below the target minus 0.05.
                    Varmepumpsdimensionering(kylberakning_indata, ref Kompressorberakningsindata, ref kylberakning_Krets_1, 1);
                    if (kylberakning_Krets_1.GetLength(0) != kylberakning_indata.n_antal_iterationer_max
                        && kylberakning_Krets_1[kylberakning_Krets_1.GetLength(0) - 1].Tilluftsdata_erhallen.T > (kylberakning_indata.T_tilluft - T_tilluft_tillatet_fel))
                    {
                        kylberakning_resultat = kylberakning_Krets_1;
                    }
                    else
                    {
                        Varmepumpsdimensionering(kylberakning_indata, ref Kompressorberakningsindata, ref kylberakning_Krets_2, 2);
                        // A two-circuit result is judged by the same two tests as the one-circuit
                        // result: it must not have stopped at the cap, and its last supply
                        // temperature must be above the target minus 0.05.
                        if (kylberakning_Krets_2.GetLength(0) != kylberakning_indata.n_antal_iterationer_max
                            && kylberakning_Krets_2[kylberakning_Krets_2.GetLength(0) - 1].Tilluftsdata_erhallen.T > (kylberakning_indata.T_tilluft - T_tilluft_tillatet_fel))
                        {
                            kylberakning_resultat = kylberakning_Krets_2;
                        }
                        else
                        {
                            // The three-circuit result is taken without any test; whether it is
                            // good enough is left to the status checks after the loop.
                            Varmepumpsdimensionering(kylberakning_indata, ref Kompressorberakningsindata, ref kylberakning_Krets_3, 3);
                            kylberakning_resultat = kylberakning_Krets_3;
                        }
                    }
                }

                // Without rotor operation there is no retry: the loop stops after the first pass
                // and the restore step below is skipped, so T_tilluft still carries the margin
                // that is removed after the loop.
                if (kylberakning_indata.rotordrift == false)
                {
                    break;
                }
                // On the first pass, if the heat pump ran and fell more than 0.2 short of target,
                // the target is lowered to the reached temperature plus 0.2 and everything is
                // recomputed once.
                if (j_loop == 1 && kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].varmepump
                       && kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_erhallen.T < (kylberakning_indata.T_tilluft - 0.2))
                {
                    // This compares the unmargined target with the electric-heat limit; above it,
                    // electric heat is switched off for the retry.
                    if (kylberakning_indata.T_tilluft - kylberakning_indata.Delta_T_sakerhet > kylberakning_indata.T_elvarme_max)
                    {
                        kylberakning_indata.elvarme = false;
                    } //stng av elvrme som batterimodell d temperaturen r fr hg
                    // Saves the target in force before it is lowered; on the first pass this is
                    // the margined target, which the restore branch brings back.
                    T_tilluft_temp = kylberakning_indata.T_tilluft;
                    // For example, a margined target of 20.1 with 19.5 reached is below 19.9, so
                    // the retry aims at 19.7; the loop then runs its second pass with that target.
                    kylberakning_indata.T_tilluft = kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_erhallen.T + 0.2;
                    // The arrays are cut back to one element so the retry starts a new iteration
                    // history and does not append to the old one.
                    Array.Resize(ref kylberakning_resultat, 1);
                    // All three circuit arrays are cut back, even those not used on the first
                    // pass. Array.Resize keeps element 0, and the next sizing run writes over the
                    // fields it computes there on its first iteration.
                    Array.Resize(ref kylberakning_Krets_1, 1);
                    Array.Resize(ref kylberakning_Krets_2, 1);
                    Array.Resize(ref kylberakning_Krets_3, 1);
                }
                else
                {
                    // The caller's electric-heat flag and the original target are restored, and
                    // the desired temperature is recorded so the result shows the real target
                    // rather than the lowered one.
                    kylberakning_indata.elvarme = n_anvand_elvarme_temp;
                    // After a retry this brings back the margined target, not the lowered one, so
                    // the margin removal after the loop and the status checks work against the
                    // caller's value.
                    kylberakning_indata.T_tilluft = T_tilluft_temp;
                    kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_onskad.T = kylberakning_indata.T_tilluft;
                    break;
                }
            }

            // This removes the safety margin added before the loop.
            kylberakning_indata.T_tilluft = kylberakning_indata.T_tilluft - kylberakning_indata.Delta_T_sakerhet;
            try
            {
                // A circuit that was never tried has no result to read, so a failed read leaves 0
                // in its temperature field.
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_1 = kylberakning_Krets_1[kylberakning_Krets_1.GetLength(0) - 1].Tilluftsdata_erhallen.T;
            }
            catch (Exception ex)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_1 = 0.0;
            }
            try
            {
                // A circuit with no run on this pass still has a one-element array, so this reads
                // that single element.
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_2 = kylberakning_Krets_2[kylberakning_Krets_2.GetLength(0) - 1].Tilluftsdata_erhallen.T;
            }
            catch (Exception ex)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_2 = 0.0;
            }
            try
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_3 = kylberakning_Krets_3[kylberakning_Krets_3.GetLength(0) - 1].Tilluftsdata_erhallen.T;
            }
            catch (Exception ex)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].T_Krets_3 = 0.0;
            }
            // i_loop reports the iteration count of the chosen run. One entry is appended per
            // iteration, so a run that converged after 25 iterations gives 25, and a rotor-only
            // run gives 1.
            i_loop = kylberakning_resultat.GetLength(0);
            // The reported supply temperature is capped at the target, so an overshoot never shows
            // in the result.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_erhallen.T > kylberakning_indata.T_tilluft)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_erhallen.T = kylberakning_indata.T_tilluft;
            }

            // When fewer circuits were active than configured, the combined coil codes are cleared
            // here and then refilled from the input defaults further down.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.n_aktiva_kretsar != kylberakning_indata.n_kretsar)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.batterikod = null;
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Samtliga_kretsar.batterikod = null;
            }
            // Only codes that are still null are filled from the input, so each fill equals the
            // input value that the status-2 check compares against; codes set by the coil runs are
            // left as they are, and circuit 1 codes are not filled at all.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_2.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_2.batterikod = kylberakning_indata.Forangare_2;
            }
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_3.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_3.batterikod = kylberakning_indata.Forangare_3;
            }
            // When the combined codes were cleared above, this fill restores the input's combined
            // code, so a reduced circuit count by itself does not trigger status 2.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.batterikod == null)
            {
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.batterikod = kylberakning_indata.Forangare;
            }
            // The condenser codes follow the same null-only rule as the evaporator codes above.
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

            //om det r en 1-krets me vevhusvrmare med stp i vevhusvrmaren s ska brevrdena justeras darefter.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.f < kylberakning_indata.f_vevhusvarmarlage_stopp
                    && kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.n_aktiva_kretsar == 1)
            {
                // This is a straight line that gives the full COP penalty at the start frequency
                // and zero at the stop frequency. For example, with start 30, stop 20 and a
                // penalty of 0.5, the slope is 0.05 and f = 15 gives 0.05*15 - 1.0 = -0.25.
                double lutning = (kylberakning_indata.Delta_COP_vevhusvarmlage_startfrekvens - 0.0) / (kylberakning_indata.f_vevhusvarmarlage_start - kylberakning_indata.f_vevhusvarmarlage_stopp);
                // konstant is the intercept that makes the line pass through the full penalty at
                // the start frequency; with the numbers in the example above it is -1.0.
                double konstant = kylberakning_indata.Delta_COP_vevhusvarmlage_startfrekvens - lutning * kylberakning_indata.f_vevhusvarmarlage_start;
                double Delta_COP = lutning * kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.f + konstant;
                // The same Delta_COP is subtracted from both COP values, so this step leaves their
                // difference unchanged.
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.COP_kyla = kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.COP_kyla - Delta_COP;
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.COP_varme = kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.COP_varme - Delta_COP;
                // Electric power is recomputed from the reduced cooling COP so that power and COP
                // stay consistent.
                kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.P_el = kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.P_kyla / kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kompressordata.COP_kyla;
            }

            // The cap test uses the array length. A run that met the convergence criteria on its
            // very last allowed iteration still returns at the cap and is reported as 1 here.
            if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].n_energiavbrott > kylberakning_indata.n_energiavbrottskriterie
                    || kylberakning_resultat.GetLength(0) == kylberakning_indata.n_antal_iterationer_max)
            {
                Result_varmepump = 1;
            }
            else if (kylberakning_resultat.GetLength(0) > 1
                     && (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_1.batterikod != kylberakning_indata.Forangare_1
                       || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_2.batterikod != kylberakning_indata.Forangare_2
                       || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Krets_3.batterikod != kylberakning_indata.Forangare_3
                       || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.batterikod != kylberakning_indata.Forangare
                       || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_1.batterikod != kylberakning_indata.Kondensor_1
                       || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_2.batterikod != kylberakning_indata.Kondensor_2
                       || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_3.batterikod != kylberakning_indata.Kondensor_3
                       || kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Samtliga_kretsar.batterikod != kylberakning_indata.Kondensor))
            {
                Result_varmepump = 2;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Rotordata.Rotorresultat.error == -1)
            {
                // Both rotor checks read the error code of the rotor result stored with the last
                // entry; only -1 and 3 are mapped, and any other value continues to the
                // temperature checks.
                Result_varmepump = 3;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Rotordata.Rotorresultat.error == 3)
            {
                Result_varmepump = 4;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering > kylberakning_indata.T_kondensering_max - T_elvarme_upptining_max
                     ||
                     kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_2.T_kondensering > kylberakning_indata.T_kondensering_max - T_elvarme_upptining_max
                     ||
                     kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Krets_3.T_kondensering > kylberakning_indata.T_kondensering_max - T_elvarme_upptining_max
                     ||
                     kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Kondensordata.Batterisammanstallning.Samtliga_kretsar.T_kondensering > kylberakning_indata.T_kondensering_max - T_elvarme_upptining_max)
            {
                Result_varmepump = 101;
            }
            else if (kylberakning_resultat[kylberakning_resultat.GetLength(0) - 1].Tilluftsdata_erhallen.T < kylberakning_indata.T_tilluft - 0.2)
            {
                Result_varmepump = 102;
            }
            if (kylberakning_indata.MasterSelection)
            {
                // Undoes the SetKeepDataOpen(true) made at the start, under the same
                // MasterSelection condition.
                acms.SetKeepDataOpen(false);
            }

            return Result_varmepump;
        }
        /// <summary>
        /// Iterates one sizing run for the given circuit count, appending one entry per iteration
        /// to the array. It returns early if the rotor alone reaches the target, returns when the
        /// iteration cap is reached, and otherwise stops on convergence.
        /// </summary>
        public void Varmepumpsdimensionering(Indata kylberakning_indata,
            ref Kompressorberakning_indata Kompressorberakningsindata, ref Enskild_iteration[] kylberakning_resultat, int n_kretsar)
        {
            // These module objects are created anew on every call, and this local airData hides
            // the class field of the same name for the whole method.
            AirData airData = new AirData();
            Batterimodul Batterimodul = new Batterimodul();
            Kompressormodul Kompressormodul = new Kompressormodul();
            Hetgasmodul Hetgasmodul = new Hetgasmodul();
            Rotormodul Rotormodul = new Rotormodul();
            Lyftkylningsmodul Lyftkylningsmodul = new Lyftkylningsmodul();
            // Hold the coil results of the current iteration; the evaporator result is read again
            // after the compressor call to decide how the evaporator outlet state is found.
            Batteriberakningssammanstallning batteriiteration_forangare = default(Batteriberakningssammanstallning);
            Batteriberakningssammanstallning batteriiteration_kondensor = default(Batteriberakningssammanstallning);
            // Overwritten by every rotor call; each iteration stores its copy in the entry, and
            // the energy balances read from that stored copy.
            Rotorberakning berakna_rotor = default;
            berakna_rotor.Rotorresultat.T_tilluft_nedstroms_rotor = 0.0;
            berakna_rotor.Rotorresultat.m_tilluft_uppstroms_rotor_torr = 0.0;
            // Reused for every iteration; all twelve circuit fields are written before each
            // hot-gas call.
            Hetgasberakningsindata Hetgasberakningsindata = default;
            Hetgasberakning_resultat Hetgasberakning;
            // Set only when the convergence test passes; the while loop then ends after the
            // current iteration, unless the cap return comes first in that same iteration.
            bool global_loop = false;
            // After this many iterations, an evaporating temperature from the previous step near
            // its minimum sets klart, and klart then turns on extra averaging of the circuit 2 and
            // 3 power limits.
            const int i_rotormodell_start = 17;
            // For example, with T_forangning_min = -10, any circuit whose evaporating temperature
            // in the previous entry is below -9.7 sets klart.
            double T_forangning_min_clearning = 0.3;
            // Once set, klart is never cleared within a run, so the circuit 2 and 3 power
            // averaging stays on for all later iterations.
            bool klart = false;
            // Starts at -1 so the first increment at the top of the loop makes it 0; it is both
            // the index of the current entry and the iteration count minus one.
            int i_tabell_start = -1;
            // Marks that electric heat is computed this iteration; it is reset at the top of every
            // iteration.
            bool start_klart = false;
            // Counter and state of the outdoor-temperature search: T_ute_1 and T_tilluft_1 hold
            // the latest trial, and T_ute_2 and T_tilluft_2 hold the one before it.
            int i_loopa_T_ute = 1;
            double T_ute_1 = 0.0;
            double T_ute_2 = 0.0;
            double T_tilluft_1 = 0.0;
            double T_tilluft_2 = 0.0;
            // Used both as the tolerance for rotor-only operation and as the shortfall that makes
            // the electric heat request grow by 20%.
            double T_tilluft_clearning = 0.1;
            // Entry 0 gets a nonzero n_avbrott value before any iteration has run.
            kylberakning_resultat[0].n_avbrott = 0.1;
            while (global_loop == false)
            {
                // Index of the entry this iteration writes.
                i_tabell_start = i_tabell_start + 1;
                start_klart = false;
                // Reset each iteration so circuit 1 is forced only in iterations that compute
                // electric heat. Because the compressor input is passed by ref, the caller sees
                // the value from the last iteration.
                Kompressorberakningsindata.Krets_1_forcerad = false;
                if (i_tabell_start > 0)
                {
                    // The array grows one element per iteration, so its length equals the number
                    // of iterations done.
                    Array.Resize(ref kylberakning_resultat, kylberakning_resultat.GetLength(0) + 1);
                }
                // Every entry assumes heat pump operation; only the first iteration can clear
                // this, when the rotor alone reaches the target.
                kylberakning_resultat[i_tabell_start].varmepump = true;
                // klart depends on the previous entry, and it can be set at index 18 at the
                // earliest.
                if (i_tabell_start > i_rotormodell_start)
                {
                    if (kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Krets_1.T_forangning
                        < kylberakning_indata.T_forangning_min + T_forangning_min_clearning
                        || kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Krets_2.T_forangning
                        < kylberakning_indata.T_forangning_min + T_forangning_min_clearning
                        || kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Krets_3.T_forangning
                        < kylberakning_indata.T_forangning_min + T_forangning_min_clearning)
                    {
                        klart = true;
                    }
                }
                // The desired supply temperature is whatever target the caller passed, which
                // includes the margin and, on a retry, the lowered value.
                kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T = kylberakning_indata.T_tilluft;
                // RH is a fraction in this code, so 1.0 means saturated air.
                kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(kylberakning_indata.T_tilluft, 1.0);
                kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.x = kylberakning_indata.x_ute;
                // Desired RH follows from the target temperature and the outdoor humidity.
                kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.RH = airData.calcRelHumidity(kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T, kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.x);
                if (i_tabell_start == 0)
                {
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T,
                                    kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.x);
                }
                else
                {
                    // From the second iteration on, the desired enthalpy uses the humidity
                    // actually reached in the previous step rather than the outdoor humidity.
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T,
                                    kylberakning_resultat[i_tabell_start - 1].Tilluftsdata_erhallen.x);
                }
                // Density uses the outdoor humidity in every iteration, even when the enthalpy
                // above uses the previous step's reached humidity.
                kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T,
                                kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.x);
                kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.V_rho_12 = kylberakning_indata.V_tilluft_rho_12;
                if (i_tabell_start == 0)
                {
                    // Mass flow is the flow at density 1.2 times 1.2. For example, 1.0 m3/s gives
                    // 1.2 kg/s, and with x = 0.005 the dry mass is 1.2/1.005, about 1.194 kg/s.
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.m = 1.2 * kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.V_rho_12;
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.m_torr = kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.m
                                    / (1.0 + kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.x);
                }
                else
                {
                    // Later iterations reuse the condenser's dry mass flow so the dry-air balance
                    // stays the same from one step to the next.
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.m_torr = kylberakning_resultat[i_tabell_start - 1].Kondensordata.m_torr;
                    // Moist mass flow is rebuilt from that dry flow with the outdoor humidity,
                    // since x of the desired state is the outdoor value.
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.m = kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.m_torr
                                    * (1.0 + kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.x);
                }
                // Volume flow at actual density; V_rho_12 keeps the flow referred to density 1.2.
                kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.V = kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.m / kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.rho;
                // The extract state depends only on the input, so it comes out the same in every
                // iteration.
                kylberakning_resultat[i_tabell_start].Franluftsdata.T = kylberakning_indata.T_franluft;
                // An extract RH of 1.0 or more is clamped to 0.99, presumably to keep the humidity
                // functions below saturation.
                if (kylberakning_indata.RH_franluft < 1.0)
                {
                    kylberakning_resultat[i_tabell_start].Franluftsdata.RH = kylberakning_indata.RH_franluft;
                }
                else
                {
                    kylberakning_resultat[i_tabell_start].Franluftsdata.RH = 0.99;
                }
                // Extract absolute humidity comes from the clamped RH, so an RH_franluft of 1.0 or
                // more is handled as 0.99.
                kylberakning_resultat[i_tabell_start].Franluftsdata.x = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i_tabell_start].Franluftsdata.T, kylberakning_resultat[i_tabell_start].Franluftsdata.RH);
                kylberakning_resultat[i_tabell_start].Franluftsdata.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i_tabell_start].Franluftsdata.T, 1.0);
                kylberakning_resultat[i_tabell_start].Franluftsdata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i_tabell_start].Franluftsdata.T, kylberakning_resultat[i_tabell_start].Franluftsdata.x);
                kylberakning_resultat[i_tabell_start].Franluftsdata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Franluftsdata.T, kylberakning_resultat[i_tabell_start].Franluftsdata.x);
                kylberakning_resultat[i_tabell_start].Franluftsdata.V_rho_12 = kylberakning_indata.V_franluft_rho_12;
                // Same convention as on the supply side: the mass flow is V_rho_12 times 1.2, and
                // the dry share divides by 1 + x.
                kylberakning_resultat[i_tabell_start].Franluftsdata.m = 1.2 * kylberakning_resultat[i_tabell_start].Franluftsdata.V_rho_12;
                kylberakning_resultat[i_tabell_start].Franluftsdata.m_torr = kylberakning_resultat[i_tabell_start].Franluftsdata.m / (1.0 + kylberakning_resultat[i_tabell_start].Franluftsdata.x);
                kylberakning_resultat[i_tabell_start].Franluftsdata.V = kylberakning_resultat[i_tabell_start].Franluftsdata.m / kylberakning_resultat[i_tabell_start].Franluftsdata.rho;

                kylberakning_resultat[i_tabell_start].Uteluftsdata.T = kylberakning_indata.T_ute; //uteluft
                // Outdoor RH is clamped into the range 0 to 0.998.
                if (kylberakning_indata.RH_ute >= 1.0)
                {
                    kylberakning_resultat[i_tabell_start].Uteluftsdata.RH = 0.998;
                }
                else if (kylberakning_indata.RH_ute < 0.0)
                {
                    kylberakning_resultat[i_tabell_start].Uteluftsdata.RH = 0.0;
                }
                else
                {
                    kylberakning_resultat[i_tabell_start].Uteluftsdata.RH = kylberakning_indata.RH_ute;
                }
                // Outdoor humidity, enthalpy and density are computed once here from the clamped
                // RH; the outdoor-temperature search below changes only the temperature, not these
                // three.
                kylberakning_resultat[i_tabell_start].Uteluftsdata.x = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i_tabell_start].Uteluftsdata.T, kylberakning_resultat[i_tabell_start].Uteluftsdata.RH);
                kylberakning_resultat[i_tabell_start].Uteluftsdata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i_tabell_start].Uteluftsdata.T, kylberakning_resultat[i_tabell_start].Uteluftsdata.x);
                kylberakning_resultat[i_tabell_start].Uteluftsdata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Uteluftsdata.T, kylberakning_resultat[i_tabell_start].Uteluftsdata.x);

                // On the first iteration no evaporator has run yet, so the air entering the rotor
                // on the extract side is the extract air itself.
                if (i_tabell_start == 0)
                {
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T = kylberakning_indata.T_franluft;
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x = kylberakning_resultat[i_tabell_start].Franluftsdata.x;
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.RH = airData.calcRelHumidity(kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                }
                else
                {
                    // Extract air entering the rotor takes the state that the evaporator produced
                    // in the previous iteration.
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T = kylberakning_resultat[i_tabell_start - 1].Franluft_uppstroms_rotor_data.T;
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.RH = kylberakning_resultat[i_tabell_start - 1].Franluft_uppstroms_rotor_data.RH;
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x = kylberakning_resultat[i_tabell_start - 1].Franluft_uppstroms_rotor_data.x;
                }
                // Enthalpy and density are recomputed from T and x in every iteration, whichever
                // source gave them.
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                // The dry extract flow is the same through the evaporator and rotor, so only the
                // moist mass changes with humidity.
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m_torr = kylberakning_resultat[i_tabell_start].Franluftsdata.m_torr;
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m_torr
                                * (1.0 + kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.V = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m / kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.rho;
                // V_rho_12 here is the mass divided by 1.2, the inverse of how the extract mass
                // flow was made from V_franluft_rho_12.
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.V_rho_12 = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m / 1.2;
                // This method sets only this flow field of Kondensordata_rotor; later iterations
                // hand the previous entry's Kondensordata_rotor to the rotor model as its
                // supply-side state.
                kylberakning_resultat[i_tabell_start].Kondensordata_rotor.V_rho_12 = kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.V_rho_12;
                if (i_tabell_start == 0)
                {
                    // The rotor model fails when the two inlet temperatures are equal, so one is
                    // offset by 0.01.
                    if (kylberakning_resultat[i_tabell_start].Uteluftsdata.T == kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T) // in rare cases T_franluft equals T_ute, then the rotor model fails
                    {
                        kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T + 0.01;
                    }

                    // For the minimum-power case, a secant search over outdoor temperature looks
                    // for where the rotor alone gives the target minus 0.5. It seeds at 5 and 15,
                    // runs at most 10 steps, and stops within 0.1.
                    if (kylberakning_indata.mineffektsberakning)
                    {
                        // The lowered target is used only for the secant step and the stop test;
                        // the rotor call still receives Tilluftsdata_onskad, whose temperature was
                        // set from the unlowered target.
                        kylberakning_indata.T_tilluft = kylberakning_indata.T_tilluft - 0.5;
                        // If no trial gets within 0.1, the tenth trial's outdoor temperature is
                        // kept.
                        for (i_loopa_T_ute = 1; i_loopa_T_ute <= 10; i_loopa_T_ute += 1)
                        {
                            if (i_loopa_T_ute == 1)
                            {
                                kylberakning_resultat[i_tabell_start].Uteluftsdata.T = 5.0;
                            }
                            else if (i_loopa_T_ute == 2)
                            {
                                kylberakning_resultat[i_tabell_start].Uteluftsdata.T = 15.0;
                            }
                            else
                            {
                                // This secant step is undefined if two successive supply results
                                // are equal.
                                kylberakning_resultat[i_tabell_start].Uteluftsdata.T = T_ute_1 + (T_ute_1 - T_ute_2) / (T_tilluft_1 - T_tilluft_2) * (kylberakning_indata.T_tilluft - T_tilluft_1);
                            }

                            // Each trial runs the rotor with the trial temperature but with the
                            // humidity, enthalpy and density computed earlier for the real outdoor
                            // temperature.
                            berakna_rotor = Rotormodul.berakna_rotor(kylberakning_indata.Rotor, kylberakning_resultat[i_tabell_start].Uteluftsdata, kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data, kylberakning_indata.rotordrift);
                            // From the second trial on, the latest pair moves into the older slot
                            // before the new one is stored.
                            if (i_loopa_T_ute > 1)
                            {
                                T_tilluft_2 = T_tilluft_1;
                                T_ute_2 = T_ute_1;
                            }
                            T_ute_1 = kylberakning_resultat[i_tabell_start].Uteluftsdata.T;
                            T_tilluft_1 = berakna_rotor.Rotorresultat.T_tilluft_nedstroms_rotor;
                            if (System.Math.Abs(kylberakning_indata.T_tilluft - T_tilluft_1) < 0.1)
                            {
                                break;
                            }
                        }
                        // Undoes the lowering, so T_tilluft leaves the search as it entered.
                        kylberakning_indata.T_tilluft = kylberakning_indata.T_tilluft + 0.5;
                        // The outdoor temperature found is written back to the input and is seen
                        // again by later calls.
                        kylberakning_indata.T_ute = T_ute_1;
                    }
                    // This rotor run decides rotor-only operation; after a search it uses the last
                    // trial temperature, which is still in Uteluftsdata.T.
                    berakna_rotor = Rotormodul.berakna_rotor(kylberakning_indata.Rotor, kylberakning_resultat[i_tabell_start].Uteluftsdata, kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data, kylberakning_indata.rotordrift);
                    // If the rotor alone reaches the target within 0.1, no heat pump is needed.
                    if (berakna_rotor.Rotorresultat.T_tilluft_nedstroms_rotor >= kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T - T_tilluft_clearning)
                    {
                        // For example, a target of 20.1 and 20.0 from the rotor meets 20.1 - 0.1,
                        // so no heat pump is sized and the method returns after this single entry.
                        kylberakning_resultat[i_tabell_start].varmepump = false;
                    }

                    if (kylberakning_resultat[i_tabell_start].varmepump)
                    {
                        // With the heat pump running, the first rotor pass assumes extract air
                        // leaves the evaporator at the minimum allowed temperature, with RH capped
                        // at 1.
                        kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T = kylberakning_indata.T_nedstroms_forangare_min_varmepump;
                        // Only RH is capped; x stays the extract humidity, so at this lower
                        // temperature RH and x can disagree.
                        kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.RH = airData.calcRelHumidity(kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                        if (kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.RH > 1.0)
                        {
                            kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.RH = 1.0;
                        }
                        // The offset is checked again because the extract temperature was just
                        // replaced.
                        if (kylberakning_resultat[i_tabell_start].Uteluftsdata.T == kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T) // in rare cases T_franluft equals T_ute, then the rotor model fails
                        {
                            kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T + 0.01;
                        }
                        berakna_rotor = Rotormodul.berakna_rotor(kylberakning_indata.Rotor, kylberakning_resultat[i_tabell_start].Uteluftsdata, kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data, kylberakning_indata.rotordrift); // uppdatera rotormodellen med den nya frnluftstemperaturen
                    }
                }
                else
                {
                    // Later iterations repeat the equal-temperature offset, since the evaporator
                    // outlet from the previous step may equal the outdoor temperature.
                    if (kylberakning_resultat[i_tabell_start].Uteluftsdata.T == kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T) // in rare cases T_franluft equals T_ute, then the rotor model fails
                    {
                        kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T + 0.01;
                    }
                    // Later iterations feed the rotor the condenser-side state from the previous
                    // step instead of the desired supply state.
                    berakna_rotor = Rotormodul.berakna_rotor(kylberakning_indata.Rotor, kylberakning_resultat[i_tabell_start].Uteluftsdata, kylberakning_resultat[i_tabell_start - 1].Kondensordata_rotor, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data, kylberakning_indata.rotordrift); // uppdatera rotormodellen med den nya frnluftstemperaturen
                }
                // The whole rotor result is stored with the entry; the outer method reads its
                // error code for statuses 3 and 4, and the energy balances below read its heat
                // flows.
                kylberakning_resultat[i_tabell_start].Rotordata = berakna_rotor;

                // Exhaust air is the extract side leaving the rotor, taken straight from the rotor
                // result; RH, enthalpy and density are then derived from its T and x.
                kylberakning_resultat[i_tabell_start].Avluftsdata.T = berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor;
                kylberakning_resultat[i_tabell_start].Avluftsdata.x = berakna_rotor.Rotorresultat.x_franluft_nedstroms_rotor;
                kylberakning_resultat[i_tabell_start].Avluftsdata.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i_tabell_start].Avluftsdata.T, 1.0);
                kylberakning_resultat[i_tabell_start].Avluftsdata.RH = airData.calcRelHumidity(kylberakning_resultat[i_tabell_start].Avluftsdata.T, kylberakning_resultat[i_tabell_start].Avluftsdata.x);
                kylberakning_resultat[i_tabell_start].Avluftsdata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i_tabell_start].Avluftsdata.T, kylberakning_resultat[i_tabell_start].Avluftsdata.x);
                kylberakning_resultat[i_tabell_start].Avluftsdata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Avluftsdata.T, kylberakning_resultat[i_tabell_start].Avluftsdata.x);
                kylberakning_resultat[i_tabell_start].Avluftsdata.m = berakna_rotor.Rotorresultat.m_franluft_nedstroms_rotor;
                kylberakning_resultat[i_tabell_start].Avluftsdata.m_torr = berakna_rotor.Rotorresultat.m_franluft_nedstroms_rotor_torr;
                kylberakning_resultat[i_tabell_start].Avluftsdata.V = kylberakning_resultat[i_tabell_start].Avluftsdata.m / kylberakning_resultat[i_tabell_start].Avluftsdata.rho;
                kylberakning_resultat[i_tabell_start].Avluftsdata.V_rho_12 = kylberakning_resultat[i_tabell_start].Avluftsdata.m / 1.2;

                // For rotor-only operation, every coil state is copied straight from the air
                // streams and the method returns after a single entry.
                if (kylberakning_resultat[i_tabell_start].varmepump == false)
                {
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.T = berakna_rotor.Rotorresultat.T_tilluft_nedstroms_rotor;
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.RH = berakna_rotor.Rotorresultat.RH_tilluft_nedstroms_rotor;
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x = berakna_rotor.Rotorresultat.x_tilluft_nedstroms_rotor;
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.T, 1.0);
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.h = berakna_rotor.Rotorresultat.h_tilluft_nedstroms_rotor;
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.T, kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x);
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m_torr = berakna_rotor.Rotorresultat.m_tilluft_nedstroms_rotor_torr;
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m = berakna_rotor.Rotorresultat.m_tilluft_nedstroms_rotor;
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.V = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m / kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.rho;
                    kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.V_rho_12 = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m / 1.2;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.T;
                    kylberakning_resultat[i_tabell_start].Kondensordata.RH = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.RH;
                    kylberakning_resultat[i_tabell_start].Kondensordata.x = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x;
                    kylberakning_resultat[i_tabell_start].Kondensordata.x_mattad = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x_mattad_luft;
                    kylberakning_resultat[i_tabell_start].Kondensordata.h = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.h;
                    kylberakning_resultat[i_tabell_start].Kondensordata.rho = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.rho;
                    kylberakning_resultat[i_tabell_start].Kondensordata.m_torr = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m_torr;
                    kylberakning_resultat[i_tabell_start].Kondensordata.m = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m;
                    kylberakning_resultat[i_tabell_start].Kondensordata.V = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.V;
                    kylberakning_resultat[i_tabell_start].Kondensordata.V_rho_12 = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.V_rho_12;
                    // Electric heater data is the whole supply state here, since with no heat pump
                    // nothing is added after the rotor.
                    kylberakning_resultat[i_tabell_start].Elbatteridata = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen;
                    kylberakning_resultat[i_tabell_start].Forangardata.T = kylberakning_resultat[i_tabell_start].Franluftsdata.T;
                    kylberakning_resultat[i_tabell_start].Forangardata.RH = kylberakning_resultat[i_tabell_start].Franluftsdata.RH;
                    kylberakning_resultat[i_tabell_start].Forangardata.x = kylberakning_resultat[i_tabell_start].Franluftsdata.x;
                    kylberakning_resultat[i_tabell_start].Forangardata.x_mattad = kylberakning_resultat[i_tabell_start].Franluftsdata.x_mattad_luft;
                    kylberakning_resultat[i_tabell_start].Forangardata.h = kylberakning_resultat[i_tabell_start].Franluftsdata.h;
                    kylberakning_resultat[i_tabell_start].Forangardata.rho = kylberakning_resultat[i_tabell_start].Franluftsdata.rho;
                    kylberakning_resultat[i_tabell_start].Forangardata.m_torr = kylberakning_resultat[i_tabell_start].Franluftsdata.m_torr;
                    kylberakning_resultat[i_tabell_start].Forangardata.m = kylberakning_resultat[i_tabell_start].Franluftsdata.m;
                    kylberakning_resultat[i_tabell_start].Forangardata.V = kylberakning_resultat[i_tabell_start].Franluftsdata.V;
                    kylberakning_resultat[i_tabell_start].Forangardata.V_rho_12 = kylberakning_resultat[i_tabell_start].Franluftsdata.V_rho_12;
                    // The extract state entering the rotor is reset to the extract air, which also
                    // drops any 0.01 offset added for the rotor model.
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data = kylberakning_resultat[i_tabell_start].Franluftsdata;
                    kylberakning_resultat[i_tabell_start].eta_temperatur_total_tilluft = berakna_rotor.Rotorresultat.eta_temperatur_tilluft;
                    kylberakning_resultat[i_tabell_start].eta_temperatur_total_franluft = berakna_rotor.Rotorresultat.eta_temperatur_franluft;
                    // The rotor-only entry has no compressor, coil or energy-balance data, and
                    // n_avbrott keeps the 0.1 set before the loop.
                    return;
                }

                // Elbatteridata is the supply air leaving the rotor, before electric heat and
                // condenser; the electric heat request and the condenser inlet enthalpy below
                // build on it.
                kylberakning_resultat[i_tabell_start].Elbatteridata.T = berakna_rotor.Rotorresultat.T_tilluft_nedstroms_rotor;
                kylberakning_resultat[i_tabell_start].Elbatteridata.RH = berakna_rotor.Rotorresultat.RH_tilluft_nedstroms_rotor;
                kylberakning_resultat[i_tabell_start].Elbatteridata.x = berakna_rotor.Rotorresultat.x_tilluft_nedstroms_rotor;
                kylberakning_resultat[i_tabell_start].Elbatteridata.h = berakna_rotor.Rotorresultat.h_tilluft_nedstroms_rotor;
                kylberakning_resultat[i_tabell_start].Elbatteridata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Elbatteridata.T, kylberakning_resultat[i_tabell_start].Elbatteridata.x);
                kylberakning_resultat[i_tabell_start].Elbatteridata.m_torr = berakna_rotor.Rotorresultat.m_tilluft_nedstroms_rotor_torr;
                kylberakning_resultat[i_tabell_start].Elbatteridata.m = berakna_rotor.Rotorresultat.m_tilluft_nedstroms_rotor;
                kylberakning_resultat[i_tabell_start].Elbatteridata.V = kylberakning_resultat[i_tabell_start].Elbatteridata.m / kylberakning_resultat[i_tabell_start].Elbatteridata.rho;
                kylberakning_resultat[i_tabell_start].Elbatteridata.V_rho_12 = kylberakning_resultat[i_tabell_start].Elbatteridata.m / 1.2;

                // Marks this coil entry for a condenser calculation; the evaporator entry below
                // sets the same flag to false.
                kylberakning_resultat[i_tabell_start].Kondensordata.kondensorberakning = true;
                // The combined condenser code comes from the input in every iteration.
                kylberakning_resultat[i_tabell_start].Kondensordata.batterikod = kylberakning_indata.Kondensor;
                kylberakning_resultat[i_tabell_start].Kondensordata.T_forangning = 1000.0;
                kylberakning_resultat[i_tabell_start].Kondensordata.Delta_T_overhettning = kylberakning_indata.Delta_T_overhettning;
                kylberakning_resultat[i_tabell_start].Kondensordata.Delta_T_underkylning = kylberakning_indata.Delta_T_underkylning;
                // The condenser sees the humidity and flows of the air leaving the rotor; heating
                // changes neither x nor the dry flow.
                kylberakning_resultat[i_tabell_start].Kondensordata.x = kylberakning_resultat[i_tabell_start].Elbatteridata.x;
                kylberakning_resultat[i_tabell_start].Kondensordata.m_torr = kylberakning_resultat[i_tabell_start].Elbatteridata.m_torr;
                kylberakning_resultat[i_tabell_start].Kondensordata.m = kylberakning_resultat[i_tabell_start].Elbatteridata.m;
                // For the first 9 iterations, when electric heat is off, or when the target is
                // above the electric-heat limit, the condenser inlet is the air leaving the rotor.
                // Otherwise electric heat is added ahead of the condenser.
                if (i_tabell_start < 9 || kylberakning_indata.elvarme == false || kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T - kylberakning_indata.Delta_T_sakerhet > kylberakning_indata.T_elvarme_max)
                {
                    kylberakning_resultat[i_tabell_start].Kondensordata.T = berakna_rotor.Rotorresultat.T_tilluft_nedstroms_rotor;
                    kylberakning_resultat[i_tabell_start].Kondensordata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i_tabell_start].Kondensordata.T,
                            kylberakning_resultat[i_tabell_start].Kondensordata.x);
                }
                else
                {
                    // Cleared first, so if no start condition holds, the value that reaches the
                    // averaging below is zero.
                    kylberakning_resultat[i_tabell_start].P_elbatteri = 0.0;
                    // The index i-2 is valid here because this branch runs only from iteration 9
                    // on.
                    if ((kylberakning_resultat[i_tabell_start - 1].Kompressordata.f >= kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_1.f_max_aggregat - 3.0
                            || kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Krets_1.T_forangning < kylberakning_indata.T_forangning_min + 0.1)
                            && kylberakning_resultat[i_tabell_start - 1].Kompressordata.n_aktiva_kretsar == kylberakning_indata.n_kretsar)
                    {
                        // Starts electric heat when the previous step ran all configured circuits
                        // and was near its limit: frequency within 3 of f_max_aggregat, for
                        // example 87 or more with a maximum of 90, or circuit 1 evaporating within
                        // 0.1 of the minimum.
                        start_klart = true;
                    }
                    else if (kylberakning_resultat[i_tabell_start - 2].P_elbatteri > 0.8 * kylberakning_indata.P_elbatteri_max
                            && kylberakning_resultat[i_tabell_start - 1].P_elbatteri > 0.8 * kylberakning_indata.P_elbatteri_max) //Om det r mycket eltillskott tredje gngen i rad s hjps kompressorn t
                    {
                        // Also starts when both of the previous two steps used more than 80% of
                        // the heater maximum, for example above 8 with a P_elbatteri_max of 10.
                        start_klart = true;
                    }
                    if (start_klart == true)
                    {
                        // The electric power requested is the enthalpy gap to the target minus the
                        // previous step's compressor heat. It is raised by 20% when the last two
                        // steps both fell more than 0.1 short.
                        kylberakning_resultat[i_tabell_start].P_elbatteri = kylberakning_resultat[i_tabell_start].Kondensordata.m_torr * (kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.h - kylberakning_resultat[i_tabell_start - 1].Elbatteridata.h) - kylberakning_resultat[i_tabell_start - 1].Kompressordata.P_varme;
                        if (kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T - T_tilluft_clearning > kylberakning_resultat[i_tabell_start - 2].Tilluftsdata_erhallen.T
                            && kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.T - T_tilluft_clearning > kylberakning_resultat[i_tabell_start - 1].Tilluftsdata_erhallen.T) //om temperaturen inte ser sig ndra ka eltillskottet
                        {
                            // For example, an m_torr of 1.2 and an enthalpy gap of 5 give 6; minus
                            // 4 of compressor heat this is 2, and two short steps in a row raise
                            // it to 2.4.
                            kylberakning_resultat[i_tabell_start].P_elbatteri = kylberakning_resultat[i_tabell_start].P_elbatteri * 1.2;
                        }
                        // Tells the compressor calculation to force circuit 1 whenever electric
                        // heat is requested; the flag was cleared at the top of the iteration.
                        Kompressorberakningsindata.Krets_1_forcerad = true;
                    }
                    // The value is averaged with the previous step to damp swings, then clamped to
                    // the range 0 to P_elbatteri_max.
                    kylberakning_resultat[i_tabell_start].P_elbatteri = (kylberakning_resultat[i_tabell_start - 1].P_elbatteri + kylberakning_resultat[i_tabell_start].P_elbatteri) / 2.0;
                    if (kylberakning_resultat[i_tabell_start].P_elbatteri > kylberakning_indata.P_elbatteri_max)
                    {
                        kylberakning_resultat[i_tabell_start].P_elbatteri = kylberakning_indata.P_elbatteri_max;
                    }
                    else if (kylberakning_resultat[i_tabell_start].P_elbatteri < 0.0)
                    {
                        kylberakning_resultat[i_tabell_start].P_elbatteri = 0.0;
                    }
                    // Electric heat raises enthalpy by P/m_torr. For example, 2 kW at 1.2 kg/s
                    // adds about 1.67 kJ/kg.
                    kylberakning_resultat[i_tabell_start].Kondensordata.h = kylberakning_resultat[i_tabell_start].P_elbatteri / kylberakning_resultat[i_tabell_start].Kondensordata.m_torr + kylberakning_resultat[i_tabell_start].Elbatteridata.h;
                    // Temperature follows from the heated enthalpy at unchanged humidity.
                    kylberakning_resultat[i_tabell_start].Kondensordata.T = airData.calcEnthalpyAndHumidityToTemp(kylberakning_resultat[i_tabell_start].Kondensordata.h, kylberakning_resultat[i_tabell_start].Kondensordata.x);
                }
                // RH and density are taken from the temperature before the averaging below, which
                // changes only h.
                kylberakning_resultat[i_tabell_start].Kondensordata.RH = airData.calcRelHumidity(kylberakning_resultat[i_tabell_start].Kondensordata.T, kylberakning_resultat[i_tabell_start].Kondensordata.x);
                kylberakning_resultat[i_tabell_start].Kondensordata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Kondensordata.T, kylberakning_resultat[i_tabell_start].Kondensordata.x);
                if (i_tabell_start > 9)
                {
                    // After iteration 9, condenser inlet enthalpy is a 3-step moving average that
                    // damps oscillation.
                    kylberakning_resultat[i_tabell_start].Kondensordata.h = (kylberakning_resultat[i_tabell_start - 2].Kondensordata.h + kylberakning_resultat[i_tabell_start - 1].Kondensordata.h + kylberakning_resultat[i_tabell_start].Kondensordata.h) / 3.0;
                }
                // Volume flows use that density, so they are also based on the unaveraged
                // temperature.
                kylberakning_resultat[i_tabell_start].Kondensordata.V = kylberakning_resultat[i_tabell_start].Kondensordata.m / kylberakning_resultat[i_tabell_start].Kondensordata.rho;
                kylberakning_resultat[i_tabell_start].Kondensordata.V_rho_12 = kylberakning_resultat[i_tabell_start].Kondensordata.m / 1.2;

                if (i_tabell_start == 0)
                {
                    // Every circuit starts from the same input start temperatures and hot-gas
                    // superheat.
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_forangning_Krets_1 = kylberakning_indata.T_forangning_start;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_forangning_Krets_2 = kylberakning_indata.T_forangning_start;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_forangning_Krets_3 = kylberakning_indata.T_forangning_start;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_1 = kylberakning_indata.T_kondensering_start;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_2 = kylberakning_indata.T_kondensering_start;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_3 = kylberakning_indata.T_kondensering_start;
                    kylberakning_resultat[i_tabell_start].Kondensordata.Delta_T_hetgasoverhettning_Krets_1 = kylberakning_indata.Delta_T_hetgasoverhettning_start;
                    kylberakning_resultat[i_tabell_start].Kondensordata.Delta_T_hetgasoverhettning_Krets_2 = kylberakning_indata.Delta_T_hetgasoverhettning_start;
                    kylberakning_resultat[i_tabell_start].Kondensordata.Delta_T_hetgasoverhettning_Krets_3 = kylberakning_indata.Delta_T_hetgasoverhettning_start;
                }
                else
                {
                    // Later iterations carry the previous entry's values forward: evaporating
                    // temperatures from its evaporator, condensing temperatures from its condenser
                    // and superheat from its hot-gas result.
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_forangning_Krets_1 = kylberakning_resultat[i_tabell_start - 1].Forangardata.T_forangning_Krets_1;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_forangning_Krets_2 = kylberakning_resultat[i_tabell_start - 1].Forangardata.T_forangning_Krets_2;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_forangning_Krets_3 = kylberakning_resultat[i_tabell_start - 1].Forangardata.T_forangning_Krets_3;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_1 = kylberakning_resultat[i_tabell_start - 1].Kondensordata.T_kondensering_Krets_1;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_2 = kylberakning_resultat[i_tabell_start - 1].Kondensordata.T_kondensering_Krets_2;
                    kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_3 = kylberakning_resultat[i_tabell_start - 1].Kondensordata.T_kondensering_Krets_3;
                    kylberakning_resultat[i_tabell_start].Kondensordata.Delta_T_hetgasoverhettning_Krets_1 = kylberakning_resultat[i_tabell_start - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_1;
                    kylberakning_resultat[i_tabell_start].Kondensordata.Delta_T_hetgasoverhettning_Krets_2 = kylberakning_resultat[i_tabell_start - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_2;
                    kylberakning_resultat[i_tabell_start].Kondensordata.Delta_T_hetgasoverhettning_Krets_3 = kylberakning_resultat[i_tabell_start - 1].Hetgasdata.Delta_T_hetgasoverhettning_Krets_3;
                    // The condenser limits are the compressor cooling limits times (1 + 1/COP),
                    // which is cooling plus compressor work. For example, 10 kW at COP 4 gives
                    // 12.5 kW.
                    kylberakning_resultat[i_tabell_start].Kondensordata.P_min_Krets_1 = kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_1.P_kyla_min * (1.0 + 1.0 / kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_1.COP_kyla_min);
                    // Only circuit 1 gets a lower limit; circuits 2 and 3 get upper limits only.
                    kylberakning_resultat[i_tabell_start].Kondensordata.P_max_Krets_1 = kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_1.P_kyla_max * (1.0 + 1.0 / kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_1.COP_kyla_max);
                    kylberakning_resultat[i_tabell_start].Kondensordata.P_max_Krets_2 = kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_2.P_kyla_max * (1.0 + 1.0 / kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_2.COP_kyla_max);
                    kylberakning_resultat[i_tabell_start].Kondensordata.P_max_Krets_3 = kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_3.P_kyla_max * (1.0 + 1.0 / kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_3.COP_kyla_max);
                    // klart can only be true from index 18 on, so index i-2 always exists here;
                    // the average includes values of earlier entries that were already averaged.
                    if (i_tabell_start > 1 & klart)
                    {
                        kylberakning_resultat[i_tabell_start].Kondensordata.P_max_Krets_2 = (kylberakning_resultat[i_tabell_start - 2].Kondensordata.P_max_Krets_2 + kylberakning_resultat[i_tabell_start - 1].Kondensordata.P_max_Krets_2 + kylberakning_resultat[i_tabell_start].Kondensordata.P_max_Krets_2) / 3.0;
                        kylberakning_resultat[i_tabell_start].Kondensordata.P_max_Krets_3 = (kylberakning_resultat[i_tabell_start - 2].Kondensordata.P_max_Krets_3 + kylberakning_resultat[i_tabell_start - 1].Kondensordata.P_max_Krets_3 + kylberakning_resultat[i_tabell_start].Kondensordata.P_max_Krets_3) / 3.0;
                    }
                }
                if (i_tabell_start < 3)
                {
                    // For the first three iterations only 5% of the demand is requested, so the
                    // iteration starts gently.
                    kylberakning_resultat[i_tabell_start].Kondensordata.P_onskad = 0.05 * kylberakning_resultat[i_tabell_start].Kondensordata.m_torr * (kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.h
                                    - kylberakning_resultat[i_tabell_start].Kondensordata.h);
                }
                else
                {
                    // For example, 1.2 kg/s of dry air and a 5 kJ/kg gap give 6; in the first
                    // three iterations the same gap asks for 0.3.
                    kylberakning_resultat[i_tabell_start].Kondensordata.P_onskad = kylberakning_resultat[i_tabell_start].Kondensordata.m_torr * (kylberakning_resultat[i_tabell_start].Tilluftsdata_onskad.h
                                    - kylberakning_resultat[i_tabell_start].Kondensordata.h);
                }
                // A negative demand is replaced by a small positive 0.1.
                if (kylberakning_resultat[i_tabell_start].Kondensordata.P_onskad < 0.0)
                {
                    kylberakning_resultat[i_tabell_start].Kondensordata.P_onskad = 0.1;
                }
                try
                {
                    if (i_tabell_start == 0)
                    {
                        // The condenser is also computed through batteriiteration_forangare; the
                        // false argument selects condenser mode.
                        batteriiteration_kondensor = Batterimodul.batteriiteration_forangare(kylberakning_resultat[i_tabell_start].Kondensordata, kylberakning_indata, 1, false);
                    }
                    else
                    {
                        // From the second iteration on, the circuit count comes from the previous
                        // entry's n_onskat_antal_kretsar, which is set to this run's n_kretsar
                        // after every compressor call, so here it equals n_kretsar.
                        batteriiteration_kondensor = Batterimodul.batteriiteration_forangare(kylberakning_resultat[i_tabell_start].Kondensordata, kylberakning_indata, kylberakning_resultat[i_tabell_start - 1].Kompressordata.n_onskat_antal_kretsar, false);
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
                // The coil result reports condensing temperatures under the same field name the
                // evaporator uses; they feed the evaporator run below and seed the next iteration.
                kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_1 = batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_2 = batteriiteration_kondensor.Krets_2.T_forangning_kondensering;
                kylberakning_resultat[i_tabell_start].Kondensordata.T_kondensering_Krets_3 = batteriiteration_kondensor.Krets_3.T_forangning_kondensering;
                kylberakning_resultat[i_tabell_start].Kondensordata.P_erhallen = batteriiteration_kondensor.Totalt.P_batteri;
                // The full summary is kept; the outer method reads its coil codes and condensing
                // temperatures for the status checks.
                kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning = batteriiteration_kondensor;
                kylberakning_resultat[i_tabell_start].Forangardata.kondensorberakning = false;
                kylberakning_resultat[i_tabell_start].Forangardata.batterikod = kylberakning_indata.Forangare;
                // The evaporator inlet is the extract air, and its outlet becomes the extract
                // state entering the rotor in the next iteration, so on the extract side the
                // evaporator comes before the rotor.
                kylberakning_resultat[i_tabell_start].Forangardata.T = kylberakning_resultat[i_tabell_start].Franluftsdata.T;
                kylberakning_resultat[i_tabell_start].Forangardata.x_mattad = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i_tabell_start].Forangardata.T, 1.0);
                kylberakning_resultat[i_tabell_start].Forangardata.x = kylberakning_resultat[i_tabell_start].Franluftsdata.x;
                kylberakning_resultat[i_tabell_start].Forangardata.RH = airData.calcRelHumidity(kylberakning_resultat[i_tabell_start].Forangardata.T, kylberakning_resultat[i_tabell_start].Forangardata.x);
                kylberakning_resultat[i_tabell_start].Forangardata.h = airData.calcTempAndHumidityToEnthalpy(kylberakning_resultat[i_tabell_start].Forangardata.T, kylberakning_resultat[i_tabell_start].Forangardata.x);
                kylberakning_resultat[i_tabell_start].Forangardata.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Forangardata.T, kylberakning_resultat[i_tabell_start].Forangardata.x);
                kylberakning_resultat[i_tabell_start].Forangardata.m_torr = kylberakning_resultat[i_tabell_start].Franluftsdata.m_torr;
                kylberakning_resultat[i_tabell_start].Forangardata.m = kylberakning_resultat[i_tabell_start].Franluftsdata.m_torr * (1.0 + kylberakning_resultat[i_tabell_start].Franluftsdata.x);
                kylberakning_resultat[i_tabell_start].Forangardata.V = kylberakning_resultat[i_tabell_start].Forangardata.m / kylberakning_resultat[i_tabell_start].Forangardata.rho;
                kylberakning_resultat[i_tabell_start].Forangardata.V_rho_12 = kylberakning_resultat[i_tabell_start].Franluftsdata.V_rho_12;
                kylberakning_resultat[i_tabell_start].Forangardata.Delta_T_hetgasoverhettning = 1000.0;
                kylberakning_resultat[i_tabell_start].Forangardata.Delta_T_overhettning = kylberakning_indata.Delta_T_overhettning;
                kylberakning_resultat[i_tabell_start].Forangardata.Delta_T_underkylning = kylberakning_indata.Delta_T_underkylning;
                // The evaporator gets this iteration's condensing temperatures, so the condenser
                // run must come first.
                kylberakning_resultat[i_tabell_start].Forangardata.T_kondensering_Krets_1 = batteriiteration_kondensor.Krets_1.T_forangning_kondensering;
                kylberakning_resultat[i_tabell_start].Forangardata.T_kondensering_Krets_2 = batteriiteration_kondensor.Krets_2.T_forangning_kondensering;
                kylberakning_resultat[i_tabell_start].Forangardata.T_kondensering_Krets_3 = batteriiteration_kondensor.Krets_3.T_forangning_kondensering;
                kylberakning_resultat[i_tabell_start].Forangardata.Delta_T_hetgasoverhettning_Krets_1 = 1000.0;
                kylberakning_resultat[i_tabell_start].Forangardata.Delta_T_hetgasoverhettning_Krets_2 = 1000.0;
                kylberakning_resultat[i_tabell_start].Forangardata.Delta_T_hetgasoverhettning_Krets_3 = 1000.0;

                // Iterations 0 and 1 ask the evaporator for the condenser demand itself. Later
                // iterations scale the condenser heat, for example 10 at a COP_varme of 4 and a
                // COP_kyla of 3 gives 7.5.
                if (i_tabell_start < 2)
                {
                    kylberakning_resultat[i_tabell_start].Forangardata.P_onskad = kylberakning_resultat[i_tabell_start].Kondensordata.P_onskad;
                }
                else
                {
                    // The evaporator demand is the condenser heat scaled by COP_kyla/COP_varme
                    // from the previous step.
                    kylberakning_resultat[i_tabell_start].Forangardata.P_onskad = kylberakning_resultat[i_tabell_start].Kondensordata.P_erhallen / kylberakning_resultat[i_tabell_start - 1].Kompressordata.COP_varme * kylberakning_resultat[i_tabell_start - 1].Kompressordata.COP_kyla;
                    if (kylberakning_resultat[i_tabell_start].P_elbatteri != 0.0) //om det r eltillskott s r p_onskad = frn kondensorbatteriets effekt. Viktigt att ta ett genomsnitt under iterationen
                    {
                        // This needs index i-2, which exists because this branch starts at
                        // iteration 2; the average mixes in values of earlier entries that were
                        // already averaged.
                        kylberakning_resultat[i_tabell_start].Forangardata.P_onskad = (kylberakning_resultat[i_tabell_start - 2].Forangardata.P_onskad + kylberakning_resultat[i_tabell_start - 1].Forangardata.P_onskad + kylberakning_resultat[i_tabell_start].Forangardata.P_onskad) / 3.0;
                    }
                }
                // Unlike the condenser temperatures, which carry forward, the evaporating
                // temperatures restart from the input start value in every iteration.
                kylberakning_resultat[i_tabell_start].Forangardata.T_forangning_Krets_1 = kylberakning_indata.T_forangning_start;
                kylberakning_resultat[i_tabell_start].Forangardata.T_forangning_Krets_2 = kylberakning_indata.T_forangning_start;
                kylberakning_resultat[i_tabell_start].Forangardata.T_forangning_Krets_3 = kylberakning_indata.T_forangning_start;
                if (i_tabell_start > 0)
                {
                    // Evaporator limits are the previous compressor cooling limits taken directly,
                    // without the compressor work that is added on the condenser side.
                    kylberakning_resultat[i_tabell_start].Forangardata.P_min_Krets_1 = kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_1.P_kyla_min;
                    kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_1 = kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_1.P_kyla_max;
                    kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_2 = kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_2.P_kyla_max;
                    kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_3 = kylberakning_resultat[i_tabell_start - 1].Kompressordata.Krets_3.P_kyla_max;
                    // When klart holds, the two-step averaging from index 60 never runs, since it
                    // sits in the else branch.
                    if (i_tabell_start > 1 & klart)
                    {
                        kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_2 = (kylberakning_resultat[i_tabell_start - 2].Forangardata.P_max_Krets_2 + kylberakning_resultat[i_tabell_start - 1].Forangardata.P_max_Krets_2 + kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_2) / 3.0;
                        kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_3 = (kylberakning_resultat[i_tabell_start - 2].Forangardata.P_max_Krets_3 + kylberakning_resultat[i_tabell_start - 1].Forangardata.P_max_Krets_3 + kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_3) / 3.0;
                    }
                    else if (i_tabell_start > 59)
                    {
                        kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_1 = (kylberakning_resultat[i_tabell_start - 1].Forangardata.P_max_Krets_1 + kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_1) / 2.0;

                        kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_2 = (kylberakning_resultat[i_tabell_start - 1].Forangardata.P_max_Krets_2 + kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_2) / 2.0;

                        kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_3 = (kylberakning_resultat[i_tabell_start - 1].Forangardata.P_max_Krets_3 + kylberakning_resultat[i_tabell_start].Forangardata.P_max_Krets_3) / 2.0;
                    }
                }

                try
                {
                    if (i_tabell_start == 0)
                    {
                        // The first iteration runs the evaporator with one circuit.
                        batteriiteration_forangare = Batterimodul.batteriiteration_forangare(kylberakning_resultat[i_tabell_start].Forangardata, kylberakning_indata, 1, true);
                    }
                    else
                    {
                        batteriiteration_forangare = Batterimodul.batteriiteration_forangare(kylberakning_resultat[i_tabell_start].Forangardata, kylberakning_indata, kylberakning_resultat[i_tabell_start - 1].Kompressordata.n_onskat_antal_kretsar, true);
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
                // P_erhallen is the evaporator coil total; it caps the compressor demand below and
                // enters n_avbrott.
                kylberakning_resultat[i_tabell_start].Forangardata.P_erhallen = batteriiteration_forangare.Totalt.P_batteri;
                kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning = batteriiteration_forangare;
                // This method writes P_elbatteri only from index 9 on, and in those iterations the
                // previous entry exists.
                if (kylberakning_resultat[i_tabell_start].P_elbatteri > 0.0)
                {
                    // While electric heat is on, evaporating temperatures are averaged with the
                    // previous step to damp oscillation.
                    kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_1.T_forangning = (kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Krets_1.T_forangning
                                                                                                                            + kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_1.T_forangning)
                                                                                                                        / 2.0;
                    kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_2.T_forangning = (kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Krets_2.T_forangning
                                                                                                                            + kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_2.T_forangning)
                                                                                                                        / 2.0;
                    kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_3.T_forangning = (kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Krets_3.T_forangning
                                                                                                                            + kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_3.T_forangning)
                                                                                                                        / 2.0;
                    kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Samtliga_kretsar.T_forangning = (kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Samtliga_kretsar.T_forangning
                                                                                                                                      + kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Samtliga_kretsar.T_forangning)
                                                                                                                                  / 2.0;
                    kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Totalt.T_forangning = (kylberakning_resultat[i_tabell_start - 1].Forangardata.Batterisammanstallning.Totalt.T_forangning
                                                                                                                            + kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Totalt.T_forangning)
                                                                                                                        / 2.0;
                }
                kylberakning_resultat[i_tabell_start].Forangardata.T_forangning_Krets_1 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_1.T_forangning;
                kylberakning_resultat[i_tabell_start].Forangardata.T_forangning_Krets_2 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_2.T_forangning;
                kylberakning_resultat[i_tabell_start].Forangardata.T_forangning_Krets_3 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_3.T_forangning;

                // The compressor demand is the smaller of the evaporator's reached and wanted power.
                if (kylberakning_resultat[i_tabell_start].Forangardata.P_erhallen < kylberakning_resultat[i_tabell_start].Forangardata.P_onskad)
                {
                    // For example, 7.5 wanted and 7.0 reached at the coil give a compressor demand
                    // of 7.0.
                    Kompressorberakningsindata.P_kyla_onskad = kylberakning_resultat[i_tabell_start].Forangardata.P_erhallen;
                }
                else
                {
                    Kompressorberakningsindata.P_kyla_onskad = kylberakning_resultat[i_tabell_start].Forangardata.P_onskad;
                }
                if (i_tabell_start == 0)
                {
                    // The first iteration passes the coil temperatures without a drop, since there
                    // is no earlier compressor frequency yet.
                    Kompressorberakningsindata.T_forangning_Krets_1 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_1.T_forangning;
                    Kompressorberakningsindata.T_forangning_Krets_2 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_2.T_forangning;
                    Kompressorberakningsindata.T_forangning_Krets_3 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_3.T_forangning;
                }
                else
                {
                    // The circuit 1 temperature drop is scaled by (f/f_max)^0.6. For example, at
                    // half frequency the drop is about 0.66 of Delta_T_forangning.
                    Kompressorberakningsindata.T_forangning_Krets_1 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_1.T_forangning
                                                                       - kylberakning_indata.Delta_T_forangning * System.Math.Pow(kylberakning_resultat[i_tabell_start - 1].Kompressordata.f / Kompressorberakningsindata.Krets_1.f_max, 0.6);
                    // Circuits 2 and 3 take the full Delta_T_forangning, whatever the frequency.
                    Kompressorberakningsindata.T_forangning_Krets_2 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_2.T_forangning - kylberakning_indata.Delta_T_forangning;
                    Kompressorberakningsindata.T_forangning_Krets_3 = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_3.T_forangning - kylberakning_indata.Delta_T_forangning;
                }
                // Condensing temperatures come from this iteration's condenser run without any
                // adjustment.
                Kompressorberakningsindata.T_kondensering_Krets_1 = kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering;
                Kompressorberakningsindata.T_kondensering_Krets_2 = kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_2.T_kondensering;
                Kompressorberakningsindata.T_kondensering_Krets_3 = kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_3.T_kondensering;
                if (i_tabell_start == 0)
                {
                    // One active circuit on the first iteration.
                    Kompressorberakningsindata.n_aktiva_kretsar = 1;
                }
                else
                {
                    // From the second iteration on, this is the previous entry's requested count,
                    // which equals n_kretsar of this run.
                    Kompressorberakningsindata.n_aktiva_kretsar = kylberakning_resultat[i_tabell_start - 1].Kompressordata.n_onskat_antal_kretsar;
                }
                // If the compressor calculation throws, the calculation stops with that exception.
                try
                {
                    // Replaces the whole compressor record of the entry; the fields set just after
                    // it are added on top of the returned record.
                    kylberakning_resultat[i_tabell_start].Kompressordata = Kompressormodul.kompressorberakning(Kompressorberakningsindata, kylberakning_indata);
                }
                catch (Exception ex)
                {
                    throw;
                }
                kylberakning_resultat[i_tabell_start].Kompressordata.P_el_inklusive_elbatteri = kylberakning_resultat[i_tabell_start].Kompressordata.P_el + kylberakning_resultat[i_tabell_start].P_elbatteri;
                // For example, 9 of cooling with 3 of compressor power and 1 from the heater gives
                // 9 / 4 = 2.25, and the heating COP including the heater is then 3.25.
                kylberakning_resultat[i_tabell_start].Kompressordata.COP_kyla_inklusive_elbatteri = kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla / kylberakning_resultat[i_tabell_start].Kompressordata.P_el_inklusive_elbatteri;
                kylberakning_resultat[i_tabell_start].Kompressordata.COP_varme_inklusive_elbatteri = kylberakning_resultat[i_tabell_start].Kompressordata.COP_kyla_inklusive_elbatteri + 1.0;
                // Written after the compressor call so that the next iteration's coil runs and
                // compressor call read this run's circuit count.
                kylberakning_resultat[i_tabell_start].Kompressordata.n_onskat_antal_kretsar = n_kretsar;
                // Supply enthalpy is the condenser inlet enthalpy plus compressor heat divided by
                // the dry mass flow.
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.h = kylberakning_resultat[i_tabell_start].Kompressordata.P_varme / kylberakning_resultat[i_tabell_start].Kondensordata.m_torr
                                + kylberakning_resultat[i_tabell_start].Kondensordata.h;
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x = kylberakning_resultat[i_tabell_start].Kondensordata.x;
                // For example, 6 of compressor heat over 1.2 kg/s of dry air raises enthalpy by 5
                // kJ/kg, and the temperature follows from that enthalpy at unchanged humidity.
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.T = airData.calcEnthalpyAndHumidityToTemp(kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.h,
                                                                                   kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x);
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.T, 1.0);
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.RH = airData.calcRelHumidity(kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.T, kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x);
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.T, kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x);
                // Supply flows equal the condenser flows, since the condenser does not change the
                // dry mass.
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m_torr = kylberakning_resultat[i_tabell_start].Kondensordata.m_torr;
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m_torr
                                * (1.0 + kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x);
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.V = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m / kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.rho;
                kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.V_rho_12 = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m / 1.2;

                // Takes P_kyla minus the heater power over the dry flow, added to the condenser
                // inlet enthalpy; the result feeds the supply-side temperature efficiency below.
                kylberakning_resultat[i_tabell_start].T_tilluft_exklusive_el = airData.calcEnthalpyAndHumidityToTemp(
                    ((kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla - kylberakning_resultat[i_tabell_start].P_elbatteri) / kylberakning_resultat[i_tabell_start].Kondensordata.m_torr
                                                                                          + kylberakning_resultat[i_tabell_start].Kondensordata.h), kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.x);

                // A zero evaporator total temperature is treated as no coil result, and the state
                // is estimated from the minimum outlet temperature and n_forangning instead.
                if (batteriiteration_forangare.Totalt.T == 0.0)
                {
                    // Enthalpy drops by the cooling over the dry flow, for example 6 over 1.2
                    // gives 5 kJ/kg. Humidity is the saturated value at the minimum outlet
                    // temperature times n_forangning, and the temperature follows from both.
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.h = kylberakning_resultat[i_tabell_start].Forangardata.h - kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla / kylberakning_resultat[i_tabell_start].Forangardata.m_torr;
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x_mattad_luft = airData.calcRhAndTempToAbsHumidity(kylberakning_indata.T_nedstroms_forangare_min_varmepump, 1.0);
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x_mattad_luft * kylberakning_indata.n_forangning;
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T = airData.calcEnthalpyAndHumidityToTemp(kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.h, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                }
                else
                {
                    // Otherwise the outlet state comes whole from Lyftkylningsmodul; in both cases
                    // RH, density and flows are then recomputed below.
                    kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data = Lyftkylningsmodul.nedstroms_forangare(kylberakning_resultat[i_tabell_start].Forangardata, kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla, kylberakning_indata);
                }
                // This outlet state is what the next iteration takes as the extract air entering
                // the rotor.
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.RH = airData.calcRelHumidity(kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.rho = airData.calcTempAndHumidityToDensity(kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.T, kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m_torr = kylberakning_resultat[i_tabell_start].Franluftsdata.m_torr;
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m_torr
                                * (1.0 + kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x);
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.V = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m / kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.rho;
                kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.V_rho_12 = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m / 1.2;

                // Condensate is counted only when inlet humidity is above the humidity of the
                // outlet air at its limit. The 1000*3600 factor turns kg/s into litres per hour
                // when rho_vatten is in kg/m3.
                if (kylberakning_resultat[i_tabell_start].Forangardata.x > kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x_mattad_luft * kylberakning_indata.n_forangning)
                {
                    // For example, 1.0 kg/s of dry air and a humidity drop of 0.002 give 1.0 *
                    // 0.002 * 1000 * 3600 / 1000 = 7.2 with a rho_vatten of 1000; the latent power
                    // uses the same drop times h_avdunstning.
                    kylberakning_resultat[i_tabell_start].P_kyla_latent = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m_torr
                                    * (kylberakning_resultat[i_tabell_start].Forangardata.x - kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x) * kylberakning_indata.h_avdunstning;
                    kylberakning_resultat[i_tabell_start].V_vatten = kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.m_torr
                                    * (kylberakning_resultat[i_tabell_start].Forangardata.x - kylberakning_resultat[i_tabell_start].Franluft_uppstroms_rotor_data.x) * 1000.0 * 3600.0 / kylberakning_indata.rho_vatten;
                }
                else
                {
                    kylberakning_resultat[i_tabell_start].P_kyla_latent = 0.0;
                    kylberakning_resultat[i_tabell_start].V_vatten = 0.0;
                }
                // Sensible cooling is the rest of the compressor cooling after the latent part,
                // which is zero when no condensate forms.
                kylberakning_resultat[i_tabell_start].P_kyla_sensibel = kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla - kylberakning_resultat[i_tabell_start].P_kyla_latent;


                // Each circuit's hot-gas input pairs its evaporating and condensing temperatures
                // from this iteration's coil runs with its compressor cooling and electric power.
                Hetgasberakningsindata.Krets_1.T_forangning = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_1.T_forangning;
                Hetgasberakningsindata.Krets_1.T_kondensering = kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_1.T_kondensering;
                Hetgasberakningsindata.Krets_1.P_kyla = kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla_Krets_1;
                Hetgasberakningsindata.Krets_1.P_el = kylberakning_resultat[i_tabell_start].Kompressordata.P_el_Krets_1;
                Hetgasberakningsindata.Krets_2.T_forangning = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_2.T_forangning;
                Hetgasberakningsindata.Krets_2.T_kondensering = kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_2.T_kondensering;
                Hetgasberakningsindata.Krets_2.P_kyla = kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla_Krets_2;
                Hetgasberakningsindata.Krets_2.P_el = kylberakning_resultat[i_tabell_start].Kompressordata.P_el_Krets_2;
                Hetgasberakningsindata.Krets_3.T_forangning = kylberakning_resultat[i_tabell_start].Forangardata.Batterisammanstallning.Krets_3.T_forangning;
                Hetgasberakningsindata.Krets_3.T_kondensering = kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_3.T_kondensering;
                Hetgasberakningsindata.Krets_3.P_kyla = kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla_Krets_3;
                Hetgasberakningsindata.Krets_3.P_el = kylberakning_resultat[i_tabell_start].Kompressordata.P_el_Krets_3;

                if (i_tabell_start == 0)
                {
                    // The first iteration uses one circuit; later ones use the active count
                    // returned by the compressor, not the requested one.
                    Hetgasberakning = Hetgasmodul.hetgasoverhettning_sammanstallning(Hetgasberakningsindata, kylberakning_indata, 1);
                }
                else
                {
                    Hetgasberakning = Hetgasmodul.hetgasoverhettning_sammanstallning(Hetgasberakningsindata, kylberakning_indata, kylberakning_resultat[i_tabell_start].Kompressordata.n_aktiva_kretsar);
                }
                // The stored superheats seed the next iteration's condenser input.
                kylberakning_resultat[i_tabell_start].Hetgasdata.Delta_T_hetgasoverhettning_Krets_1 = Hetgasberakning.Delta_T_hetgasoverhettning_Krets_1;
                kylberakning_resultat[i_tabell_start].Hetgasdata.Delta_T_hetgasoverhettning_Krets_2 = Hetgasberakning.Delta_T_hetgasoverhettning_Krets_2;
                kylberakning_resultat[i_tabell_start].Hetgasdata.Delta_T_hetgasoverhettning_Krets_3 = Hetgasberakning.Delta_T_hetgasoverhettning_Krets_3;
                // Only circuits 2 and 3 are written into the condenser summary; the circuit 1
                // entry keeps the coil result's value.
                kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_2.Delta_T_hetgasoverhettning = Hetgasberakning.Delta_T_hetgasoverhettning_Krets_2;
                kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_3.Delta_T_hetgasoverhettning = Hetgasberakning.Delta_T_hetgasoverhettning_Krets_3;

                //uteluft
                kylberakning_resultat[i_tabell_start].Uteluftsdata.m_torr = berakna_rotor.Rotorresultat.m_tilluft_uppstroms_rotor_torr;
                kylberakning_resultat[i_tabell_start].Uteluftsdata.m = kylberakning_resultat[i_tabell_start].Uteluftsdata.m_torr * (1.0 + kylberakning_resultat[i_tabell_start].Uteluftsdata.x);
                kylberakning_resultat[i_tabell_start].Uteluftsdata.V = kylberakning_resultat[i_tabell_start].Uteluftsdata.m / kylberakning_resultat[i_tabell_start].Uteluftsdata.rho;
                // For example, outdoor 0, extract 20 and a supply temperature without electric
                // heat of 15 give 0.75.
                kylberakning_resultat[i_tabell_start].eta_temperatur_total_tilluft = (kylberakning_resultat[i_tabell_start].T_tilluft_exklusive_el - kylberakning_resultat[i_tabell_start].Uteluftsdata.T)
                                / (kylberakning_resultat[i_tabell_start].Franluftsdata.T - kylberakning_resultat[i_tabell_start].Uteluftsdata.T);
                // Uses the rotor's
                // T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode over the same
                // extract-outdoor difference as the supply-side efficiency.
                kylberakning_resultat[i_tabell_start].eta_temperatur_total_franluft = (kylberakning_resultat[i_tabell_start].Franluftsdata.T - kylberakning_resultat[i_tabell_start].Rotordata.Rotorresultat.
                                T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode)
                                / (kylberakning_resultat[i_tabell_start].Franluftsdata.T - kylberakning_resultat[i_tabell_start].Uteluftsdata.T);

                // For example, 10 from the rotor plus 6 of compressor heat over 2 of compressor
                // power gives 8; heater power is not in the denominator.
                kylberakning_resultat[i_tabell_start].COP_total = (kylberakning_resultat[i_tabell_start].Rotordata.Rotorresultat.Q_tilluft_exklusive_lackageflode_och_renblasningsflode
                                + kylberakning_resultat[i_tabell_start].Kompressordata.P_varme) / kylberakning_resultat[i_tabell_start].Kompressordata.P_el;

                // Supply-side balance: the enthalpy flow of the supply minus the rotor's supply
                // heat, the heater power and the outdoor enthalpy flow.
                kylberakning_resultat[i_tabell_start].Q_varme_tilluft = kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.m_torr * kylberakning_resultat[i_tabell_start].Tilluftsdata_erhallen.h
                - kylberakning_resultat[i_tabell_start].Rotordata.Rotorresultat.Q_tilluft_total - kylberakning_resultat[i_tabell_start].P_elbatteri
                                - kylberakning_resultat[i_tabell_start].Uteluftsdata.m_torr * kylberakning_resultat[i_tabell_start].Uteluftsdata.h;
                // Extract-side balance: the extract enthalpy flow plus compressor power, minus the
                // rotor's extract heat and the exhaust enthalpy flow.
                kylberakning_resultat[i_tabell_start].Q_varme_franluft = kylberakning_resultat[i_tabell_start].Franluftsdata.m_torr * kylberakning_resultat[i_tabell_start].Franluftsdata.h
                                + kylberakning_resultat[i_tabell_start].Kompressordata.P_el - kylberakning_resultat[i_tabell_start].Rotordata.Rotorresultat.Q_franluft_total
                                - kylberakning_resultat[i_tabell_start].Avluftsdata.m_torr * kylberakning_resultat[i_tabell_start].Avluftsdata.h;
                // This is the relative mismatch between the supply-side and extract-side energy
                // balances; it is undefined when Q_varme_tilluft is 0.
                kylberakning_resultat[i_tabell_start].n_energiavbrott = System.Math.Abs(kylberakning_resultat[i_tabell_start].Q_varme_tilluft - kylberakning_resultat[i_tabell_start].Q_varme_franluft)
                                / kylberakning_resultat[i_tabell_start].Q_varme_tilluft;
                // Compares the evaporator coil with the compressor cooling; for example, 10
                // against 9.5 gives 0.5 / 9.5, about 0.053.
                kylberakning_resultat[i_tabell_start].n_avbrott = System.Math.Abs((kylberakning_resultat[i_tabell_start].Forangardata.P_erhallen - kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla)
                                / kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla);
                if (i_tabell_start >= 1)
                {
                    // Relative change in compressor cooling from the previous entry. Index 0 is
                    // not written, so it keeps whatever value the entry already held.
                    kylberakning_resultat[i_tabell_start].n_kompressoravbrott = System.Math.Abs((kylberakning_resultat[i_tabell_start - 1].Kompressordata.P_kyla - kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla) / kylberakning_resultat[i_tabell_start].Kompressordata.P_kyla);
                }
                // Compares circuit 1 compressor heat with circuit 1 condenser coil power, relative
                // to the compressor heat.
                kylberakning_resultat[i_tabell_start].n_kompressoravbrott_Krets_1 = System.Math.Abs(kylberakning_resultat[i_tabell_start].Kompressordata.P_varme_Krets_1
                                - kylberakning_resultat[i_tabell_start].Kondensordata.Batterisammanstallning.Krets_1.P_batteri) / kylberakning_resultat[i_tabell_start].Kompressordata.P_varme_Krets_1;
                // Convergence is checked only after n_antal_iterationer_min. It needs circuit 1
                // condenser agreement, then an evaporator or compressor criterion met two steps in
                // a row, then the energy criterion met two steps in a row.
                if (i_tabell_start > kylberakning_indata.n_antal_iterationer_min - 1)
                {
                    // The check reads the previous entry, so it needs an n_antal_iterationer_min
                    // of at least 1. The second alternative accepts a mismatch that has settled:
                    // with a criterion of 0.01, values of 0.03 and 0.0302 differ by about 0.0066
                    // relative, below 0.02.
                    if (kylberakning_resultat[i_tabell_start].n_kompressoravbrott_Krets_1 < kylberakning_indata.n_kompressoravbrottskriterie_Krets_1
                            || System.Math.Abs(kylberakning_resultat[i_tabell_start - 1].n_kompressoravbrott_Krets_1 - kylberakning_resultat[i_tabell_start].n_kompressoravbrott_Krets_1)
                             / kylberakning_resultat[i_tabell_start].n_kompressoravbrott_Krets_1 < 2.0 * kylberakning_indata.n_kompressoravbrottskriterie_Krets_1)
                    {
                        // & binds tighter than ||, so this reads as both n_avbrott values below
                        // their criterion, or both n_kompressoravbrott values below theirs.
                        if (kylberakning_resultat[i_tabell_start - 1].n_avbrott < kylberakning_indata.n_avbrottskriterie
                                & kylberakning_resultat[i_tabell_start].n_avbrott < kylberakning_indata.n_avbrottskriterie
                            || kylberakning_resultat[i_tabell_start - 1].n_kompressoravbrott < kylberakning_indata.n_kompressoravbrottskriterie
                                & kylberakning_resultat[i_tabell_start].n_kompressoravbrott < kylberakning_indata.n_kompressoravbrottskriterie)
                        {
                            // Both of the last two energy mismatches must be below the criterion
                            // that the outer method also uses for status 1.
                            if (kylberakning_resultat[i_tabell_start - 1].n_energiavbrott < kylberakning_indata.n_energiavbrottskriterie
                                    & kylberakning_resultat[i_tabell_start].n_energiavbrott < kylberakning_indata.n_energiavbrottskriterie)
                            {
                                // Ends the while loop after this iteration; the cap check below
                                // still runs first.
                                global_loop = true;
                            }
                        }
                    }
                }
                // Reaching the cap returns with length n_antal_iterationer_max, and the caller
                // reads that length as a failure.
                if (i_tabell_start >= kylberakning_indata.n_antal_iterationer_max - 1)
                {
                    // For example, with a cap of 100 the method returns after index 99 and leaves
                    // 100 entries, which the outer method reads as reaching the cap.
                    return;
                }
            }
        }
        /// <summary>
        /// Used by the outer method to prepare the input before the first sizing run.
        /// </summary>
        private Hamta_data Hamta_indata = new Hamta_data();
        /// <summary>
        /// Used by the outer method for the outdoor absolute humidity; Varmepumpsdimensionering
        /// uses its own local AirData.
        /// </summary>
        private AirData airData = new AirData();
    }
}
