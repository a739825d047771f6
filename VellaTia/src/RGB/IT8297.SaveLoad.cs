/*
 * Saves and restores both LED strips' current effect settings to and from an INI file, all under
 * the "Luminous" section. SaveButtonClick writes each strip's selected effect index and the
 * fifteen fields of that one effect entry; entries for unselected effects are not written.
 * LoadButtonClick parses every key into locals first, so a missing or malformed value leaves the
 * live tables untouched. It then copies the values into EffectsParameter0/1 and re-sends them
 * through SelectedEffectsRestore and Apply, with the strip selector's change handler detached.
 */
using Microsoft.Win32;
using System;
using System.Windows;

namespace VellaTia.RGB
{
    public partial class IT8297
    {
		/// <summary>
		/// Writes one key per value into dc.FileName. Every value goes through string.Format with
		/// "{0}", so numbers are stored in decimal; for example, a Color0 of 0xff0000 is written as
		/// 16711680, which int.Parse in LoadButtonClick reads back.
		/// </summary>
		internal override void SaveButtonClick(SaveFileDialog dc)
		{
            // The selection is stored as "index;name", e.g. "8;Lighting_OFF" for the last effect.
            // On load only the part before the semicolon is parsed, so the name is there for a
            // reader of the file.
            INIFile.WriteValue("Luminous", "SelectedEffect0", string.Format("{0};{1}", SelectedEffect0, (EffectsEnum)SelectedEffect0), dc.FileName);
            INIFile.WriteValue("Luminous", "SelectedEffect1", string.Format("{0};{1}", SelectedEffect1, (EffectsEnum)SelectedEffect1), dc.FileName);

			// Only the entry at the strip's current selection is saved. Reserved0 is not written,
			// and the other eight entries of EffectsParameter0 are not stored.
			INIFile.WriteValue("Luminous", "Effect0_Zone_Start", string.Format("{0}", EffectsParameter0[SelectedEffect0].Zone_Start), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Zone_End", string.Format("{0}", EffectsParameter0[SelectedEffect0].Zone_End), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Mode_Sel", string.Format("{0}", EffectsParameter0[SelectedEffect0].Mode_Sel), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Max_brigntness", string.Format("{0}", EffectsParameter0[SelectedEffect0].Max_brigntness), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Min_brigntness", string.Format("{0}", EffectsParameter0[SelectedEffect0].Min_brigntness), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Color0", string.Format("{0}", EffectsParameter0[SelectedEffect0].Color0), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Color1", string.Format("{0}", EffectsParameter0[SelectedEffect0].Color1), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Time_base0", string.Format("{0}", EffectsParameter0[SelectedEffect0].Time_base0), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Time_base1", string.Format("{0}", EffectsParameter0[SelectedEffect0].Time_base1), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Time_base2", string.Format("{0}", EffectsParameter0[SelectedEffect0].Time_base2), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Time_base3", string.Format("{0}", EffectsParameter0[SelectedEffect0].Time_base3), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Ctrl_value0", string.Format("{0}", EffectsParameter0[SelectedEffect0].Ctrl_value0), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Ctrl_value1", string.Format("{0}", EffectsParameter0[SelectedEffect0].Ctrl_value1), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Ctrl_value2", string.Format("{0}", EffectsParameter0[SelectedEffect0].Ctrl_value2), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect0_Ctrl_value3", string.Format("{0}", EffectsParameter0[SelectedEffect0].Ctrl_value3), dc.FileName);

			// Same fifteen fields for strip 2, taken from EffectsParameter1 at SelectedEffect1 and
			// written under keys prefixed Effect1_.
			INIFile.WriteValue("Luminous", "Effect1_Zone_Start", string.Format("{0}", EffectsParameter1[SelectedEffect1].Zone_Start), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Zone_End", string.Format("{0}", EffectsParameter1[SelectedEffect1].Zone_End), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Mode_Sel", string.Format("{0}", EffectsParameter1[SelectedEffect1].Mode_Sel), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Max_brigntness", string.Format("{0}", EffectsParameter1[SelectedEffect1].Max_brigntness), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Min_brigntness", string.Format("{0}", EffectsParameter1[SelectedEffect1].Min_brigntness), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Color0", string.Format("{0}", EffectsParameter1[SelectedEffect1].Color0), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Color1", string.Format("{0}", EffectsParameter1[SelectedEffect1].Color1), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Time_base0", string.Format("{0}", EffectsParameter1[SelectedEffect1].Time_base0), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Time_base1", string.Format("{0}", EffectsParameter1[SelectedEffect1].Time_base1), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Time_base2", string.Format("{0}", EffectsParameter1[SelectedEffect1].Time_base2), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Time_base3", string.Format("{0}", EffectsParameter1[SelectedEffect1].Time_base3), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Ctrl_value0", string.Format("{0}", EffectsParameter1[SelectedEffect1].Ctrl_value0), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Ctrl_value1", string.Format("{0}", EffectsParameter1[SelectedEffect1].Ctrl_value1), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Ctrl_value2", string.Format("{0}", EffectsParameter1[SelectedEffect1].Ctrl_value2), dc.FileName);
			INIFile.WriteValue("Luminous", "Effect1_Ctrl_value3", string.Format("{0}", EffectsParameter1[SelectedEffect1].Ctrl_value3), dc.FileName);

            // The Note key is written last and LoadButtonClick does not read it.
            INIFile.WriteValue("Luminous", "Note", "Don't modify", dc.FileName);
		}

        /// <summary>
        /// Reads everything before touching any state: each of the 32 keys is parsed into a local,
        /// and the tables change only when all of them parse.
        /// </summary>
        internal override void LoadButtonClick(OpenFileDialog dc)
        {
            // These locals default to zero, but they are used only when IsSuccess stays true, so
            // the defaults never reach the tables.
            int _SelectedEffect0= 0, _SelectedEffect1= 0;
            byte _Zone_Start0 = 0, _Zone_End0 = 0, _Mode_Sel0 = 0, _Max_brigntness0 = 0, _Min_brigntness0 = 0;
            int _Color0_0 = 0, _Color1_0 = 0;
            short _Time_base0_0 = 0, _Time_base1_0 = 0, _Time_base2_0 = 0, _Time_base3_0 = 0;
            byte _Ctrl_value0_0 = 0, _Ctrl_value1_0 = 0, _Ctrl_value2_0 = 0, _Ctrl_value3_0 = 0;
            byte _Zone_Start1 = 0, _Zone_End1 = 0, _Mode_Sel1 = 0, _Max_brigntness1 = 0, _Min_brigntness1 = 0;
            int _Color0_1 = 0, _Color1_1 = 0;
            short _Time_base0_1 = 0, _Time_base1_1 = 0, _Time_base2_1 = 0, _Time_base3_1 = 0;
            byte _Ctrl_value0_1 = 0, _Ctrl_value1_1 = 0, _Ctrl_value2_1 = 0, _Ctrl_value3_1 = 0;

            // Turns false on the first exception inside the try, whatever its cause; the remaining
            // keys are then not read.
            bool IsSuccess = true;
            string str;
            try
            {
                // Takes the digits before the first ';'. If the value has no semicolon, IndexOf
                // gives -1 and Substring throws, which the catch turns into a failed load.
                str = (string)INIFile.ReadValue("Luminous", "SelectedEffect0", dc.FileName);
                _SelectedEffect0 = int.Parse(str.Substring(0, str.IndexOf(";")));

                str = (string)INIFile.ReadValue("Luminous", "Effect0_Zone_Start", dc.FileName);
                // byte.Parse rejects values outside 0..255; for example, "300" throws
                // OverflowException, and the catch ends the load with nothing applied.
                _Zone_Start0 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Zone_End", dc.FileName);
                _Zone_End0 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Mode_Sel", dc.FileName);
                _Mode_Sel0 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Max_brigntness", dc.FileName);
                _Max_brigntness0 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Min_brigntness", dc.FileName);
                _Min_brigntness0 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Color0", dc.FileName);
                _Color0_0 = int.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Color1", dc.FileName);
                _Color1_0 = int.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Time_base0", dc.FileName);
                // Time bases are parsed as short, so any value outside -32768..32767 fails the
                // whole load.
                _Time_base0_0 = short.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Time_base1", dc.FileName);
                _Time_base1_0 = short.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Time_base2", dc.FileName);
                _Time_base2_0 = short.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Time_base3", dc.FileName);
                _Time_base3_0 = short.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Ctrl_value0", dc.FileName);
                _Ctrl_value0_0 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Ctrl_value1", dc.FileName);
                _Ctrl_value1_0 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Ctrl_value2", dc.FileName);
                _Ctrl_value2_0 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect0_Ctrl_value3", dc.FileName);
                _Ctrl_value3_0 = byte.Parse(str);

                // Strip 2's selection uses the same "index;name" format and parsing as strip 1.
                str = (string)INIFile.ReadValue("Luminous", "SelectedEffect1", dc.FileName);
                _SelectedEffect1 = int.Parse(str.Substring(0, str.IndexOf(";")));

                str = (string)INIFile.ReadValue("Luminous", "Effect1_Zone_Start", dc.FileName);
                _Zone_Start1 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Zone_End", dc.FileName);
                _Zone_End1 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Mode_Sel", dc.FileName);
                _Mode_Sel1 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Max_brigntness", dc.FileName);
                _Max_brigntness1 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Min_brigntness", dc.FileName);
                _Min_brigntness1 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Color0", dc.FileName);
                _Color0_1 = int.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Color1", dc.FileName);
                _Color1_1 = int.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Time_base0", dc.FileName);
                _Time_base0_1 = short.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Time_base1", dc.FileName);
                _Time_base1_1 = short.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Time_base2", dc.FileName);
                _Time_base2_1 = short.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Time_base3", dc.FileName);
                _Time_base3_1 = short.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Ctrl_value0", dc.FileName);
                _Ctrl_value0_1 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Ctrl_value1", dc.FileName);
                _Ctrl_value1_1 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Ctrl_value2", dc.FileName);
                _Ctrl_value2_1 = byte.Parse(str);
                str = (string)INIFile.ReadValue("Luminous", "Effect1_Ctrl_value3", dc.FileName);
                _Ctrl_value3_1 = byte.Parse(str);
            }
            catch
            {
                // Any failure discards all parsed values. No table, selection or device write
                // changes, and no message is shown.
                IsSuccess = false;
            }

            if (IsSuccess)
            {
                //Restore Effect0 Parameter to dedicated array
                SelectedEffect0 = _SelectedEffect0;
                // The loaded index is used directly to pick the slot. Only that slot's fields are
                // replaced; the other effects keep their current values.
                EffectsParameter0[SelectedEffect0].Zone_Start = _Zone_Start0;
                EffectsParameter0[SelectedEffect0].Zone_End = _Zone_End0;
                EffectsParameter0[SelectedEffect0].Mode_Sel = _Mode_Sel0;
                EffectsParameter0[SelectedEffect0].Max_brigntness = _Max_brigntness0;
                EffectsParameter0[SelectedEffect0].Min_brigntness = _Min_brigntness0;
                EffectsParameter0[SelectedEffect0].Color0 = _Color0_0;
                EffectsParameter0[SelectedEffect0].Color1 = _Color1_0;
                EffectsParameter0[SelectedEffect0].Time_base0 = _Time_base0_0;
                EffectsParameter0[SelectedEffect0].Time_base1 = _Time_base1_0;
                EffectsParameter0[SelectedEffect0].Time_base2 = _Time_base2_0;
                EffectsParameter0[SelectedEffect0].Time_base3 = _Time_base3_0;
                EffectsParameter0[SelectedEffect0].Ctrl_value0 = _Ctrl_value0_0;
                EffectsParameter0[SelectedEffect0].Ctrl_value1 = _Ctrl_value1_0;
                EffectsParameter0[SelectedEffect0].Ctrl_value2 = _Ctrl_value2_0;
                EffectsParameter0[SelectedEffect0].Ctrl_value3 = _Ctrl_value3_0;

                //Restore Effect1 Parameter to dedicated array
                SelectedEffect1 = _SelectedEffect1;
                EffectsParameter1[SelectedEffect1].Zone_Start = _Zone_Start1;
                EffectsParameter1[SelectedEffect1].Zone_End = _Zone_End1;
                EffectsParameter1[SelectedEffect1].Mode_Sel = _Mode_Sel1;
                EffectsParameter1[SelectedEffect1].Max_brigntness = _Max_brigntness1;
                EffectsParameter1[SelectedEffect1].Min_brigntness = _Min_brigntness1;
                EffectsParameter1[SelectedEffect1].Color0 = _Color0_1;
                EffectsParameter1[SelectedEffect1].Color1 = _Color1_1;
                EffectsParameter1[SelectedEffect1].Time_base0 = _Time_base0_1;
                EffectsParameter1[SelectedEffect1].Time_base1 = _Time_base1_1;
                EffectsParameter1[SelectedEffect1].Time_base2 = _Time_base2_1;
                EffectsParameter1[SelectedEffect1].Time_base3 = _Time_base3_1;
                EffectsParameter1[SelectedEffect1].Ctrl_value0 = _Ctrl_value0_1;
                EffectsParameter1[SelectedEffect1].Ctrl_value1 = _Ctrl_value1_1;
                EffectsParameter1[SelectedEffect1].Ctrl_value2 = _Ctrl_value2_1;
                EffectsParameter1[SelectedEffect1].Ctrl_value3 = _Ctrl_value3_1;

                // The label of the effect shown before loading goes back to the normal color. The
                // new active label is highlighted at the end, after the apply steps have changed
                // SelectedEffect.
                LuminousPage.luminouspage.EffectStr[SelectedEffect].Foreground = NormalForeground;

                // The handler is detached while SelectedIndex is set in code, so
                // StripBox_SelectionChanged does not run its restore and setup steps between the
                // two loads. It is attached again after both strips are applied.
                StripBox.SelectionChanged -= StripBox_SelectionChanged;
                #region Apply Strip2
                // Strip 2 is applied first with index 2, so Apply takes its strip-2 branch and
                // writes only EffectsParameter1[SelectedEffect1] to register 0x21.
                SelectedEffect = SelectedEffect1;
                StripBox.SelectedIndex = 2;
                // Restore must put the loaded color, brightness and period into the page controls
                // before Apply, because Apply calls SelectedEffectsSetup, which reads those
                // controls back into the entry. In that round trip, time bases that match neither
                // the Slow nor the Fast preset are replaced by the Normal preset's values.
                SelectedEffectsRestore(EffectsParameter1[SelectedEffect1]);
                Apply();
                #endregion

                #region Apply Strip1
                // With IsOnlyStrip2 set, the selector stays on index 2 and strip 1 is not sent.
                // Otherwise index 0 makes Apply write EffectsParameter0[SelectedEffect0] to strip
                // 1's register, and the selector is left on "Strip 1".
                if (!IsOnlyStrip2)
                {
                    SelectedEffect = SelectedEffect0;
                    StripBox.SelectedIndex = 0;
                    SelectedEffectsRestore(EffectsParameter0[SelectedEffect0]);
                    Apply();
                }
                #endregion
                StripBox.SelectionChanged += StripBox_SelectionChanged;

                // SelectedEffect now holds the last strip applied, so this highlights strip 1's
                // effect, or strip 2's when only strip 2 is used.
                LuminousPage.luminouspage.EffectStr[SelectedEffect].Foreground = ActiveForeground;
            }
        }
    }
}
