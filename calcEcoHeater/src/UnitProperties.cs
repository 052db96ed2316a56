/*
 * Loads the constants for one heat pump unit type from EcoHeaterConst.csv into public fields for
 * later calculation code. calcUnitProperties is the only method. It reads the file through the
 * shared Csv instance, selects the row for the requested unit type and fills the fields one lookup
 * at a time. It returns 0 when every lookup succeeds, or a numeric code at the first failure.
 * Water density and specific heat are not read directly but derived from glycol values at 0 and 30
 * percent. Callers should check the return code before using any field.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO; 
   
namespace calcEcoHeater
{
   /// <summary>
   /// Numeric fields are zero and strings null until calcUnitProperties assigns them. The one
   /// exception is dischargeSuperheatStarValue, which starts at 30 and is never assigned by that
   /// method.
   /// </summary>
   class UnitProperties 
   {
      public string unitType;
      public string evaporatorCode;
      /// <summary>
      /// A single reader per instance; calcUnitProperties calls ReadCsvFile on it again on every
      /// call.
      /// </summary>
      private Csv csvConst = new Csv(); 

      /// <summary>
      /// Density of the glycol and water mix at the requested glycol share, derived from the 0 and
      /// 30 percent table values rather than read for pure water.
      /// </summary>
      public float densityWater; //[kg/m3]
      /// <summary>
      /// Specific heat of the same glycol and water mix, derived the same way as densityWater.
      /// </summary>
      public float CpWater; // [I/kg,K]
      public int Refrigerant;

      public float nCompr; // eff 
      public float volFlowWaterLpS; // [l/s]

      public float volFlowMaxAirm3s; // Uppskattas 
      public float volFlowMinAirm3s; // Uppskattas
      public float comprMinFrequency; 
      public float comprMaxFrequency;
      public float volFlowMinWater_lPerSec;
      public float volFlowMaxWater_lPerSec;
      public float comprMaxCoolingCapacity_kW;

      public float C2waterPressDrop;
      public float C1waterPressDrop;
      public float C0waterPressDrop;

      public int pipeSize; 

      public string fuseAndPowersupply;

      public float finSpacing; //[mm], lamelldelning i förångaren
      public float SurfaceEvaporator; 

      /// <summary>
      /// Warning thresholds, read from their own columns and kept separate from the hard minimum
      /// and maximum limits above.
      /// </summary>
      public float volFlowMinAirm3s_warning;
      public float volFlowMaxAirm3s_warning;
      public float volFlowMinWater_lPerSec_warning; 
      public float volFlowMaxWater_lPerSec_warning; 
      public float comprMinFrequency_warning;
      
      /// <summary>
      /// Stored as a fraction, because the file gives a percentage that is divided by 100.
      /// </summary>
      public float n_evaporation;
      public float subCooling; 
      public float suctionSuperheat;
      public float dTempWaterSuppositionC;

      public float dTCondensationWaterStartValue; 
      public float tempExhaustAirMin; // Med denna parameter känns det överflöding att ange både maxeffekt och vatten och avluftsflöde  
      public float TCondensationMaxC;
      public float nBreakIteration; // factor att bryta iterering vid 
      /// <summary>
      /// Truncated to int from the float found in the file.
      /// </summary>
      public int n_antal_iterationer_max; 
      public float maxHeatDiffComprCondenser; 

      public float C0coilAirPressDrop; 
      public float C1coilAirPressDrop;
      public float C2coilAirPressDrop;

      /// <summary>
      /// Not read from the file, so it stays 30 unless a caller changes it.
      /// </summary>
      public float dischargeSuperheatStarValue = 30f;

      /// <summary>
      /// Warning level for the condensing temperature, read separately from the limit
      /// TCondensationMaxC.
      /// </summary>
      public float TCondMaxWarningC;
      private float TempAirInMinC;
      private float TempAirInMaxC;

      /// <summary>
      /// The RH limits are stored as read; their labels mark them as dimensionless [-].
      /// </summary>
      public float RhAirInMin;
      public float RhAirInMaxWarning;
      public float RhAirInMax; 
      public float TempWaterMin;

      public float dTWaterMax;
      public float dTWaterMin;
      public float n_glycol_min;
      public float n_glycol_max;


      /// <summary>
      /// Return codes are 0 for success, 4001 when the file read fails, 4002 when a column header
      /// is not found and 4003 when a labelled value is not found. Every check returns at once.
      /// Fields assigned before the failing lookup already hold new values, while those after it
      /// keep their previous ones. Flows, frequencies, coefficients and codes come from the row
      /// chosen by inUnitType; the other constants are located by their label.
      /// </summary>
      public int calcUnitProperties(string dataPath, string inUnitType, float inGlycolPcnt, int inRefrigerant, float in_nCompr)
      {
         
         // Stays 0 unless an error path runs; each "return errorMess = n" both assigns and returns
         // the code.
         int errorMess = 0; 
         // error serves the file read and the column and label lookups, while error2 serves only
         // the four glycol constants.
         bool error = false; 
         bool error2 = false; 
         int colIndex;
         int ofsetIncludingString;

         float rhoGlycol0Pcnt = 0; 
         float rhoGlycol30Pcnt = 0;
         float cpGlycol0Pcnt = 0;
         float cpGlycol30Pcnt = 0;

         // These three inputs are stored before the file is read, so they are kept even when the
         // method returns an error code.
         unitType = inUnitType;
         error = false; 
         error2 = false; 

         Refrigerant = inRefrigerant;
         nCompr = in_nCompr;

         // -- Open Const file in data base and 

         // -- Pick out values and if needed calculate at actual water temperature and Airflow
         csvConst.ReadCsvFile(Path.Combine(dataPath, "EcoHeaterConst.csv"), ref error);

         if (error)
         {
            return errorMess = 4001; // Internal Const file is missing
         }

         // Density and Specific Heat of glycol water at 38?C
         ofsetIncludingString = csvConst.getOffsetIncludingStringAtColumn(inUnitType, 0);
         // Order matters here. The row matching inUnitType in column 0 is put into the array
         // before any readValueFromArray(0, colIndex) call below. Its offset is reused for the
         // text cells read with readStringFromArray.
         csvConst.putRowInFloatArray(ofsetIncludingString);

         // Glycol properties are labelled constants. If any of the four is not found, 4003 is
         // returned before densityWater or CpWater change.
         rhoGlycol0Pcnt = csvConst.getValueAfterString("rho_glykolvatten_38C_0pcnt", 0, ref error2);
         if (error2)
         {
            return errorMess = 4003;
         }
         rhoGlycol30Pcnt = csvConst.getValueAfterString("rho_glykolvatten_38C_30pcnt", 0, ref error2);
         if (error2)
         {
            return errorMess = 4003;
         }

         cpGlycol0Pcnt = csvConst.getValueAfterString("C_p_glykolvatten_38C_0pcnt", 0, ref error2);
         if (error2)
         {
            return errorMess = 4003;
         }
         cpGlycol30Pcnt = csvConst.getValueAfterString("C_p_glykolvatten_38C_30pcnt", 0, ref error2);
         if (error2)
         {
            return errorMess = 4003;
         }

         // The glycol percentage is passed with two points: 0 paired with the value read for 0
         // percent, and 30 paired with the value read for 30 percent.
         densityWater = calculations.intExtPol2points(inGlycolPcnt, 0, rhoGlycol0Pcnt, 30, rhoGlycol30Pcnt);
         CpWater = calculations.intExtPol2points(inGlycolPcnt, 0, cpGlycol0Pcnt, 30, cpGlycol30Pcnt);
         
         // Min and Max airflow 
         colIndex = csvConst.getColumnIncludingStringAtColumn("V_luft_in_min [m^3/s]:", ref error);
         // A header that is not found returns 4002. Each flow limit is then taken from the
         // matching column of the unit row.
         if (error)
         {
            return errorMess = 4002;
         }
         volFlowMinAirm3s = csvConst.readValueFromArray(0, colIndex);

         colIndex = csvConst.getColumnIncludingStringAtColumn("V_luft_in_max [m^3/s]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         volFlowMaxAirm3s = csvConst.readValueFromArray(0, colIndex);

         // Min and Max water flow
         colIndex = csvConst.getColumnIncludingStringAtColumn("V_glykolvatten_min [liter/s]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         volFlowMinWater_lPerSec = csvConst.readValueFromArray(0, colIndex);

         colIndex = csvConst.getColumnIncludingStringAtColumn("V_glykolvatten_max [liter/s]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         volFlowMaxWater_lPerSec = csvConst.readValueFromArray(0, colIndex);

         // C2, C1, and C0 pressure drop on water Side
         colIndex = csvConst.getColumnIncludingStringAtColumn("C_2_glykolvattentryckfall [s^2/liter^2]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         // The header units are s^2/liter^2, s/liter and dimensionless, matching a water flow
         // given in liters per second.
         C2waterPressDrop = csvConst.readValueFromArray(0, colIndex);

         colIndex = csvConst.getColumnIncludingStringAtColumn("C_1_glykolvattentryckfall [s/liter]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         C1waterPressDrop = csvConst.readValueFromArray(0, colIndex);

         colIndex = csvConst.getColumnIncludingStringAtColumn("C_0_glykolvattentryckfall [-]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         C0waterPressDrop = csvConst.readValueFromArray(0, colIndex);

         // Compresor speed
         colIndex = csvConst.getColumnIncludingStringAtColumn("f_max [Hz]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         comprMaxFrequency = csvConst.readValueFromArray(0, colIndex);

         colIndex = csvConst.getColumnIncludingStringAtColumn("f_min [Hz]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         comprMinFrequency = csvConst.readValueFromArray(0, colIndex);

         // Evaporator surface area
         colIndex = csvConst.getColumnIncludingStringAtColumn("A_forangare [m^2]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         SurfaceEvaporator = csvConst.readValueFromArray(0, colIndex);


         // Water connection pipe size
         colIndex = csvConst.getColumnIncludingStringAtColumn("d_roranslutning_kondensor [mm]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         // The file value is a float, and the cast truncates it, so 28.9 would become 28.
         pipeSize = (int) csvConst.readValueFromArray(0, colIndex);

         

         // Fuse and powersuplly
         colIndex = csvConst.getColumnIncludingStringAtColumn("RekAvsakring:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         // Read as text from the unit row and not converted to a number.
         fuseAndPowersupply = csvConst.readStringFromArray(0, colIndex, ofsetIncludingString);


         //////////////////////  -- Warnings

         // Min airflow
         colIndex = csvConst.getColumnIncludingStringAtColumn("V_luft_in_min_varning [m^3/s]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         volFlowMinAirm3s_warning = csvConst.readValueFromArray(0, colIndex);

         // Maximum airflow 
         colIndex = csvConst.getColumnIncludingStringAtColumn("V_luft_in_max_varning [m^3/s]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         volFlowMaxAirm3s_warning = csvConst.readValueFromArray(0, colIndex);

         // Minimum water flow
         colIndex = csvConst.getColumnIncludingStringAtColumn("V_glykolvatten_min_varning [liter/s]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         volFlowMinWater_lPerSec_warning = csvConst.readValueFromArray(0, colIndex);

         // Maximum water flow
         colIndex = csvConst.getColumnIncludingStringAtColumn("V_glykolvatten_max_varning [liter/s]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         volFlowMaxWater_lPerSec_warning = csvConst.readValueFromArray(0, colIndex);

         // Min frequency for compressor
         colIndex = csvConst.getColumnIncludingStringAtColumn("f_min_varning [Hz]:", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         comprMinFrequency_warning = csvConst.readValueFromArray(0, colIndex);

         // Evaporator code, depend on unit type and compresser max cooling 
         colIndex = csvConst.getColumnIncludingStringAtColumn("ForangareKod", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         // Also text from the unit row. Like fuseAndPowersupply, it keeps its previous value (null
         // on a new instance) if the method returns earlier.
         evaporatorCode = csvConst.readStringFromArray(0, colIndex, ofsetIncludingString);  

         // Max Cooling Capacity (Maximum power from compressor) 
         colIndex = csvConst.getColumnIncludingStringAtColumn("KomprMaxKylKapacitet", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         comprMaxCoolingCapacity_kW = csvConst.readValueFromArray(0, colIndex);

         // Max Water volume flow rate: Assumed that water on the condenser side has a maximum, 
         colIndex = csvConst.getColumnIncludingStringAtColumn("VolFlodeVatten", ref error);
         if (error)
         {
            return errorMess = 4002;
         }
         // This is the last column lookup. From here on, values are found by their label with
         // getValueAfterString, and a failure returns 4003 instead of 4002.
         volFlowWaterLpS = csvConst.readValueFromArray(0, colIndex);

         // Minimum temperature for output air 
         tempExhaustAirMin = csvConst.getValueAfterString("T_avluft_min [C]:", 0, ref error);
         
         // dTempWaterSuppositionC
         dTempWaterSuppositionC = csvConst.getValueAfterString("Delta_T_glykolvatten_antagande [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Suction Superheat dT_overhettning
         suctionSuperheat = csvConst.getValueAfterString("Delta_T_overhettning [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Subcooling dT_underkylning
         subCooling = csvConst.getValueAfterString("Delta_T_underkylning [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003; // Inhämtning av konstant misslyckades
         }

         //// TCondensationMaxC TCondensationMaxC
         TCondensationMaxC = csvConst.getValueAfterString("T_kondensering_max [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Start value of dT_kondensering_vatten_startvarde
         dTCondensationWaterStartValue = csvConst.getValueAfterString("Delta_T_kondensering_vatten_startvarde [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Evaporation deduction, given in percent
         n_evaporation = csvConst.getValueAfterString("n_forangningsavdrag [-]:", 0, ref error) / 100f;
         // The value read was divided by 100 before this check, so a file entry of 5 is stored as
         // 0.05.
         if (error)
         {
            return errorMess = 4003;
         }

         // C0coilAirPressDrop, 
         C0coilAirPressDrop = csvConst.getValueAfterString("C_forangartryckfall_0 [-]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // C1coilAirPressDrop 
         C1coilAirPressDrop = csvConst.getValueAfterString("C_forangartryckfall_1 [-]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // C2coilAirPressDrop, 
         C2coilAirPressDrop = csvConst.getValueAfterString("C_forangartryckfall_2 [-]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Fin Spacing
         finSpacing = csvConst.getValueAfterString("Delta_L_lamelldelning [mm]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }
         // Break iteration
         nBreakIteration = csvConst.getValueAfterString("nBreakIteration", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }
         // n_antal_iterationer_max
         n_antal_iterationer_max = (int)csvConst.getValueAfterString("n_antal_iterationer_max", 0, ref error);
         // The cast truncates toward zero, so a file value of 12.7 gives 12 iterations.
         if (error)
         {
            return errorMess = 4003;
         }

         // Max tillåten temperaturskillnad mellan kondensorn och kompressorn
         maxHeatDiffComprCondenser = csvConst.getValueAfterString("maxHeatDiffComprCondenser", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // --------- Minmax

         // Max tillåten temperatur på vätskan i kondensorn -- "TempCondensationWarningPosChangeC"
         TCondMaxWarningC = csvConst.getValueAfterString("T_kondensering_max_varning [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Intern Låg Temperatur inluft C -- "tempAirInMinIntC" 
         TempAirInMinC = csvConst.getValueAfterString("T_luft_in_min [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Intern Hög Temperatur inluft C -- "tempAirInMaxIntC"
         TempAirInMaxC = csvConst.getValueAfterString("T_luft_in_max [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }


         // Intern Låg RH inluft [% RH] -- "RhAirInMinIntPercent"
         RhAirInMin = csvConst.getValueAfterString("RH_luft_in_min [-]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // RhAirInMaxWarning
         RhAirInMaxWarning = csvConst.getValueAfterString("RH_luft_in_max_varning [-]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Intern Hög RH inluft [% RH] -- "RhAirInMaxIntPercent" 
         RhAirInMax = csvConst.getValueAfterString("RH_luft_in_max [-]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Intern Låg Temperatur glykolvatten inn C -- "tempWaterMinIntC"
         TempWaterMin = csvConst.getValueAfterString("T_glykolvatten_min [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Intern dT Glykolvatten Hög C -- "dTWaterMaxIntC" GlycolWaterTempDiffMaxC
         dTWaterMax = csvConst.getValueAfterString("Delta_T_glykolvatten_max [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003;
         }

         // Intern dT Glykolvatten Min C GlycolWaterTempDiffMinC
         dTWaterMin = csvConst.getValueAfterString("Delta_T_glykolvatten_min [C]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003; 
         }

         // Glycol share limits, dimensionless per their labels. This method stores them but does
         // not compare inGlycolPcnt against them.
         n_glycol_min = csvConst.getValueAfterString("n_glykol_min [-]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003; 
         }

         n_glycol_max = csvConst.getValueAfterString("n_glykol_max [-]:", 0, ref error);
         if (error)
         {
            return errorMess = 4003; 
         }
     
         // Reaching this line means every lookup succeeded, so errorMess is still 0.
         return errorMess; // OK
      }
   }
}
