/*
 * Calculates a rotary air-to-air exchanger for one supply and one exhaust air stream: pressure
 * drops, temperature and moisture efficiencies, outlet states, leakage and purge flows, and
 * dry-air mass and energy balances. berakna_rotor is the main path. It loads the structure
 * parameters from a parameter file beside the executable and runs rotorberakning once. When
 * steglos_vallhojd is set, it instead runs rotorberakning for two structures and interpolates each
 * result linearly on h_vag. It then derives the highest allowed exhaust inlet humidity from a
 * tangent to the saturation curve. berakna_rotor, rotorberakning and hamta_rotordata each fill an
 * instance field and return it, so each call overwrites what the previous one left.
 */
using System;
using System.IO;

namespace Rotor
{
    class Rotorhuvudprogram
    {
        /// <summary>
        /// Working record that berakna_rotor fills with both structures, their separate results and
        /// the final result. It is reused by every call, so in the single-structure branch Rotor_2,
        /// Rotorresultat_1 and Rotorresultat_2 keep whatever an earlier call left in them.
        /// </summary>
        Rotorberakning Berakna_rotor;
        /// <summary>
        /// Result record that rotorberakning fills and returns. Its name matches the type of
        /// Berakna_rotor, but it holds a Rotorberakningsresultat.
        /// </summary>
        Rotorberakningsresultat Rotorberakning;
        /// <summary>
        /// Record that hamta_rotordata fills. Only storlek, diametertyp, typ, struktur, h_vag and
        /// Berakningsdata are assigned there, so any other member keeps its default or a value from
        /// an earlier call.
        /// </summary>
        Rotordata Hamta_rotordata;
        /// <summary>
        /// Step and inverse slope of the saturation tangent computed at the end of berakna_rotor.
        /// They are kept as fields but are read only within the same call.
        /// </summary>
        double Delta_T, dT_dx;
        /// <summary>
        /// Intercept of that tangent and the saturated humidity at the exhaust outlet temperature.
        /// Both are recomputed on each call to berakna_rotor.
        /// </summary>
        double m, x_franluft_nedstroms_rotor_mattad_luft;
        /// <summary>
        /// Single converter for every psychrometric step in this class: temperature and RH to
        /// absolute humidity, temperature and humidity to enthalpy, and back.
        /// </summary>
        AirData airData = new AirData();

        /// <summary>
        /// Loads Rotor_1's parameters and computes Rotorresultat, either directly or by
        /// interpolation between two structures. It then adds the allowed exhaust inlet humidity
        /// and RH and returns the shared Berakna_rotor record. When interpolating, the tangent at
        /// the end uses the interpolated exhaust outlet temperature rather than either structure's
        /// own value.
        /// </summary>
        public Rotorberakning berakna_rotor(Rotordata Rotor_1, Luft Tilluft_uppstroms_rotor_data, Luft Tilluft_nedstroms_rotor_data, Luft Franluft_uppstroms_rotor_data, bool anvands)
        {
            // Replaces any Berakningsdata the caller set on Rotor_1, so the parameters always come
            // from the file for the given struktur. A null struktur fails here or in the
            // comparison below.
            Rotor_1.Berakningsdata = hamta_rotorberakningsindata(Rotor_1.struktur);
            Berakna_rotor.Rotor_1 = Rotor_1;
            // Interpolation between two structures only runs for wheels with steglos_vallhojd set
            // that are not S210. Every other case uses the single calculation in the else branch.
            if (Berakna_rotor.Rotor_1.struktur != "S210" && Berakna_rotor.Rotor_1.steglos_vallhojd)
            {
                // Rotor_2 is assigned from Rotor_1, so it carries the same diameters, flags and
                // scale factors. The lines below replace only its struktur and Berakningsdata.
                Berakna_rotor.Rotor_2 = Berakna_rotor.Rotor_1;
                // The partner structure is S212 when the first four characters are S211, and S211
                // otherwise. struktur needs at least four characters, or Substring throws
                // ArgumentOutOfRangeException.
                if (Berakna_rotor.Rotor_1.struktur.Substring(0, 4) == "S211")
                {
                    Berakna_rotor.Rotor_2.struktur = "S212";
                }
                else
                {
                    Berakna_rotor.Rotor_2.struktur = "S211";
                }
                // A name longer than four characters passes its characters at positions 4 to 6 on
                // to the partner name, so it needs at least seven characters. Five or six
                // characters make Substring throw, and anything after the seventh is dropped.
                if (Berakna_rotor.Rotor_1.struktur.Length != 4)
                {
                    Berakna_rotor.Rotor_2.struktur = Berakna_rotor.Rotor_2.struktur + Berakna_rotor.Rotor_1.struktur.Substring(4, 3);
                }

                // The partner's parameters are read from the file again under its new name. The
                // h_vag stored there is the second interpolation node.
                Berakna_rotor.Rotor_2.Berakningsdata = hamta_rotorberakningsindata(Berakna_rotor.Rotor_2.struktur);
                // Both structures are calculated with the same air states. The air structures are
                // passed by value, so the temperature nudge inside rotorberakning does not carry
                // over to the second call.
                Berakna_rotor.Rotorresultat_1 = this.rotorberakning(Berakna_rotor.Rotor_1, Tilluft_uppstroms_rotor_data, Tilluft_nedstroms_rotor_data, Franluft_uppstroms_rotor_data, anvands);
                Berakna_rotor.Rotorresultat_2 = this.rotorberakning(Berakna_rotor.Rotor_2, Tilluft_uppstroms_rotor_data, Tilluft_nedstroms_rotor_data, Franluft_uppstroms_rotor_data, anvands);

                /////Interpolering av alla resultat mellan de två strukturerna utifrån våghöjden.

                Berakna_rotor.Rotorresultat.C_fukt = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.C_fukt, Berakna_rotor.Rotorresultat_2.C_fukt);
                // This line and the C_fukt line above, like every one down to v_franluft, apply
                // the same straight-line formula in interpolera. Rotor_1.h_vag is the target, and
                // the two structures' tabulated h_vag values are the nodes. A target outside the
                // two nodes extrapolates without clamping. x_franluft_uppstroms_rotor_tillaten and
                // RH_franluft_uppstroms_rotor_tillaten are not in this list; they are computed
                // afterwards.
                Berakna_rotor.Rotorresultat.Delta_p_franluft = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.Delta_p_franluft, Berakna_rotor.Rotorresultat_2.Delta_p_franluft);
                Berakna_rotor.Rotorresultat.Delta_p_tilluft = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.Delta_p_tilluft, Berakna_rotor.Rotorresultat_2.Delta_p_tilluft);
                Berakna_rotor.Rotorresultat.Delta_p_max = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.Delta_p_max, Berakna_rotor.Rotorresultat_2.Delta_p_max);
                Berakna_rotor.Rotorresultat.eta_entalpi = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.eta_entalpi, Berakna_rotor.Rotorresultat_2.eta_entalpi);
                Berakna_rotor.Rotorresultat.eta_fukthalt = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.eta_fukthalt, Berakna_rotor.Rotorresultat_2.eta_fukthalt);
                Berakna_rotor.Rotorresultat.eta_temperatur_franluft = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.eta_temperatur_franluft, Berakna_rotor.Rotorresultat_2.eta_temperatur_franluft);
                Berakna_rotor.Rotorresultat.eta_temperatur_tilluft = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.eta_temperatur_tilluft, Berakna_rotor.Rotorresultat_2.eta_temperatur_tilluft);
                Berakna_rotor.Rotorresultat.h_franluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.h_franluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.h_franluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode =this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, Berakna_rotor.Rotorresultat_2.h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode);
                Berakna_rotor.Rotorresultat.h_franluft_uppstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.h_franluft_uppstroms_rotor, Berakna_rotor.Rotorresultat_2.h_franluft_uppstroms_rotor);
                Berakna_rotor.Rotorresultat.h_tilluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.h_tilluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.h_tilluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.h_tilluft_uppstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.h_tilluft_uppstroms_rotor, Berakna_rotor.Rotorresultat_2.h_tilluft_uppstroms_rotor);
                Berakna_rotor.Rotorresultat.m_franluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_franluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.m_franluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.m_franluft_nedstroms_rotor_torr = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_franluft_nedstroms_rotor_torr, Berakna_rotor.Rotorresultat_2.m_franluft_nedstroms_rotor_torr);
                Berakna_rotor.Rotorresultat.m_franluft_uppstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_franluft_uppstroms_rotor, Berakna_rotor.Rotorresultat_2.m_franluft_uppstroms_rotor);
                Berakna_rotor.Rotorresultat.m_franluft_uppstroms_rotor_torr = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_franluft_uppstroms_rotor_torr, Berakna_rotor.Rotorresultat_2.m_franluft_uppstroms_rotor_torr);
                Berakna_rotor.Rotorresultat.m_lackage =this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_lackage, Berakna_rotor.Rotorresultat_2.m_lackage);
                Berakna_rotor.Rotorresultat.m_lackage_torr = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_lackage_torr, Berakna_rotor.Rotorresultat_2.m_lackage_torr);
                Berakna_rotor.Rotorresultat.m_renblasning = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_renblasning, Berakna_rotor.Rotorresultat_2.m_renblasning);
                Berakna_rotor.Rotorresultat.m_renblasning_torr = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_renblasning_torr, Berakna_rotor.Rotorresultat_2.m_renblasning_torr);
                Berakna_rotor.Rotorresultat.m_tilluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_tilluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.m_tilluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.m_tilluft_nedstroms_rotor_torr = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_tilluft_nedstroms_rotor_torr, Berakna_rotor.Rotorresultat_2.m_tilluft_nedstroms_rotor_torr);
                Berakna_rotor.Rotorresultat.m_tilluft_uppstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_tilluft_uppstroms_rotor, Berakna_rotor.Rotorresultat_2.m_tilluft_uppstroms_rotor);
                Berakna_rotor.Rotorresultat.m_tilluft_uppstroms_rotor_torr = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_tilluft_uppstroms_rotor_torr, Berakna_rotor.Rotorresultat_2.m_tilluft_uppstroms_rotor_torr);
                Berakna_rotor.Rotorresultat.m_vatten_hygro = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_vatten_hygro, Berakna_rotor.Rotorresultat_2.m_vatten_hygro);
                Berakna_rotor.Rotorresultat.RH_franluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.RH_franluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.RH_franluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.RH_tilluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.RH_tilluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.RH_tilluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.T_franluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.T_franluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, Berakna_rotor.Rotorresultat_2.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode);
                Berakna_rotor.Rotorresultat.T_tilluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.T_tilluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.T_tilluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.V_lackage_rho_12 = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.V_lackage_rho_12, Berakna_rotor.Rotorresultat_2.V_lackage_rho_12);
                Berakna_rotor.Rotorresultat.V_renblasning_rho_12 = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.V_renblasning_rho_12, Berakna_rotor.Rotorresultat_2.V_renblasning_rho_12);
                Berakna_rotor.Rotorresultat.x_franluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.x_franluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.x_franluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, Berakna_rotor.Rotorresultat_2.x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode);
                Berakna_rotor.Rotorresultat.x_franluft_uppstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.x_franluft_uppstroms_rotor, Berakna_rotor.Rotorresultat_2.x_franluft_uppstroms_rotor);
                Berakna_rotor.Rotorresultat.x_tilluft_nedstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.x_tilluft_nedstroms_rotor, Berakna_rotor.Rotorresultat_2.x_tilluft_nedstroms_rotor);
                Berakna_rotor.Rotorresultat.x_tilluft_uppstroms_rotor = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.x_tilluft_uppstroms_rotor, Berakna_rotor.Rotorresultat_2.x_tilluft_uppstroms_rotor);
                // The mass residuals are interpolated like the state values. A linear blend of two
                // residuals that are near zero is also near zero, so the balance relations of each
                // structure carry over to the blend.
                Berakna_rotor.Rotorresultat.m_tilluft = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_tilluft, Berakna_rotor.Rotorresultat_2.m_tilluft);
                Berakna_rotor.Rotorresultat.m_franluft = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_franluft, Berakna_rotor.Rotorresultat_2.m_franluft);
                Berakna_rotor.Rotorresultat.m_tilluft_torr = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_tilluft_torr, Berakna_rotor.Rotorresultat_2.m_tilluft_torr);
                Berakna_rotor.Rotorresultat.m_franluft_torr = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.m_franluft_torr, Berakna_rotor.Rotorresultat_2.m_franluft_torr);
                // Each structure's Q_tilluft_total equals its Q_franluft_total, so the two
                // interpolated values are equal too.
                Berakna_rotor.Rotorresultat.Q_tilluft_total = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.Q_tilluft_total, Berakna_rotor.Rotorresultat_2.Q_tilluft_total);
                Berakna_rotor.Rotorresultat.Q_franluft_total = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.Q_franluft_total, Berakna_rotor.Rotorresultat_2.Q_franluft_total);
                Berakna_rotor.Rotorresultat.Q_tilluft_exklusive_lackageflode_och_renblasningsflode = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.Q_tilluft_exklusive_lackageflode_och_renblasningsflode, Berakna_rotor.Rotorresultat_2.Q_tilluft_exklusive_lackageflode_och_renblasningsflode);
                Berakna_rotor.Rotorresultat.Q_franluft_exklusive_lackageflode_och_renblasningsflode = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.Q_franluft_exklusive_lackageflode_och_renblasningsflode, Berakna_rotor.Rotorresultat_2.Q_franluft_exklusive_lackageflode_och_renblasningsflode);
                Berakna_rotor.Rotorresultat.v_tilluft = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.v_tilluft, Berakna_rotor.Rotorresultat_2.v_tilluft);
                Berakna_rotor.Rotorresultat.v_franluft = this.interpolera(Berakna_rotor.Rotor_1.h_vag, Berakna_rotor.Rotor_1.Berakningsdata.h_vag, Berakna_rotor.Rotor_2.Berakningsdata.h_vag, Berakna_rotor.Rotorresultat_1.v_franluft, Berakna_rotor.Rotorresultat_2.v_franluft);         
            }
            else
            {
                // Here the structure's own parameters are used directly. Rotor_1.h_vag has no
                // effect, because rotorberakning reads h_vag only from Berakningsdata.
                Berakna_rotor.Rotorresultat = this.rotorberakning(Berakna_rotor.Rotor_1, Tilluft_uppstroms_rotor_data, Tilluft_nedstroms_rotor_data, Franluft_uppstroms_rotor_data, anvands);
            }

            /// Ovan är berakna_rotor klar och alla variabler korrekt uppdaterade.

            ////// Simulerad rh i franluft nedstroms rotorn:
            // Omvandling till mättningsgrad:
            x_franluft_nedstroms_rotor_mattad_luft = airData.calcRhAndTempToAbsHumidity(Berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor, 1 );
            // Effektkontantproportionalitetskonstant beräknas mellan T och x i mättad luft (deriveringen) - Delta-temperaturen sätts till 0.01 K
            Delta_T = 0.01;
            // A central difference over ±Delta_T gives dT/dx, the inverse slope of the saturation
            // curve at the exhaust outlet temperature. Example: if saturated humidity rises by
            // 0.01 between T−0.01 and T+0.01, then dT_dx = 0.02/0.01 = 2.
            dT_dx = (2*Delta_T)/(airData.calcRhAndTempToAbsHumidity(Berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor+Delta_T,1)-airData.calcRhAndTempToAbsHumidity(Berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor-Delta_T,1));
            /* Ur linjens ekvation för "mättad" luft T = dT_dx * x + m (m är konststant här, och även här beräknas m) beräknas x ut:
             * x = (Temperatur_franluft_uppstroms-m)/dT_dx
             */
            // m = T-dT_dx*X
            m = Berakna_rotor.Rotorresultat.T_franluft_nedstroms_rotor - dT_dx * x_franluft_nedstroms_rotor_mattad_luft;
            // Fuktighetsgrad i franluft uppstroms rotorn som rotorn klarar beräknas här:
            Berakna_rotor.Rotorresultat.x_franluft_uppstroms_rotor_tillaten = (Franluft_uppstroms_rotor_data.T - m) / dT_dx;
            // Example continued: T = 10 and x_sat = 8 give m = 10 − 2·8 = −6. An exhaust inlet at
            // 20 then allows x = (20 + 6)/2 = 13. This line converts that value into a relative
            // humidity at the exhaust inlet temperature, not at the outlet temperature.
            Berakna_rotor.Rotorresultat.RH_franluft_uppstroms_rotor_tillaten = this.airData.calcRelHumidity(Franluft_uppstroms_rotor_data.T, Berakna_rotor.Rotorresultat.x_franluft_uppstroms_rotor_tillaten);
            // Returns the shared field. Only the members assigned in this call describe this
            // calculation.
            return Berakna_rotor;
        }
        /// <summary>
        /// Calculates one structure. It takes the inlet humidities and enthalpies, then the
        /// pressure drops at a diameter scaled by C_tryckfall. Heat transfer follows at a diameter
        /// scaled by C_verkningsgrad, and a counterflow effectiveness gives the supply outlet
        /// state. Last come leakage, purge and the dry-air mass, moisture and energy balances that
        /// give the exhaust outlet state. With anvands false, heat and moisture transfer are
        /// switched off, but leakage and purge are still counted.
        /// </summary>
        public Rotorberakningsresultat rotorberakning(Rotordata Rotor, Luft Tilluft_uppstroms_rotor_data, Luft Tilluft_nedstroms_rotor_data, Luft Franluft_uppstroms_rotor_data, bool anvands)
        {
            double C, r, Area_rotor, Area_veckning, Area_totala_ytan, Area_rotor_nav_m_blad;
            // rho converts V_rho_12 volume flows to mass flows. rho_franluft appears only in the
            // flow ratio of the outlet-temperature formula.
            double C_alpha_nyttoeffekt_tilluft, C_alpha_nyttoeffekt_franluft, C_alpha_nyttoeffekt, rho = 1.2, rho_franluft = 1.2000001;
            // Inlet humidities come from each inlet's temperature and RH.
            // Tilluft_nedstroms_rotor_data contributes only its volume flow, which is used for
            // both velocity and mass.
            Rotorberakning.x_tilluft_uppstroms_rotor = this.airData.calcRhAndTempToAbsHumidity(Tilluft_uppstroms_rotor_data.T, Tilluft_uppstroms_rotor_data.RH);
            Rotorberakning.x_franluft_uppstroms_rotor = this.airData.calcRhAndTempToAbsHumidity(Franluft_uppstroms_rotor_data.T, Franluft_uppstroms_rotor_data.RH);
            // Both inlet enthalpies are taken before the temperature nudge further down, so
            // h_franluft_uppstroms_rotor keeps the unshifted exhaust temperature.
            Rotorberakning.h_tilluft_uppstroms_rotor = this.airData.calcTempAndHumidityToEnthalpy(Tilluft_uppstroms_rotor_data.T, Rotorberakning.x_tilluft_uppstroms_rotor);
            Rotorberakning.h_franluft_uppstroms_rotor = this.airData.calcTempAndHumidityToEnthalpy(Franluft_uppstroms_rotor_data.T, Rotorberakning.x_franluft_uppstroms_rotor);
            // The unscaled diameter is saved here because Rotor.d_rotor is overwritten twice
            // below. The efficiency diameter starts again from d_hjul so that the two correction
            // factors are not multiplied together.
            double d_hjul = Rotor.d_rotor;
            /* * * * * * * * * * * * B E R Ä K N I N G   A V   T R Y C K F A L L * * * * * * * * * * * * * */
            Rotor.d_rotor = Rotor.d_rotor * Rotor.C_tryckfall; // karakteristiska diameter för tryckfallsberäkningar
            // Example: d_rotor 1.0, d_nav 0.1, h_vag 1.8 and t_folie 0.2 give C = 0.9·1000/(2·2.0)
            // = 225 layers and r = 0.45 + 0.1 = 0.55.
            C = ((Rotor.d_rotor - Rotor.d_nav) * 1000 / (2 * (Rotor.Berakningsdata.h_vag + Rotor.Berakningsdata.t_folie)));        // Antal skikt exklusive navet
            r = ((Rotor.d_rotor - Rotor.d_nav) / 2 + Rotor.d_nav);                             // Medelradien
            Area_rotor = C * r * Math.PI;                                      // Rotorns area
            Area_veckning = Area_rotor * Rotor.Berakningsdata.n_veckning;                           // Area på veckningarna
            // Sheet area on both faces of the sheets. Flat sheet width b_slatplat and corrugated
            // width b_veckad_plat, each divided by 1000, are multiplied by the flat and corrugated
            // lengths.
            Area_totala_ytan = 2 * Area_rotor * (Rotor.Berakningsdata.b_slatplat / 1000) + 2 * Area_veckning * (Rotor.Berakningsdata.b_veckad_plat / 1000);                   // Rotorns totala yta
            Area_rotor_nav_m_blad = Math.PI * (Math.Pow(Rotor.d_rotor, 2) - Math.Pow(Rotor.d_nav, 2)) / 4;  // Rotorns genomströmningsarea dvs typisk "Area_rotor_nav_m_blad"
            // Dividing by half the flow area gives each stream the velocity it would have in half
            // the annulus. With the example above, π·(1.0² − 0.1²)/4 ≈ 0.778, and a flow of 0.5
            // gives 2·0.5/0.778 ≈ 1.29.
            Rotorberakning.v_tilluft = 2 * Tilluft_nedstroms_rotor_data.V_rho_12 / Area_rotor_nav_m_blad;               // Medelhastigheten för tilluftsflödet uppstroms rotorn
            Rotorberakning.v_franluft = 2 * Franluft_uppstroms_rotor_data.V_rho_12 / Area_rotor_nav_m_blad;             // Medelhastigheten för franluftsflödet nedstroms rotorn
            // Tryckfallet beräknas med andragradsekvation av tre parametrar C_Delta_p_2, C_Delta_p_1, C_Delta_p_0
            // från parameterfilen:
            Rotorberakning.Delta_p_tilluft = Rotor.Berakningsdata.C_Delta_p_2 * Math.Pow(Rotorberakning.v_tilluft, 2) + Rotor.Berakningsdata.C_Delta_p_1 * Rotorberakning.v_tilluft + Rotor.Berakningsdata.C_Delta_p_0;
            Rotorberakning.Delta_p_franluft = Rotor.Berakningsdata.C_Delta_p_2 * Math.Pow(Rotorberakning.v_franluft, 2) + Rotor.Berakningsdata.C_Delta_p_1 * Rotorberakning.v_franluft + Rotor.Berakningsdata.C_Delta_p_0;
            // Only the exact strings HY and HP count as hygroscopic, here and in the moisture
            // efficiency below. Any other value, including a different case, is treated as
            // non-hygroscopic.
            if (Rotor.typ == "HY" || Rotor.typ == "HP") // Hygroskopiska rotorer korrigeras med C_tryckfall_hygro.
            {
                Rotorberakning.Delta_p_tilluft = Rotorberakning.Delta_p_tilluft * Rotor.Berakningsdata.C_tryckfall_hygro;
                Rotorberakning.Delta_p_franluft = Rotorberakning.Delta_p_franluft * Rotor.Berakningsdata.C_tryckfall_hygro;
            }
            // Uses the pressure-drop diameter, because d_rotor is reset only on the next line. A
            // scaled diameter of 1.2 gives 290 − 1.2·1000·0.01 = 278.
            Rotorberakning.Delta_p_max = 290 - Rotor.d_rotor * 1000 * 0.01;
            // From here on, d_rotor is the efficiency-scaled diameter. It stays that way on
            // return, and the leakage flow below scales with it.
            Rotor.d_rotor = d_hjul * Rotor.C_verkningsgrad;
            // These geometry lines repeat the ones above with the efficiency diameter. The surface
            // area and velocities used for heat transfer depend on this recomputation.
            C = ((Rotor.d_rotor - Rotor.d_nav) * 1000 / (2 * (Rotor.Berakningsdata.h_vag + Rotor.Berakningsdata.t_folie)));        // Antal skikt exklusive navet
            r = ((Rotor.d_rotor - Rotor.d_nav) / 2 + Rotor.d_nav);                             // Medelradien
            Area_rotor = C * r * Math.PI;                                      // Rotorns area
            Area_veckning = Area_rotor * Rotor.Berakningsdata.n_veckning;                           // Area på veckningarna
            Area_totala_ytan = 2 * Area_rotor * (Rotor.Berakningsdata.b_slatplat / 1000) + 2 * Area_veckning * (Rotor.Berakningsdata.b_veckad_plat / 1000);                   // Rotorns totala yta
            Area_rotor_nav_m_blad = Math.PI * (Math.Pow(Rotor.d_rotor, 2) - Math.Pow(Rotor.d_nav, 2)) / 4;  // Rotorns genomströmningsarea dvs typisk "Area_rotor_nav_m_blad"
            /* * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * */
            /* * * * * * * * * * * * B E R Ä K N I N G   A V   V E R K N I N G S G R A D * * * * * * * * * * * * * */
            // Värmeövergångstalet approximeras med en andragradsekvation i lufthastigheten
            Rotorberakning.v_tilluft = 2 * Tilluft_nedstroms_rotor_data.V_rho_12 / Area_rotor_nav_m_blad;               // Medelhastigheten för tilluftsflödet uppstroms rotorn
            Rotorberakning.v_franluft = 2 * Franluft_uppstroms_rotor_data.V_rho_12 / Area_rotor_nav_m_blad;             // Medelhastigheten för franluftsflödet nedstroms rotorn
            // Each side's heat transfer coefficient is a quadratic in that side's own velocity,
            // with the same three C_alpha parameters on both sides.
            C_alpha_nyttoeffekt_tilluft = Rotor.Berakningsdata.C_alpha_2 * Math.Pow(Rotorberakning.v_tilluft, 2) + Rotor.Berakningsdata.C_alpha_1 * Rotorberakning.v_tilluft + Rotor.Berakningsdata.C_alpha_0;
            // The two sides are combined in series below, as 1/(1/a + 1/b). For example, 40 and 60
            // give 24. If either side is 0, its reciprocal is infinite and the combined
            // coefficient becomes 0.
            C_alpha_nyttoeffekt_franluft = Rotor.Berakningsdata.C_alpha_2 * Math.Pow(Rotorberakning.v_franluft, 2) + Rotor.Berakningsdata.C_alpha_1 * Rotorberakning.v_franluft + Rotor.Berakningsdata.C_alpha_0;
            // Denna formel har erhållits: 1/C_alpha_nyttoeffekt=(1/C_alpha_nyttoeffekt_tilluft)+(1/C_alpha_nyttoeffekt_franluft)
            C_alpha_nyttoeffekt = 1 / ((1 / C_alpha_nyttoeffekt_tilluft) + (1 / C_alpha_nyttoeffekt_franluft));
            // With anvands false, the else branch skips heat and moisture transfer entirely. The
            // supply then leaves as it entered.
            if (anvands)
            {
                // This shifts this call's copy of the exhaust inlet temperature by 0.01 K. The
                // efficiencies below then use the shifted value, so their denominators (Franluft T −
                // Tilluft T) are never zero when the two inlet temperatures were equal.
                if (Franluft_uppstroms_rotor_data.T == Tilluft_uppstroms_rotor_data.T) // Division med noll åtgärdas här
                {   // Om temperaturerna är lika sätts temp 
                    // på frånluften uppströms rotorn till 0.01 grader högre.
                    Franluft_uppstroms_rotor_data.T = Franluft_uppstroms_rotor_data.T + 0.01;
                }
                // The flow ratio is V_tilluft·1.2 / (V_franluft·1.2000001). Because the two densities
                // differ, the ratio is never exactly 1, even when both flows are equal, so
                // (1 − ratio) in the exponent and the denominator stay nonzero. With equal flows
                // the ratio is about 0.99999992 instead of 1. Keep rho_franluft distinct from
                // rho, or this expression becomes 0/0.
                Rotorberakning.T_tilluft_nedstroms_rotor = (Tilluft_uppstroms_rotor_data.T - Franluft_uppstroms_rotor_data.T - Tilluft_uppstroms_rotor_data.T * (Tilluft_nedstroms_rotor_data.V_rho_12 * rho / (Franluft_uppstroms_rotor_data.V_rho_12 * rho_franluft)) + Franluft_uppstroms_rotor_data.T * Math.Exp((C_alpha_nyttoeffekt * Area_totala_ytan * (1- (Tilluft_nedstroms_rotor_data.V_rho_12 * rho / (Franluft_uppstroms_rotor_data.V_rho_12 * rho_franluft)))) / (1000 * Tilluft_nedstroms_rotor_data.V_rho_12 * rho)) )/(Math.Exp((C_alpha_nyttoeffekt * Area_totala_ytan * (1 - (Tilluft_nedstroms_rotor_data.V_rho_12 * rho / (Franluft_uppstroms_rotor_data.V_rho_12 * rho_franluft)))) / (1000 * Tilluft_nedstroms_rotor_data.V_rho_12 * rho)) - Tilluft_nedstroms_rotor_data.V_rho_12 * rho / (Franluft_uppstroms_rotor_data.V_rho_12 * rho_franluft));
                // The outlet temperature above equals T_t + ε·(T_f − T_t), where ε = (E − 1)/(E −
                // R), E = exp(N·(1 − R)), R is the flow ratio and N =
                // C_alpha_nyttoeffekt·Area_totala_ytan/(1000·V_tilluft·rho). This ratio therefore
                // gives back ε. Example: N = 2 and R ≈ 0.5 give E ≈ 2.718 and ε ≈ 0.775, so 0 and
                // 20 at the inlets give about 15.5 at the outlet.
                Rotorberakning.eta_temperatur_tilluft = (Rotorberakning.T_tilluft_nedstroms_rotor - Tilluft_uppstroms_rotor_data.T) / (Franluft_uppstroms_rotor_data.T - Tilluft_uppstroms_rotor_data.T);
                if (Rotor.typ == "HY" || Rotor.typ == "HP")
                {
                    // The moisture efficiency is the temperature efficiency times a quadratic in
                    // the supply velocity. For example, 0.75 and a factor of 0.8 give 0.6.
                    Rotorberakning.eta_fukthalt = Rotorberakning.eta_temperatur_tilluft*(Rotor.Berakningsdata.C_h_2*Math.Pow(Rotorberakning.v_tilluft,2) + Rotor.Berakningsdata.C_h_1*Rotorberakning.v_tilluft + Rotor.Berakningsdata.C_h_0);
                }
                else
                {
                    Rotorberakning.eta_fukthalt = 0;
                }
                // For hygroscopic types this gives back the quadratic factor, and for other types
                // it gives 0. If eta_temperatur_tilluft is 0, the result is NaN in either case.
                Rotorberakning.C_fukt = Rotorberakning.eta_fukthalt / Rotorberakning.eta_temperatur_tilluft;
                // The supply outlet humidity moves from the supply inlet toward the exhaust inlet
                // by eta_fukthalt. Example: 0.6, 2 and 7 give 2 + 0.6·5 = 5.
                Rotorberakning.x_tilluft_nedstroms_rotor = Rotorberakning.eta_fukthalt * (Rotorberakning.x_franluft_uppstroms_rotor-Rotorberakning.x_tilluft_uppstroms_rotor)+Rotorberakning.x_tilluft_uppstroms_rotor;
                Rotorberakning.h_tilluft_nedstroms_rotor = this.airData.calcTempAndHumidityToEnthalpy(Rotorberakning.T_tilluft_nedstroms_rotor, Rotorberakning.x_tilluft_nedstroms_rotor);
                // The enthalpy efficiency divides by the inlet enthalpy difference. Equal supply
                // and exhaust inlet enthalpies give a zero denominator, even after the temperature
                // nudge above.
                Rotorberakning.eta_entalpi = (Rotorberakning.h_tilluft_nedstroms_rotor - Rotorberakning.h_tilluft_uppstroms_rotor) / (Rotorberakning.h_franluft_uppstroms_rotor - Rotorberakning.h_tilluft_uppstroms_rotor);
            }
            else
            {
                // Without transfer, the supply outlet keeps the inlet temperature and humidity,
                // and all efficiencies and C_fukt are 0.
                Rotorberakning.T_tilluft_nedstroms_rotor = Tilluft_uppstroms_rotor_data.T;
                Rotorberakning.eta_temperatur_tilluft = 0;
                Rotorberakning.eta_fukthalt = 0;
                Rotorberakning.C_fukt = 0;
                Rotorberakning.x_tilluft_nedstroms_rotor = Rotorberakning.x_tilluft_uppstroms_rotor;
                Rotorberakning.h_tilluft_nedstroms_rotor = this.airData.calcTempAndHumidityToEnthalpy(Rotorberakning.T_tilluft_nedstroms_rotor, Rotorberakning.x_tilluft_nedstroms_rotor);
                Rotorberakning.eta_entalpi = 0;
            }
            Rotorberakning.RH_tilluft_nedstroms_rotor = airData.calcRelHumidity(Rotorberakning.T_tilluft_nedstroms_rotor, Rotorberakning.x_tilluft_nedstroms_rotor);
            // Leakage scales with the efficiency diameter, not with d_hjul or the pressure-drop
            // diameter. For example, a diameter of 1.1 and C_lackageflode 0.05 give 1000·1.1·0.05
            // = 55.
            if(Rotor.lackageflode)
            {
                Rotorberakning.V_lackage_rho_12 = 1000 * Rotor.d_rotor * Rotor.Berakningsdata.C_lackageflode;
            }
            else
            {
                Rotorberakning.V_lackage_rho_12 = 0;
            }
            if(Rotor.renblasningsflode)
            {
                // Purge is a fixed fraction of the exhaust inlet volume flow, set by
                // C_renblasningsflode.
                Rotorberakning.V_renblasning_rho_12 = Rotor.Berakningsdata.C_renblasningsflode * Franluft_uppstroms_rotor_data.V_rho_12;
            }
            else
            {
                Rotorberakning.V_renblasning_rho_12 = 0;
            }
            // 1.2f is a float literal, so this factor widens to about 1.20000005 in double. It is
            // not exactly the rho = 1.2 used for the other mass flows.
            Rotorberakning.m_tilluft_nedstroms_rotor = 1.2f * Tilluft_nedstroms_rotor_data.V_rho_12;
            // Dry air is the wet flow divided by 1 + x. For example, 0.6 at x = 0.005 gives about
            // 0.597.
            Rotorberakning.m_tilluft_nedstroms_rotor_torr = Rotorberakning.m_tilluft_nedstroms_rotor / (1 + Rotorberakning.x_tilluft_nedstroms_rotor); 
            Rotorberakning.m_franluft_uppstroms_rotor = rho * Franluft_uppstroms_rotor_data.V_rho_12;
            Rotorberakning.m_franluft_uppstroms_rotor_torr = Rotorberakning.m_franluft_uppstroms_rotor / (1 + Rotorberakning.x_franluft_uppstroms_rotor);
            // This is positive when the supply air loses moisture on the wheel. That water is
            // added to the exhaust side in the moisture and mass balances below.
            Rotorberakning.m_vatten_hygro = Rotorberakning.m_tilluft_nedstroms_rotor_torr * (Rotorberakning.x_tilluft_uppstroms_rotor - Rotorberakning.x_tilluft_nedstroms_rotor);
            // Leakage and purge air leave the supply side at supply inlet moisture, so their dry
            // mass divides by 1 + x_tilluft_uppstroms.
            Rotorberakning.m_lackage = rho * Rotorberakning.V_lackage_rho_12;
            Rotorberakning.m_lackage_torr = Rotorberakning.m_lackage / (1 + Rotorberakning.x_tilluft_uppstroms_rotor);
            Rotorberakning.m_renblasning = rho * Rotorberakning.V_renblasning_rho_12;
            Rotorberakning.m_renblasning_torr = Rotorberakning.m_renblasning / (1 + Rotorberakning.x_tilluft_uppstroms_rotor);
            // The supply inlet dry flow is the delivered dry flow plus leakage and purge. This
            // order makes m_tilluft_torr below always 0.
            Rotorberakning.m_tilluft_uppstroms_rotor_torr = Rotorberakning.m_tilluft_nedstroms_rotor_torr + Rotorberakning.m_lackage_torr + Rotorberakning.m_renblasning_torr;
            // The supply inlet wet flow includes the leakage and purge air that leave it, all at
            // supply inlet humidity.
            Rotorberakning.m_tilluft_uppstroms_rotor = Rotorberakning.m_tilluft_uppstroms_rotor_torr * (1 + Rotorberakning.x_tilluft_uppstroms_rotor);
            // This reproduces the supply outlet mass set earlier, apart from rounding, because it
            // multiplies back by the same 1 + x.
            Rotorberakning.m_tilluft_nedstroms_rotor = Rotorberakning.m_tilluft_nedstroms_rotor_torr * (1 + Rotorberakning.x_tilluft_nedstroms_rotor);
            // The exhaust outlet dry flow is the exhaust inlet plus leakage and purge, so
            // m_franluft_torr below is always 0.
            Rotorberakning.m_franluft_nedstroms_rotor_torr = Rotorberakning.m_franluft_uppstroms_rotor_torr + Rotorberakning.m_lackage_torr + Rotorberakning.m_renblasning_torr;
            /* * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * * */
            /* * * * * * * * * * * * Franluftsberäkningarna med lackage och renblasning * * * * * * * * * * * * * */
            if (anvands)
            {
                // Water balance over the exhaust side. The numerator adds the water in the exhaust
                // inlet, the water in the leakage and purge at supply humidity, and the water the
                // supply gave up. Dividing by the total dry outlet flow gives the mixed humidity.
                Rotorberakning.x_franluft_nedstroms_rotor = (Rotorberakning.m_franluft_uppstroms_rotor_torr * Rotorberakning.x_franluft_uppstroms_rotor + (Rotorberakning.m_lackage_torr + Rotorberakning.m_renblasning_torr) * Rotorberakning.x_tilluft_uppstroms_rotor + Rotorberakning.m_vatten_hygro) / Rotorberakning.m_franluft_nedstroms_rotor_torr;
                // Leaves out the leakage and purge water. The denominator reduces to
                // m_franluft_uppstroms_rotor_torr, so a zero exhaust inlet flow gives a division
                // by zero here.
                Rotorberakning.x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = (Rotorberakning.m_franluft_uppstroms_rotor_torr * Rotorberakning.x_franluft_uppstroms_rotor + Rotorberakning.m_vatten_hygro) / (Rotorberakning.m_franluft_nedstroms_rotor_torr - Rotorberakning.m_lackage_torr - Rotorberakning.m_renblasning_torr);                              
            }
            else
            {
                // Without transfer, the exhaust humidity stays at its inlet value even though
                // leakage and purge at supply humidity still join it. m_franluft below is then
                // nonzero whenever those flows exist and the two inlet humidities differ.
                Rotorberakning.x_franluft_nedstroms_rotor = Rotorberakning.x_franluft_uppstroms_rotor;
                Rotorberakning.x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = Rotorberakning.x_franluft_uppstroms_rotor;
            }
            Rotorberakning.m_franluft_nedstroms_rotor = Rotorberakning.m_franluft_nedstroms_rotor_torr * (1 + Rotorberakning.x_franluft_nedstroms_rotor);
            // Energy balance on dry air. All that enters (the exhaust inlet plus the full supply
            // inlet, including leakage and purge) minus the supply that leaves is divided by the
            // exhaust outlet dry flow.
            Rotorberakning.h_franluft_nedstroms_rotor = (Rotorberakning.m_franluft_uppstroms_rotor_torr * Rotorberakning.h_franluft_uppstroms_rotor + Rotorberakning.m_tilluft_uppstroms_rotor_torr * Rotorberakning.h_tilluft_uppstroms_rotor - Rotorberakning.m_tilluft_nedstroms_rotor_torr * Rotorberakning.h_tilluft_nedstroms_rotor) / Rotorberakning.m_franluft_nedstroms_rotor_torr;
            // Removes the leakage and purge enthalpy at supply inlet state. The denominator again
            // equals the exhaust inlet dry flow.
            Rotorberakning.h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = (Rotorberakning.m_franluft_nedstroms_rotor_torr * Rotorberakning.h_franluft_nedstroms_rotor - (Rotorberakning.m_lackage_torr + Rotorberakning.m_renblasning_torr) * Rotorberakning.h_tilluft_uppstroms_rotor) / (Rotorberakning.m_franluft_nedstroms_rotor_torr - Rotorberakning.m_lackage_torr - Rotorberakning.m_renblasning_torr);                         
            // Temperatures are recovered from enthalpy and humidity. Only the first of the two
            // includes mixing with leakage and purge.
            Rotorberakning.T_franluft_nedstroms_rotor = this.airData.calcEnthalpyAndHumidityToTemp(Rotorberakning.h_franluft_nedstroms_rotor, Rotorberakning.x_franluft_nedstroms_rotor);
            Rotorberakning.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode = this.airData.calcEnthalpyAndHumidityToTemp(Rotorberakning.h_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode, Rotorberakning.x_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode);
            if (anvands)
            {
                // The denominator is nonzero because of the temperature nudge above.
                Rotorberakning.eta_temperatur_franluft = (Franluft_uppstroms_rotor_data.T - Rotorberakning.T_franluft_nedstroms_rotor) / (Franluft_uppstroms_rotor_data.T - Tilluft_uppstroms_rotor_data.T);
                // This replaces the value assigned just above. The stored exhaust efficiency is
                // therefore based on the outlet temperature without leakage and purge.
                Rotorberakning.eta_temperatur_franluft = (Franluft_uppstroms_rotor_data.T - Rotorberakning.T_franluft_nedstroms_rotor_utan_lackageflode_och_renblasningsflode) / (Franluft_uppstroms_rotor_data.T - Tilluft_uppstroms_rotor_data.T);
            }
            else
            {
                Rotorberakning.eta_temperatur_franluft = 0;
            }
            // RH is taken at the mixed outlet state, including leakage and purge.
            Rotorberakning.RH_franluft_nedstroms_rotor = this.airData.calcRelHumidity(Rotorberakning.T_franluft_nedstroms_rotor, Rotorberakning.x_franluft_nedstroms_rotor);
            // Wet-mass residual of the supply side. Substituting the rebuilt wet flows leaves
            // m_tilluft_nedstroms_rotor_torr·(x_in − x_out) − m_vatten_hygro, which is 0 apart
            // from rounding.
            Rotorberakning.m_tilluft = Rotorberakning.m_tilluft_uppstroms_rotor - Rotorberakning.m_lackage - Rotorberakning.m_renblasning - Rotorberakning.m_tilluft_nedstroms_rotor - Rotorberakning.m_vatten_hygro;
            // Wet-mass residual of the exhaust side. When anvands is true, the moisture balance
            // above makes it 0 apart from rounding. When anvands is false, see the note on the
            // unchanged exhaust humidity.
            Rotorberakning.m_franluft = Rotorberakning.m_franluft_uppstroms_rotor + Rotorberakning.m_lackage + Rotorberakning.m_renblasning - Rotorberakning.m_franluft_nedstroms_rotor + Rotorberakning.m_vatten_hygro;
            Rotorberakning.m_tilluft_torr = Rotorberakning.m_tilluft_nedstroms_rotor_torr + Rotorberakning.m_lackage_torr + Rotorberakning.m_renblasning_torr - Rotorberakning.m_tilluft_uppstroms_rotor_torr;
            Rotorberakning.m_franluft_torr = Rotorberakning.m_franluft_uppstroms_rotor_torr + Rotorberakning.m_lackage_torr + Rotorberakning.m_renblasning_torr - Rotorberakning.m_franluft_nedstroms_rotor_torr;
            // Enthalpy flow out of the supply side minus in, using a supply inlet dry flow that
            // includes leakage and purge.
            Rotorberakning.Q_tilluft_total = Rotorberakning.m_tilluft_nedstroms_rotor_torr * Rotorberakning.h_tilluft_nedstroms_rotor - Rotorberakning.m_tilluft_uppstroms_rotor_torr * Rotorberakning.h_tilluft_uppstroms_rotor;
            // Substituting h_franluft_nedstroms_rotor shows that this equals Q_tilluft_total by
            // construction.
            Rotorberakning.Q_franluft_total = Rotorberakning.m_franluft_uppstroms_rotor_torr * Rotorberakning.h_franluft_uppstroms_rotor - Rotorberakning.m_franluft_nedstroms_rotor_torr * Rotorberakning.h_franluft_nedstroms_rotor;
            // Both exclusive values simplify to
            // m_tilluft_nedstroms_rotor_torr·(h_tilluft_nedstroms_rotor −
            // h_tilluft_uppstroms_rotor), so they are equal as well.
            Rotorberakning.Q_tilluft_exklusive_lackageflode_och_renblasningsflode = Rotorberakning.m_tilluft_nedstroms_rotor_torr * Rotorberakning.h_tilluft_nedstroms_rotor - (Rotorberakning.m_tilluft_uppstroms_rotor_torr - Rotorberakning.m_lackage_torr - Rotorberakning.m_renblasning_torr) * Rotorberakning.h_tilluft_uppstroms_rotor;
            Rotorberakning.Q_franluft_exklusive_lackageflode_och_renblasningsflode = Rotorberakning.m_franluft_uppstroms_rotor_torr * Rotorberakning.h_franluft_uppstroms_rotor - (Rotorberakning.m_franluft_nedstroms_rotor_torr * Rotorberakning.h_franluft_nedstroms_rotor - (Rotorberakning.m_lackage_torr + Rotorberakning.m_renblasning_torr)* Rotorberakning.h_tilluft_uppstroms_rotor);

            return Rotorberakning;
        }
        /// <summary>
        /// Fills the shared Hamta_rotordata record from its arguments and attaches the file
        /// parameters for struktur. aggregat must not be null.
        /// </summary>
        public Rotordata hamta_rotordata(string aggregat, string diametertyp, string typ, string struktur, double h_vag)
        {
            // A value of up to four characters is used whole as storlek.
            if (aggregat.Length <= 4)
            {
                Hamta_rotordata.storlek = aggregat;
            }
            else
            {
                // Longer values take four characters starting at position 10. That needs at least
                // 14 characters; lengths 5 to 13 make Substring throw ArgumentOutOfRangeException.
                Hamta_rotordata.storlek = aggregat.Substring(10, 4);
                // A hyphen in the fourth of those characters cuts storlek down to three
                // characters.
                if (Hamta_rotordata.storlek.Substring(3, 1) == "-")
                {
                    Hamta_rotordata.storlek = Hamta_rotordata.storlek.Substring(0, 3);
                }
            }
            Hamta_rotordata.diametertyp = diametertyp;
            Hamta_rotordata.typ = typ;
            Hamta_rotordata.struktur = struktur;
            Hamta_rotordata.h_vag = h_vag;
            // A later berakna_rotor call reads the parameters again and replaces these, because it
            // assigns Berakningsdata itself.
            Hamta_rotordata.Berakningsdata = hamta_rotorberakningsindata(Hamta_rotordata.struktur);
            return Hamta_rotordata;
        }

        /// <summary>
        /// Reads the parameter file and returns the row for struktur, as chosen by
        /// Csv.rotorberakningsdata.
        /// </summary>
        public Rotorberakningsdata hamta_rotorberakningsindata(string struktur)
        {
            Csv Rotor_csv = new Csv();
            bool checkReadCsvFile = false;
            // The file is looked up next to the executing assembly. It is read on every call, so
            // an interpolating berakna_rotor reads it twice.
            Rotor_csv.ReadCsvFile(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "TRotorparameters.3po"), ref checkReadCsvFile);
            // Cells are parsed only when the read flag came back true.
            if (checkReadCsvFile) { Rotor_csv.putCellsInStringArray(); }
            // This lookup runs even when the read flag stayed false. What it returns then depends
            // on Csv.
            return Rotor_csv.rotorberakningsdata(Rotor_csv, struktur);
        }
        /// <summary>
        /// Straight line through (x_1, y_1) and (x_2, y_2), evaluated at x. Values of x outside the
        /// two nodes extrapolate.
        /// </summary>
        public double interpolera(double x, double x_1, double x_2, double y_1, double y_2)
        {
            // Example: nodes (2, 10) and (3, 14) give slope 4, so x = 2.5 returns 12. Equal x_1
            // and x_2 divide by zero, and double arithmetic then returns an infinite or NaN result
            // instead of throwing.
            return y_1 + ((y_1 - y_2) / (x_1 - x_2)) * (x - x_1);
        }
    }
}
