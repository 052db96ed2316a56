/*
 * Works out the operating point of a heat pump with one to three compressor circuits from
 * per-circuit string tables of cooling capacity and COP over evaporation and condensing
 * temperature. kompressorinterpolationspunkter interpolates each table at the current
 * temperatures, giving circuit 1 four speed points and the other circuits only a max point.
 * kompressorberakning recommends a circuit count, runs circuits 2 and 3 at their max points and
 * asks circuit 1 for the rest through kompressorberakning_varvtalsstyrd. That method interpolates
 * frequency and COP between the speed points and may cut output to a condenser heat limit. Results
 * sit in instance fields that the calls overwrite and return.
 */
using System;
using System.Windows;

namespace VarmepumpsDLL
{
    class Kompressormodul
    {
        /// <summary>
        /// Result built and returned by kompressorberakning. Some branches fill it with a trial run
        /// at circuit 1's max before writing the totals into it.
        /// </summary>
        Kompressorberakning_resultat Kompressorberakning;
        /// <summary>
        /// Working result of kompressorberakning_varvtalsstyrd. Each call writes into it and
        /// returns it, and the nested call made for the condenser limit replaces it with its own
        /// result.
        /// </summary>
        Kompressorberakning_resultat Kompressorberakning_varvtalsstyrd;
        /// <summary>
        /// Set to the Kompressor passed to kompressorinterpolationspunkter, given the interpolated
        /// capacity and COP points, and returned.
        /// </summary>
        Kompressor Kompressorinterpolationspunkter;

        /// <summary>
        /// Beräkna kompressorns prestanda
        /// </summary>
        /// <param name="Kompressorindata">Indata som végs av beräkningen kompressorinterpolationspunke</param>
        /// <param name="Konstanter">Konstanter som járnt skickas med än sá lánge.</param>
        /// <returns>Svarar med en struktur innehállande informationen om kompressoreffekt, COP, varvtal mm.</returns>
        public Kompressorberakning_resultat kompressorberakning(Kompressorberakning_indata Kompressorindata, Indata Konstanter)
        {
            // Beräkna interpolationspunkter
            Kompressorindata.Krets_1 = kompressorinterpolationspunkter(Kompressorindata.Krets_1, Kompressorindata.T_forangning_Krets_1, Kompressorindata.T_kondensering_Krets_1, true, Konstanter, 1);

            // Circuit 1 is passed true and gets all four speed points. Circuits 2 and 3 are passed
            // false and get only their max point, which is the only data the code below reads from
            // them. Which circuits get points is decided by Konstanter.n_kretsar.
            if (Konstanter.n_kretsar >= 2) // Om värmepumpen har flera kretsar
            {
                Kompressorindata.Krets_2 = kompressorinterpolationspunkter(Kompressorindata.Krets_2, Kompressorindata.T_forangning_Krets_2, Kompressorindata.T_kondensering_Krets_2, false, Konstanter, 2);
            }
            if (Konstanter.n_kretsar == 3) // Om värmepumpen har flera kretsar
            {
                Kompressorindata.Krets_3 = kompressorinterpolationspunkter(Kompressorindata.Krets_3, Kompressorindata.T_forangning_Krets_3, Kompressorindata.T_kondensering_Krets_3, false, Konstanter, 3);
            }

            // Beräkna kompressorns prestanda beroende på antal kretsar i värmepumpen
            if (Kompressorindata.n_kretsar == 1)
            {
                // A forced circuit 1 is asked for its max cooling whatever the demand; otherwise
                // it is asked for the whole desired cooling.
                if (Kompressorindata.Krets_1_forcerad == true)
                {
                    Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.Krets_1.P_kyla_max;
                }
                else
                {
                    Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.P_kyla_onskad;
                }

                Kompressorberakning = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, false);
                Kompressorberakning.P_kyla_Krets_1 = Kompressorberakning.P_kyla;
                Kompressorberakning.COP_kyla_Krets_1 = Kompressorberakning.COP_kyla;
                // Heat equals cooling plus electric power. For example, P_kyla 10 and COP_kyla 4
                // give P_el 2.5, P_varme 12.5 and COP_varme 5.
                Kompressorberakning.P_varme_Krets_1 = Kompressorberakning.P_kyla_Krets_1 * (1 + 1 / Kompressorberakning.COP_kyla_Krets_1);
                Kompressorberakning.COP_varme_Krets_1 = Kompressorberakning.COP_kyla_Krets_1 + 1;
                Kompressorberakning.P_el_Krets_1 = Kompressorberakning.P_kyla_Krets_1 / Kompressorberakning.COP_kyla_Krets_1;
                Kompressorberakning.n_aktiva_kretsar = 1;
                Kompressorberakning.n_onskat_antal_kretsar = 1;
            }
            else // Om värmepumpen har flera kretsar
            {
                // This is the recommended count reported in the result. The operating point below
                // follows Kompressorindata.n_aktiva_kretsar instead.
                int n_onskat_antal_kretsar;
                if (Kompressorindata.n_kretsar == 2)
                {
                    // Above T_kondensering_max minus Delta_T_kondensering_max, circuit 1 at max
                    // may be cut back by the condenser heat limit inside
                    // kompressorberakning_varvtalsstyrd. Its actual output is therefore computed
                    // and compared with demand. Otherwise the table max is compared directly. Only
                    // output strictly above demand counts as one circuit being enough.
                    if (Kompressorindata.T_kondensering_Krets_1 > Konstanter.T_kondensering_max - Konstanter.Delta_T_kondensering_max)
                    {
                        Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.Krets_1.P_kyla_max;
                        Kompressorberakning = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, false);
                        if (Kompressorberakning.P_kyla > Kompressorindata.P_kyla_onskad)
                        {
                            n_onskat_antal_kretsar = 1;
                        }
                        else
                        {
                            n_onskat_antal_kretsar = 2;
                        }
                    }
                    else
                    {
                        if (Kompressorindata.Krets_1.P_kyla_max > Kompressorindata.P_kyla_onskad)
                        {
                            n_onskat_antal_kretsar = 1;
                        }
                        else
                        {
                            n_onskat_antal_kretsar = 2;
                        }
                    }

                    // One active circuit means circuit 1 alone is asked for the full demand, even
                    // if that exceeds its max.
                    if (Kompressorindata.n_aktiva_kretsar == 1)
                    {
                        Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.P_kyla_onskad;
                        Kompressorberakning = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, false);
                        Kompressorberakning.P_kyla_Krets_1 = Kompressorberakning.P_kyla;
                        Kompressorberakning.COP_kyla_Krets_1 = Kompressorberakning.COP_kyla;
                        Kompressorberakning.P_varme_Krets_1 = Kompressorberakning.P_kyla_Krets_1 * (1 + 1 / Kompressorberakning.COP_kyla_Krets_1);
                        Kompressorberakning.COP_varme_Krets_1 = Kompressorberakning.COP_kyla_Krets_1 + 1;
                        Kompressorberakning.P_el_Krets_1 = Kompressorberakning.P_kyla_Krets_1 / Kompressorberakning.COP_kyla_Krets_1;
                        Kompressorberakning.n_aktiva_kretsar = 1;
                    }
                    else
                    {
                        if (Kompressorindata.Krets_1_forcerad == true)
                        {
                            Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.Krets_1.P_kyla_max;
                        }
                        else
                        {
                            // Circuit 2 runs at full output, so circuit 1 is asked only for the
                            // remainder. For example, demand 14 with circuit 2 max 8 leaves 6. A
                            // remainder below circuit 1's min point is raised to that point by
                            // kompressorberakning_varvtalsstyrd, so the total then exceeds demand.
                            Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.P_kyla_onskad - Kompressorindata.Krets_2.P_kyla_max;
                        }

                        // Only the totals, f, the active count and the circuit-1 fields are
                        // written below; other fields of Kompressorberakning are not reset here.
                        Kompressorberakning_resultat Kompressorberakning_ny = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, false);
                        Kompressorberakning.P_kyla = Kompressorberakning_ny.P_kyla + Kompressorindata.Krets_2.P_kyla_max;
                        // The combined COP is total cooling over the sum of electric powers. For
                        // example, 6 at COP 3 (2) plus 8 at COP 4 (2) gives 14 / 4 = 3.5.
                        Kompressorberakning.COP_kyla = Kompressorberakning.P_kyla / ((Kompressorberakning_ny.P_kyla / Kompressorberakning_ny.COP_kyla) + (Kompressorindata.Krets_2.P_kyla_max / Kompressorindata.Krets_2.COP_kyla_max));
                        // The reported frequency is circuit 1's, since only circuit 1 is
                        // speed-controlled here.
                        Kompressorberakning.f = Kompressorberakning_ny.f;
                        Kompressorberakning.n_aktiva_kretsar = 2;

                        Kompressorberakning.P_kyla_Krets_1 = Kompressorberakning_ny.P_kyla;
                        Kompressorberakning.COP_kyla_Krets_1 = Kompressorberakning_ny.COP_kyla;
                        Kompressorberakning.P_varme_Krets_1 = Kompressorberakning.P_kyla_Krets_1 * (1 + 1 / Kompressorberakning.COP_kyla_Krets_1);
                        Kompressorberakning.COP_varme_Krets_1 = Kompressorberakning.COP_kyla_Krets_1 + 1;
                        Kompressorberakning.P_el_Krets_1 = Kompressorberakning.P_kyla_Krets_1 / Kompressorberakning.COP_kyla_Krets_1;
                    }
                    Kompressorberakning.n_onskat_antal_kretsar = n_onskat_antal_kretsar;
                }
                else
                {
                    // With three circuits the thresholds add up. With circuit 1 max 10 and circuit
                    // 2 max 8, a demand of 15 recommends two circuits and a demand of 20
                    // recommends three.
                    if (Kompressorindata.T_kondensering_Krets_1 > Konstanter.T_kondensering_max - Konstanter.Delta_T_kondensering_max)
                    {
                        Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.Krets_1.P_kyla_max;
                        Kompressorberakning = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, false);
                        if (Kompressorberakning.P_kyla > Kompressorindata.P_kyla_onskad)
                        {
                            n_onskat_antal_kretsar = 1;
                        }
                        else
                        {
                            if (Kompressorberakning.P_kyla + Kompressorindata.Krets_2.P_kyla_max > Kompressorindata.P_kyla_onskad)
                            {
                                n_onskat_antal_kretsar = 2;
                            }
                            else
                            {
                                n_onskat_antal_kretsar = 3;
                            }
                        }
                    }
                    else
                    {
                        if (Kompressorindata.Krets_1.P_kyla_max > Kompressorindata.P_kyla_onskad)
                        {
                            n_onskat_antal_kretsar = 1;
                        }
                        else
                        {
                            if (Kompressorindata.Krets_1.P_kyla_max + Kompressorindata.Krets_2.P_kyla_max > Kompressorindata.P_kyla_onskad)
                            {
                                n_onskat_antal_kretsar = 2;
                            }
                            else
                            {
                                n_onskat_antal_kretsar = 3;
                            }
                        }
                    }

                    if (Kompressorindata.n_aktiva_kretsar == 1)
                        {
                        Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.P_kyla_onskad;
                        Kompressorberakning = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, false);
                        Kompressorberakning.P_kyla_Krets_1 = Kompressorberakning.P_kyla;
                        Kompressorberakning.COP_kyla_Krets_1 = Kompressorberakning.COP_kyla;
                        Kompressorberakning.P_varme_Krets_1 = Kompressorberakning.P_kyla_Krets_1 * (1 + 1 / Kompressorberakning.COP_kyla_Krets_1);
                        Kompressorberakning.COP_varme_Krets_1 = Kompressorberakning.COP_kyla_Krets_1 + 1;
                        Kompressorberakning.P_el_Krets_1 = Kompressorberakning.P_kyla_Krets_1 / Kompressorberakning.COP_kyla_Krets_1;
                        Kompressorberakning.n_aktiva_kretsar = 1;
                    }
                    else
                    {
                        // With two of three active, circuit 1 covers the demand minus circuit 2's
                        // max; this branch has no forced-circuit case.
                        if (Kompressorindata.n_aktiva_kretsar == 2)
                        {
                            Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.P_kyla_onskad - Kompressorindata.Krets_2.P_kyla_max;
                            Kompressorberakning_resultat Kompressorberakning_ny = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, false);
                            Kompressorberakning.P_kyla = Kompressorberakning_ny.P_kyla + Kompressorindata.Krets_2.P_kyla_max;
                            Kompressorberakning.COP_kyla = Kompressorberakning.P_kyla / ((Kompressorberakning_ny.P_kyla / Kompressorberakning_ny.COP_kyla) + (Kompressorindata.Krets_2.P_kyla_max / Kompressorindata.Krets_2.COP_kyla_max));
                            Kompressorberakning.f = Kompressorberakning_ny.f;
                            Kompressorberakning.n_aktiva_kretsar = 2;

                            Kompressorberakning.P_kyla_Krets_1 = Kompressorberakning_ny.P_kyla;
                            Kompressorberakning.COP_kyla_Krets_1 = Kompressorberakning_ny.COP_kyla;
                            Kompressorberakning.P_varme_Krets_1 = Kompressorberakning.P_kyla_Krets_1 * (1 + 1 / Kompressorberakning.COP_kyla_Krets_1);
                            Kompressorberakning.COP_varme_Krets_1 = Kompressorberakning.COP_kyla_Krets_1 + 1;
                            Kompressorberakning.P_el_Krets_1 = Kompressorberakning.P_kyla_Krets_1 / Kompressorberakning.COP_kyla_Krets_1;
                        }
                        else
                        {
                            // Any active count other than 1 or 2 is computed as all three
                            // circuits.
                            if (Kompressorindata.Krets_1_forcerad == true)
                            {
                                Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.Krets_1.P_kyla_max;
                            }
                            else
                            {
                                Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.P_kyla_onskad - Kompressorindata.Krets_2.P_kyla_max - Kompressorindata.Krets_3.P_kyla_max;
                            }

                            Kompressorberakning_resultat Kompressorberakning_ny = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, false);
                            Kompressorberakning.P_kyla = Kompressorberakning_ny.P_kyla + Kompressorindata.Krets_2.P_kyla_max + Kompressorindata.Krets_3.P_kyla_max;
                            // Same combined COP as in the two-circuit case, extended by circuit
                            // 3's electric power.
                            Kompressorberakning.COP_kyla = Kompressorberakning.P_kyla / ((Kompressorberakning_ny.P_kyla / Kompressorberakning_ny.COP_kyla) + (Kompressorindata.Krets_2.P_kyla_max / Kompressorindata.Krets_2.COP_kyla_max) + (Kompressorindata.Krets_3.P_kyla_max / Kompressorindata.Krets_3.COP_kyla_max));
                            Kompressorberakning.f = Kompressorberakning_ny.f;
                            Kompressorberakning.n_aktiva_kretsar = 3;

                            Kompressorberakning.P_kyla_Krets_1 = Kompressorberakning_ny.P_kyla;
                            Kompressorberakning.COP_kyla_Krets_1 = Kompressorberakning_ny.COP_kyla;
                            Kompressorberakning.P_varme_Krets_1 = Kompressorberakning.P_kyla_Krets_1 * (1 + 1 / Kompressorberakning.COP_kyla_Krets_1);
                            Kompressorberakning.COP_varme_Krets_1 = Kompressorberakning.COP_kyla_Krets_1 + 1;
                            Kompressorberakning.P_el_Krets_1 = Kompressorberakning.P_kyla_Krets_1 / Kompressorberakning.COP_kyla_Krets_1;
                        }
                    }
                    Kompressorberakning.n_onskat_antal_kretsar = n_onskat_antal_kretsar;
                }
            }

            // COP_varme = COP_kyla + 1 follows from P_varme / P_el = (P_kyla + P_el) / P_el.
            Kompressorberakning.P_varme = Kompressorberakning.P_kyla + Kompressorberakning.P_kyla / Kompressorberakning.COP_kyla;
            Kompressorberakning.COP_varme = Kompressorberakning.COP_kyla + 1;
            Kompressorberakning.P_el = Kompressorberakning.P_kyla / Kompressorberakning.COP_kyla;

            // The per-circuit fields for circuits 2 and 3 come from their max points whenever the
            // unit has that circuit by Konstanter.n_kretsar, however many circuits are active.
            if (Konstanter.n_kretsar >= 2) // Om värmepumpen har flera kretsar
            {
                Kompressorberakning.P_kyla_Krets_2 = Kompressorindata.Krets_2.P_kyla_max;
                Kompressorberakning.COP_kyla_Krets_2 = Kompressorindata.Krets_2.COP_kyla_max;
                Kompressorberakning.P_varme_Krets_2 = Kompressorberakning.P_kyla_Krets_2 * (1 + 1 / Kompressorberakning.COP_kyla_Krets_2);
                Kompressorberakning.COP_varme_Krets_2 = Kompressorberakning.COP_kyla_Krets_2 + 1;
                Kompressorberakning.P_el_Krets_2 = Kompressorberakning.P_kyla_Krets_2 / Kompressorberakning.COP_kyla_Krets_2;
            }
            if (Konstanter.n_kretsar == 3) // Om värmepumpen har tre kretsar
            {
                Kompressorberakning.P_kyla_Krets_3 = Kompressorindata.Krets_3.P_kyla_max;
                Kompressorberakning.COP_kyla_Krets_3 = Kompressorindata.Krets_3.COP_kyla_max;
                Kompressorberakning.P_varme_Krets_3 = Kompressorberakning.P_kyla_Krets_3 * (1 + 1 / Kompressorberakning.COP_kyla_Krets_3);
                Kompressorberakning.COP_varme_Krets_3 = Kompressorberakning.COP_kyla_Krets_3 + 1;
                Kompressorberakning.P_el_Krets_3 = Kompressorberakning.P_kyla_Krets_3 / Kompressorberakning.COP_kyla_Krets_3;
            }

            // Hands the interpolated points of each circuit back with the result.
            Kompressorberakning.Krets_1 = Kompressorindata.Krets_1;
            Kompressorberakning.Krets_2 = Kompressorindata.Krets_2;
            Kompressorberakning.Krets_3 = Kompressorindata.Krets_3;

            // Extra information utöver i datablad som ska till loggen
            Kompressorberakning.Krets_1.P_kyla_min = Kompressorindata.Krets_1.P_kyla_interpolation_1 + (Kompressorindata.Krets_1.P_kyla_interpolation_1 - Kompressorindata.Krets_1.P_kyla_interpolation_2) / (Kompressorindata.Krets_1.f_interpolation_1 - Kompressorindata.Krets_1.f_interpolation_2) * (Kompressorindata.Krets_1.f_min - Kompressorindata.Krets_1.f_interpolation_1);
            // P_kyla_min above and COP_kyla_min here are extrapolated to f_min along the line
            // through interpolation points 1 and 2, replacing the table's min values in the
            // returned circuit-1 data. For example, points (f 60, P 10) and (f 40, P 7) with f_min
            // 30 give 10 + 0.15 × (30 − 60) = 5.5.
            Kompressorberakning.Krets_1.COP_kyla_min = Kompressorindata.Krets_1.COP_kyla_interpolation_1 + (Kompressorindata.Krets_1.COP_kyla_interpolation_1 - Kompressorindata.Krets_1.COP_kyla_interpolation_2) / (Kompressorindata.Krets_1.f_interpolation_1 - Kompressorindata.Krets_1.f_interpolation_2) * (Kompressorindata.Krets_1.f_min - Kompressorindata.Krets_1.f_interpolation_1);

            // Kompressorutnyttjande
            Kompressorberakning.n_kompressorutnyttjande = Kompressorberakning.P_kyla / (Kompressorberakning.Krets_1.P_kyla_max * (Kompressorberakning.Krets_1.f_max_aggregat / Kompressorberakning.Krets_1.f_max) + Kompressorberakning.Krets_2.P_kyla_max + Kompressorberakning.Krets_3.P_kyla_max);
            // Utilisation is total cooling over available capacity, with circuit 1's max scaled by
            // f_max_aggregat / f_max. For example, 12 / (10 × 80/100 + 8) = 0.75. Results above 1
            // are capped at 1.
            if (Kompressorberakning.n_kompressorutnyttjande > 1)
                Kompressorberakning.n_kompressorutnyttjande = 1;

            return Kompressorberakning;
        }

        /// <summary>
        /// Finds circuit 1's frequency, cooling and COP for P_kyla_onskad_Krets_1 by
        /// piecewise-linear interpolation over its max, point 1, point 2 and min. Near the
        /// condensing limit, if the resulting heat exceeds P_varme_erhallen_Krets_1, the demand is
        /// lowered and the method calls itself with rekursiv true, which skips that check so the
        /// nesting stops at one level.
        /// </summary>
        public Kompressorberakning_resultat kompressorberakning_varvtalsstyrd(Kompressorberakning_indata Kompressorindata, Indata Konstanter, bool rekursiv)
        {
            double n = 0;
            int j = 1;
            // With one allowed iteration, each limiting loop below runs its body exactly once.
            int max_antal_iterationer = 1;

            // The fixed max point is used only when demand reaches max and f_max_aggregat equals
            // f_max. Otherwise even full demand goes through the speed branch, where f is capped
            // at f_max_aggregat.
            if (Kompressorindata.Krets_1.P_kyla_max <= Kompressorindata.P_kyla_onskad_Krets_1 && Kompressorindata.Krets_1.f_max_aggregat == Kompressorindata.Krets_1.f_max) // Kompressorn kör på max
            {
                Kompressorberakning_varvtalsstyrd.P_kyla = Kompressorindata.Krets_1.P_kyla_max;
                Kompressorberakning_varvtalsstyrd.COP_kyla = Kompressorindata.Krets_1.COP_kyla_max;
                Kompressorberakning_varvtalsstyrd.f = Kompressorindata.Krets_1.f_max;

                if (Kompressorindata.T_kondensering_Krets_1 > Konstanter.T_kondensering_max - Konstanter.Delta_T_kondensering_max)
                {
                    // n is the heat output, cooling plus cooling / COP.
                    n = Kompressorberakning_varvtalsstyrd.P_kyla + Kompressorberakning_varvtalsstyrd.P_kyla / Kompressorberakning_varvtalsstyrd.COP_kyla;

                    if (!rekursiv)
                    {
                        if (n > Kompressorindata.P_varme_erhallen_Krets_1) // Begränsa den producerade effekten pga begränsat med effekt från kondensorn
                        {
                            for (j = 1; j <= max_antal_iterationer; j++)
                            {
                                // The demand becomes the cooling that gives the allowed heat at
                                // the current COP. For example, an allowed heat of 10 at COP 4
                                // gives 10 / 1.25 = 8. The recomputed point can have another COP,
                                // so its heat need not equal the limit exactly.
                                Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.P_varme_erhallen_Krets_1 / (1 + 1 / Kompressorberakning_varvtalsstyrd.COP_kyla);
                                Kompressorberakning_varvtalsstyrd = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, true);
                            }
                        }
                    }
                }
            }
            else // Kompressorn arbetar med varvtalsstyrning
            {
                // Cooling starts at the demand. The first frequency is a rough estimate along the
                // straight min–max line, used only to pick a segment. For example, f 30–90 and P
                // 4–16 with demand 10 give 90 + 5 × (10 − 16) = 60.
                Kompressorberakning_varvtalsstyrd.P_kyla = Kompressorindata.P_kyla_onskad_Krets_1;
                Kompressorberakning_varvtalsstyrd.f = Kompressorindata.Krets_1.f_max + (Kompressorindata.Krets_1.f_max - Kompressorindata.Krets_1.f_min) / (Kompressorindata.Krets_1.P_kyla_max - Kompressorindata.Krets_1.P_kyla_min) * (Kompressorindata.P_kyla_onskad_Krets_1 - Kompressorindata.Krets_1.P_kyla_max);

                // At the aggregate limit, f is capped and cooling and COP are extrapolated along
                // the max–point-1 line. For example, f_max 90, f_max_aggregat 80 and point 1 (f
                // 70, P 13) with P_max 16 give 16 + 0.15 × (80 − 90) = 14.5.
                if (Kompressorberakning_varvtalsstyrd.f > Kompressorindata.Krets_1.f_max_aggregat) // Kompressorn pressar varvtalsgränsen. Halvera arbetspunkten!
                {
                    Kompressorberakning_varvtalsstyrd.f = Kompressorindata.Krets_1.f_max_aggregat;
                    Kompressorberakning_varvtalsstyrd.P_kyla = Kompressorindata.Krets_1.P_kyla_max + (Kompressorindata.Krets_1.P_kyla_max - Kompressorindata.Krets_1.P_kyla_interpolation_1) / (Kompressorindata.Krets_1.f_max - Kompressorindata.Krets_1.f_interpolation_1) * (Kompressorberakning_varvtalsstyrd.f - Kompressorindata.Krets_1.f_max);
                    Kompressorberakning_varvtalsstyrd.COP_kyla = Kompressorindata.Krets_1.COP_kyla_max + (Kompressorindata.Krets_1.COP_kyla_max - Kompressorindata.Krets_1.COP_kyla_interpolation_1) / (Kompressorindata.Krets_1.f_max - Kompressorindata.Krets_1.f_interpolation_1) * (Kompressorberakning_varvtalsstyrd.f - Kompressorindata.Krets_1.f_max);
                }
                else if (Kompressorberakning_varvtalsstyrd.f >= Kompressorindata.Krets_1.f_interpolation_1) // Kompressorn kör inom det intervall som beräknas med max-punkt och interpolationspunkt 1
                {
                    // Cooling stays at the demand; f is recomputed on this segment's line, and COP
                    // is read at that f. The segment was picked with the rough estimate, so the
                    // refined f can fall slightly outside it.
                    Kompressorberakning_varvtalsstyrd.f = Kompressorindata.Krets_1.f_max + (Kompressorindata.Krets_1.f_max - Kompressorindata.Krets_1.f_interpolation_1) / (Kompressorindata.Krets_1.P_kyla_max - Kompressorindata.Krets_1.P_kyla_interpolation_1) * (Kompressorindata.P_kyla_onskad_Krets_1 - Kompressorindata.Krets_1.P_kyla_max);
                    Kompressorberakning_varvtalsstyrd.COP_kyla = Kompressorindata.Krets_1.COP_kyla_max + (Kompressorindata.Krets_1.COP_kyla_max - Kompressorindata.Krets_1.COP_kyla_interpolation_1) / (Kompressorindata.Krets_1.f_max - Kompressorindata.Krets_1.f_interpolation_1) * (Kompressorberakning_varvtalsstyrd.f - Kompressorindata.Krets_1.f_max);
                }
                else if (Kompressorberakning_varvtalsstyrd.f >= Kompressorindata.Krets_1.f_interpolation_2) // Kompressorn kör inom det intervall som beräknas med interpolationspunkt 1 och interpolationspunkt 2
                {
                    // Same refinement on the segment between points 1 and 2.
                    Kompressorberakning_varvtalsstyrd.f = Kompressorindata.Krets_1.f_interpolation_1 + (Kompressorindata.Krets_1.f_interpolation_1 - Kompressorindata.Krets_1.f_interpolation_2) / (Kompressorindata.Krets_1.P_kyla_interpolation_1 - Kompressorindata.Krets_1.P_kyla_interpolation_2) * (Kompressorindata.P_kyla_onskad_Krets_1 - Kompressorindata.Krets_1.P_kyla_interpolation_1);
                    Kompressorberakning_varvtalsstyrd.COP_kyla = Kompressorindata.Krets_1.COP_kyla_interpolation_1 + (Kompressorindata.Krets_1.COP_kyla_interpolation_1 - Kompressorindata.Krets_1.COP_kyla_interpolation_2) / (Kompressorindata.Krets_1.f_interpolation_1 - Kompressorindata.Krets_1.f_interpolation_2) * (Kompressorberakning_varvtalsstyrd.f - Kompressorindata.Krets_1.f_interpolation_1);
                }
                else // Kompressorn kör inom det intervall som beräknas med interpolationspunkt 2 och min-punkt
                {
                    // Same refinement on the segment between point 2 and the min point.
                    Kompressorberakning_varvtalsstyrd.f = Kompressorindata.Krets_1.f_interpolation_2 + (Kompressorindata.Krets_1.f_interpolation_2 - Kompressorindata.Krets_1.f_min) / (Kompressorindata.Krets_1.P_kyla_interpolation_2 - Kompressorindata.Krets_1.P_kyla_min) * (Kompressorindata.P_kyla_onskad_Krets_1 - Kompressorindata.Krets_1.P_kyla_interpolation_2);
                    Kompressorberakning_varvtalsstyrd.COP_kyla = Kompressorindata.Krets_1.COP_kyla_interpolation_2 + (Kompressorindata.Krets_1.COP_kyla_interpolation_2 - Kompressorindata.Krets_1.COP_kyla_min) / (Kompressorindata.Krets_1.f_interpolation_2 - Kompressorindata.Krets_1.f_min) * (Kompressorberakning_varvtalsstyrd.f - Kompressorindata.Krets_1.f_interpolation_2);

                    // Below f_min the min point is used as is, so cooling then exceeds the demand.
                    if (Kompressorberakning_varvtalsstyrd.f < Kompressorindata.Krets_1.f_min) // Kompressorn börjar pressa varvtalsgränsen för det undre intervallet (nedre gränsen). Alternativet med att göra extrapolering tas ej med.
                    {
                        Kompressorberakning_varvtalsstyrd.f = Kompressorindata.Krets_1.f_min;
                        Kompressorberakning_varvtalsstyrd.P_kyla = Kompressorindata.Krets_1.P_kyla_min;
                        Kompressorberakning_varvtalsstyrd.COP_kyla = Kompressorindata.Krets_1.COP_kyla_min;
                    }
                }

                // Same condenser heat limit as in the max branch, applied to the speed-controlled
                // point.
                if (Kompressorindata.T_kondensering_Krets_1 > Konstanter.T_kondensering_max - Konstanter.Delta_T_kondensering_max)
                {
                    n = Kompressorberakning_varvtalsstyrd.P_kyla + Kompressorberakning_varvtalsstyrd.P_kyla / Kompressorberakning_varvtalsstyrd.COP_kyla;

                    if (!rekursiv)
                    {
                        if (n > Kompressorindata.P_varme_erhallen_Krets_1) // Begränsa den producerade effekten pga begränsat med effekt från kondensorn
                        {
                            for (j = 1; j <= max_antal_iterationer; j++)
                            {
                                Kompressorindata.P_kyla_onskad_Krets_1 = Kompressorindata.P_varme_erhallen_Krets_1 / (1 + 1 / Kompressorberakning_varvtalsstyrd.COP_kyla);
                                Kompressorberakning_varvtalsstyrd = kompressorberakning_varvtalsstyrd(Kompressorindata, Konstanter, true);
                            }
                        }
                    }
                }
            }

            return Kompressorberakning_varvtalsstyrd;
        }

        /// <summary>
        /// Reads the circuit's string table, where row 0 holds evaporation temperatures and column
        /// 0 condensing temperatures. Capacity and COP are interpolated bilinearly, with COP cells
        /// sitting forskjutning rows below the capacity cells. Each speed point uses its own block
        /// of columns, starting at 0, 10, 20 or 30, for max, point 1, point 2 and min. Results go
        /// into the passed Kompressor, whose other fields pass through.
        /// </summary>
        public Kompressor kompressorinterpolationspunkter(Kompressor Kompressordata, double T_forangning, double T_kondensering, bool varvtalsstyrd, Indata Konstanter, int krets)
        {
            // Temperaturens kolumn alelr rad
            int rad;
            int kolumn;

            // Kolumn eller rad med startpunkt i databladet
            int startpunkt1 = 0;
            int startpunkt2 = 0;
            int startpunkt3 = 0;
            int startpunkt4 = 0;

            // The evaporation search covers columns startpunkt1 + 1 to startpunkt1 + 7 and the
            // condensing search rows 1 to 9. COP rows sit 11 rows below the capacity rows.
            int antal_kolumner_delmatris = 10;
            int namnare_matrisformat = antal_kolumner_delmatris - 1;
            int antal_rader_delmatris = 8;
            int namnare_matrisformat2 = antal_rader_delmatris - 1;
            int forskjutning = 11;

            double q1;
            double q2;
            double Q;
            double R;
            double S;
            double T;
            double U;
            double V;
            double W;
            double X;
            double Y;
            double Z;
            double aa;
            double ab;

            int antal_interpolationspunkter;

            // This array is replaced below by a reference to the chosen circuit's table.
            string[,] Kompressordata1 = new string[Konstanter.Krets_1.Kompressordata.GetLength(0), Konstanter.Krets_1.Kompressordata.GetLength(1)];


            Kompressorinterpolationspunkter = Kompressordata;

            // Condensing temperatures above the limit are evaluated at the limit.
            if (T_kondensering > Konstanter.T_kondensering_max)
            {
                T_kondensering = Konstanter.T_kondensering_max;
            }

            // Bestäm startpositionen på delmatrisen
            startpunkt1 = 0;
            startpunkt2 = 10;
            startpunkt3 = 20;
            startpunkt4 = 30;

            // Antal delmatriser i matrisen
            if (varvtalsstyrd == true)
            {
                // Only a speed-controlled circuit gets all four blocks; otherwise only the max
                // block is read.
                antal_interpolationspunkter = 4;
            }
            else
            {
                antal_interpolationspunkter = 1;
            }

            // Ange vilken aktuell matris som ska läsas
            if (krets == 1)
            {
                Kompressordata1 = Konstanter.Krets_1.Kompressordata;
            }
            else if (krets == 2)
            {
                Kompressordata1 = Konstanter.Krets_2.Kompressordata;
            }
            else
            {
                // Any krets other than 1 or 2 reads circuit 3's table.
                Kompressordata1 = Konstanter.Krets_3.Kompressordata;
            }

            for (int i = 1; i <= antal_interpolationspunkter; i++)
            {
                if (i == 1)
                {
                    startpunkt1 = startpunkt1;
                }
                else if (i == 2)
                {
                    startpunkt1 = startpunkt2;
                }
                else if (i == 3)
                {
                    startpunkt1 = startpunkt3;
                }
                else
                {
                    startpunkt1 = startpunkt4;
                }

                // Bestäm rad och kolumn att interpolera i
                kolumn = startpunkt1 + antal_rader_delmatris - 1;
                // Startläge för forloopen är startpunkt1 + 1 för att kolumn E har kördata -40 grader i sig och då akan inte systemet fel hamna fel kolumn som i version 2.0 då tilldelades fel startpunkt i forloopen.
                for (int k = startpunkt1 + 1; k <= startpunkt1 + antal_rader_delmatris - 1; k++)
                {
                    // kolumn becomes the column of the last header at or below T_forangning. For
                    // example, headers −20, −15, −10 with T −12 break at −10 and give the −15
                    // column. If T is above every header, kolumn stays at startpunkt1 + 7 and the
                    // pair with the next column extrapolates.
                    if (T_forangning < stringToDouble(Kompressordata1[0, k]))
                    {
                        kolumn = k - 1;
                        break;
                    }
                }
                // Only in the first block does a T below the first header give 0, the
                // condensing-temperature column; moving to 1 makes the interpolation extrapolate
                // downward. In later blocks the same case leaves kolumn at the block's start
                // column.
                if (kolumn == 0) // Ifall att fördampningstemperaturen är under den lägsta tillåtna
                    kolumn = 1;

                rad = antal_kolumner_delmatris - 1;
                for (int k = 1; k <= antal_kolumner_delmatris - 1; k++)
                {
                    // Same search down column 0 for the condensing temperature, defaulting to row
                    // 9 when T is above every header.
                    if (T_kondensering < stringToDouble(Kompressordata1[k, 0]))
                    {
                        rad = k - 1;
                        break;
                    }
                }
                // Row 0 holds the evaporation headers, so row 1 is the lowest usable row.
                if (rad == 0) // Ifall att kondenseringstemperaturen är under den lägsta tillåtna
                    rad = 1;


                // The bracketing temperatures are read without a guard, so a non-numeric header
                // throws out of the method.
                double T_kondensering_undre = stringToDouble(Kompressordata1[rad, 0]);
                double T_kondensering_ovre = stringToDouble(Kompressordata1[rad + 1, 0]);
                double T_forangning_undre = stringToDouble(Kompressordata1[0, kolumn]);
                double T_forangning_ovre = stringToDouble(Kompressordata1[0, kolumn + 1]);




                // Testa att värdena finns i databasen
                try
                {
                    // A capacity cell that fails to parse, such as an empty one, is marked 1000 so
                    // the loop below can search for a square whose four corners all hold values.
                    Q = stringToDouble(Kompressordata1[rad, kolumn]);
                }
                catch (Exception)
                {
                    Q = 1000;
                }

                try
                {
                    R = stringToDouble(Kompressordata1[rad, kolumn + 1]);
                }
                catch (Exception)
                {
                    R = 1000;
                }

                try
                {
                    S = stringToDouble(Kompressordata1[rad + 1, kolumn]);
                }
                catch (Exception)
                {
                    S = 1000;
                }

                try
                {
                    T = stringToDouble(Kompressordata1[rad + 1, kolumn + 1]);
                }
                catch (Exception)
                {
                    T = 1000;
                }

                // Each pass moves one row down, unless already at row 1, and one column right,
                // unless at the block's last start column, then re-reads brackets and corners. The
                // loop ends when all corners parse or both limits are reached; after that exit a
                // corner can still be 1000 and is used as is. The test is on the value, so a cell
                // parsing to exactly 1000 also shifts the square. A shifted square no longer
                // surrounds the requested temperatures, so the result is extrapolated.
                while (Q == 1000 || R == 1000 || S == 1000 || T == 1000)
                {
                    if (rad > 1)
                    {
                        rad--;
                    }

                    if (kolumn - startpunkt1 < antal_rader_delmatris - 1)
                    {
                        kolumn++;
                    }

                    T_kondensering_undre = stringToDouble(Kompressordata1[rad, 0]);
                    T_kondensering_ovre = stringToDouble(Kompressordata1[rad + 1, 0]);
                    T_forangning_undre = stringToDouble(Kompressordata1[0, kolumn]);
                    T_forangning_ovre = stringToDouble(Kompressordata1[0, kolumn + 1]);

                    try
                    {
                        Q = stringToDouble(Kompressordata1[rad, kolumn]);
                    }
                    catch (Exception)
                    {
                        Q = 1000;
                    }

                    try
                    {
                        R = stringToDouble(Kompressordata1[rad, kolumn + 1]);
                    }
                    catch (Exception)
                    {
                        R = 1000;
                    }

                    try
                    {
                        S = stringToDouble(Kompressordata1[rad + 1, kolumn]);
                    }
                    catch (Exception)
                    {
                        S = 1000;
                    }

                    try
                    {
                        T = stringToDouble(Kompressordata1[rad + 1, kolumn + 1]);
                    }
                    catch (Exception)
                    {
                        T = 1000;
                    }

                    // Breakevent
                    if (rad == 1 && kolumn - startpunkt1 == antal_rader_delmatris - 1)
                    {

                        break;
                    }
                }

                // Bestäm för COP

                X = stringToDouble(Kompressordata1[rad + forskjutning, kolumn]);
                // The COP corners use the same square and are not guarded, so a non-numeric COP
                // cell throws.
                Y = stringToDouble(Kompressordata1[rad + forskjutning, kolumn + 1]);
                Z = stringToDouble(Kompressordata1[rad + forskjutning + 1, kolumn]);
                aa = stringToDouble(Kompressordata1[rad + forskjutning + 1, kolumn + 1]);

                // Interpolera i rad
                U = Q + (Q - R) / (T_forangning_undre - T_forangning_ovre) * (T_forangning - T_forangning_undre);
                // Interpolation runs along evaporation temperature on the lower and upper
                // condensing rows, then between those rows. For example, Q 10 at −10 and R 14 at
                // −5 with T −8 give U = 10 + (−4 / −5) × 2 = 11.6.
                V = S + (S - T) / (T_forangning_undre - T_forangning_ovre) * (T_forangning - T_forangning_undre);

                // Interpolera i kolumn
                q1 = U + (U - V) / (T_kondensering_undre - T_kondensering_ovre) * (T_kondensering - T_kondensering_undre);

                // Interpolera i rad
                W = X + (X - Y) / (T_forangning_undre - T_forangning_ovre) * (T_forangning - T_forangning_undre);
                // Same two-step interpolation for COP, giving q2.
                ab = Z + (Z - aa) / (T_forangning_undre - T_forangning_ovre) * (T_forangning - T_forangning_undre);

                // Interpolera i kolumn
                q2 = W + (W - ab) / (T_kondensering_undre - T_kondensering_ovre) * (T_kondensering - T_kondensering_undre);

                // Blocks map in order to max, point 1, point 2 and min; non-speed-controlled
                // circuits only reach the max case.
                if (i == 1) // Max.*
                {
                    Kompressorinterpolationspunkter.P_kyla_max = q1;
                    Kompressorinterpolationspunkter.COP_kyla_max = q2;
                }
                else if (i == 2) // Punkt1
                {
                    Kompressorinterpolationspunkter.P_kyla_interpolation_1 = q1;
                    Kompressorinterpolationspunkter.COP_kyla_interpolation_1 = q2;
                }
                else if (i == 3) // Punkt2
                {
                    Kompressorinterpolationspunkter.P_kyla_interpolation_2 = q1;
                    Kompressorinterpolationspunkter.COP_kyla_interpolation_2 = q2;
                }
                else // Min.*
                {
                    Kompressorinterpolationspunkter.P_kyla_min = q1;
                    Kompressorinterpolationspunkter.COP_kyla_min = q2;
                }

                Q = 0;
                R = 0;
                S = 0;
                T = 0;
                X = 0;
                Y = 0;
                Z = 0;
                aa = 0;

            }

            return Kompressorinterpolationspunkter;

        }

        /// <summary>
        /// Parses with Swedish culture, so the tables use a decimal comma, as in "3,5" for 3.5.
        /// Null or non-numeric text throws, which the guarded capacity reads turn into 1000.
        /// </summary>
        private double stringToDouble(string str)
        {
            return Double.Parse(str, System.Globalization.CultureInfo.GetCultureInfo("sv-SE"));
        }
    }
}
