/*
 * Builds and queries a project's table of format entries. Each slot of a fixed-size FormatInfo
 * array holds one boolean, numeric or character entry, and the getters expect the slot number to
 * equal the integer value of its FormatID. MakeFormatInfoArray fills Pdp.FiDefaults with the
 * built-in entries, and MakeFormatDictionary must run after it to map each entry's StrName to its
 * slot. Overrides arrive as a FormatSettingList: the update methods write them into a copy or into
 * a given array by replacing slots, while the getters check the list first and fall back to the
 * array. The add and remove methods edit a list in place, keyed by the FormatID integer stored in
 * WhichFormat.
 */
using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Has only static members. Every method works on arrays or lists passed in, or on fields of
    /// the ProjectDetailsPortable it is given, so the class keeps no state of its own.
    /// </summary>
    public class HandleFormats
    {
        /// <summary>
        /// Replaces Pdp.FiDefaults with a new array of EntryConstants.MaxFormats slots and fills
        /// slots 1 through 219 by literal index. Slot 0 is never assigned and stays null, as does
        /// any slot past 219. Each literal must equal (int) of the FormatID on that line, because
        /// the getters read fiArray[(int)fid]; an entry placed at another number would be returned
        /// for the wrong ID or not found. MaxFormats must be at least 220, or the last assignment
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static void MakeFormatInfoArray(ProjectDetailsPortable Pdp)
        {
            // A fresh array is made on each call, so anything still holding the old FiDefaults
            // reference keeps the old entries and flags. DictFormats is not rebuilt here and needs
            // MakeFormatDictionary afterwards.
            Pdp.FiDefaults = new FormatInfo[EntryConstants.MaxFormats];
            // Entries come in three kinds: FormatInfoBoolean takes a bool after the FormatUsable
            // flag, FormatInfoNumeric takes three long values, and FormatInfoCharacter takes a
            // char. The name argument comes from FormatID.ToString() and the display text from
            // AllTexts.
            Pdp.FiDefaults[1] = new FormatInfoBoolean(FormatID.ABF.ToString(), AllTexts.INF_Format_ABF, FormatUsable.CLExecute, true);
            Pdp.FiDefaults[2] = new FormatInfoBoolean(FormatID.ADF.ToString(), AllTexts.INF_Format_ADF, FormatUsable.CLExecute, false);
            Pdp.FiDefaults[3] = new FormatInfoBoolean(FormatID.AID.ToString(), AllTexts.INF_Format_AID, FormatUsable.TXPrintOnly, true);
            Pdp.FiDefaults[4] = new FormatInfoNumeric(FormatID.ANC.ToString(), AllTexts.INF_Format_ANC, FormatUsable.ExecuteOnly, 0, -1000, 1);
            Pdp.FiDefaults[5] = new FormatInfoBoolean(FormatID.ANF.ToString(), AllTexts.INF_Format_ANF, FormatUsable.CLExecute, true);
            Pdp.FiDefaults[6] = new FormatInfoNumeric(FormatID.ANR.ToString(), AllTexts.INF_Format_ANR, FormatUsable.ExecuteOnly, 0, -1000, 1);
            Pdp.FiDefaults[7] = new FormatInfoBoolean(FormatID.ANV.ToString(), AllTexts.INF_Format_ANV, FormatUsable.ExecuteOnly, false);
            Pdp.FiDefaults[8] = new FormatInfoBoolean(FormatID.ATF.ToString(), AllTexts.INF_Format_ATF, FormatUsable.CLExecute, false);
            Pdp.FiDefaults[9] = new FormatInfoBoolean(FormatID.ATN.ToString(), AllTexts.INF_Format_ATN, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[10] = new FormatInfoBoolean(FormatID.AVG.ToString(), AllTexts.INF_Format_AVG, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[11] = new FormatInfoBoolean(FormatID.BAL.ToString(), AllTexts.INF_Format_BAL, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[12] = new FormatInfoBoolean(FormatID.BCS.ToString(), AllTexts.INF_Format_BCS, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[13] = new FormatInfoBoolean(FormatID.BRS.ToString(), AllTexts.INF_Format_BRS, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[14] = new FormatInfoBoolean(FormatID.BST.ToString(), AllTexts.INF_Format_BST, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[15] = new FormatInfoBoolean(FormatID.BTR.ToString(), AllTexts.INF_Format_BTR, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[16] = new FormatInfoBoolean(FormatID.BTS.ToString(), AllTexts.INF_Format_BTS, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[17] = new FormatInfoBoolean(FormatID.BTV.ToString(), AllTexts.INF_Format_BTV, FormatUsable.CLCompile, false);
            Pdp.FiDefaults[18] = new FormatInfoBoolean(FormatID.CAP.ToString(), AllTexts.INF_Format_CAP, FormatUsable.CLCompile, false);
            // First character entry. The char is passed exactly as written, e.g. the CDH line
            // passes a single backslash through the escape '\\' and the CDS line passes a space.
            Pdp.FiDefaults[19] = new FormatInfoCharacter(FormatID.CAZ.ToString(), AllTexts.INF_Format_CAZ, FormatUsable.PrintOnly, '-');
            Pdp.FiDefaults[20] = new FormatInfoCharacter(FormatID.CDH.ToString(), AllTexts.INF_Format_CDH, FormatUsable.CLCompile, '\\');
            Pdp.FiDefaults[21] = new FormatInfoCharacter(FormatID.CDI.ToString(), AllTexts.INF_Format_CDI, FormatUsable.CLCompile, ';');
            Pdp.FiDefaults[22] = new FormatInfoCharacter(FormatID.CDL.ToString(), AllTexts.INF_Format_CDL, FormatUsable.CLCompile, '*');
            Pdp.FiDefaults[23] = new FormatInfoCharacter(FormatID.CDO.ToString(), AllTexts.INF_Format_CDO, FormatUsable.CLCompile, '^');
            Pdp.FiDefaults[24] = new FormatInfoCharacter(FormatID.CDS.ToString(), AllTexts.INF_Format_CDS, FormatUsable.CLCompile, ' ');
            Pdp.FiDefaults[25] = new FormatInfoNumeric(FormatID.CHG.ToString(), AllTexts.INF_Format_CHG, FormatUsable.TXPrintOnly, 3, 0, 100);
            Pdp.FiDefaults[26] = new FormatInfoNumeric(FormatID.CHI.ToString(), AllTexts.INF_Format_CHI, FormatUsable.TXPrintOnly, 0, 0, 2);
            Pdp.FiDefaults[27] = new FormatInfoBoolean(FormatID.CIT.ToString(), AllTexts.INF_Format_CIT, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[28] = new FormatInfoBoolean(FormatID.CKT.ToString(), AllTexts.INF_Format_CKT, FormatUsable.CLExecute, false);
            Pdp.FiDefaults[29] = new FormatInfoNumeric(FormatID.CLG.ToString(), AllTexts.INF_Format_CLG, FormatUsable.TXPrintOnly, 1, 0, 100);
            Pdp.FiDefaults[30] = new FormatInfoCharacter(FormatID.CLM.ToString(), AllTexts.INF_Format_CLM, FormatUsable.PrintOnly, '<');
            Pdp.FiDefaults[31] = new FormatInfoNumeric(FormatID.CLW.ToString(), AllTexts.INF_Format_CLW, FormatUsable.PrintOnly, 9, 1, 100);
            Pdp.FiDefaults[32] = new FormatInfoCharacter(FormatID.CMS.ToString(), AllTexts.INF_Format_CMS, FormatUsable.PrintOnly, '~');
            Pdp.FiDefaults[33] = new FormatInfoBoolean(FormatID.CNF.ToString(), AllTexts.INF_Format_CNF, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[34] = new FormatInfoBoolean(FormatID.CNT.ToString(), AllTexts.INF_Format_CNT, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[35] = new FormatInfoCharacter(FormatID.CNZ.ToString(), AllTexts.INF_Format_CNZ, FormatUsable.PrintOnly, '*');
            Pdp.FiDefaults[36] = new FormatInfoBoolean(FormatID.CON.ToString(), AllTexts.INF_Format_CON, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[37] = new FormatInfoCharacter(FormatID.CPC.ToString(), AllTexts.INF_Format_CPC, FormatUsable.CLCompile, '!');
            Pdp.FiDefaults[38] = new FormatInfoBoolean(FormatID.CRH.ToString(), AllTexts.INF_Format_CRH, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[39] = new FormatInfoBoolean(FormatID.CRV.ToString(), AllTexts.INF_Format_CRV, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[40] = new FormatInfoCharacter(FormatID.CTU.ToString(), AllTexts.INF_Format_CTU, FormatUsable.TXPrintOnly, '-');
            // Entries tagged FormatUsable.Obsolete (CUM here, and JUX, TRU and WBP below) still
            // get a slot, and they get a dictionary key as well, because MakeFormatDictionary
            // skips only null slots.
            Pdp.FiDefaults[41] = new FormatInfoNumeric(FormatID.CUM.ToString(), AllTexts.INF_Format_CUM, FormatUsable.Obsolete, 0, 0, 0);
            Pdp.FiDefaults[42] = new FormatInfoCharacter(FormatID.CUV.ToString(), AllTexts.INF_Format_CUV, FormatUsable.TXPrintOnly, '-');
            Pdp.FiDefaults[43] = new FormatInfoCharacter(FormatID.CZP.ToString(), AllTexts.INF_Format_CZP, FormatUsable.PrintOnly, '-');
            Pdp.FiDefaults[44] = new FormatInfoBoolean(FormatID.DAT.ToString(), AllTexts.INF_Format_DAT, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[45] = new FormatInfoBoolean(FormatID.DBL.ToString(), AllTexts.INF_Format_DBL, FormatUsable.CLExecute, true);
            Pdp.FiDefaults[46] = new FormatInfoBoolean(FormatID.DIS.ToString(), AllTexts.INF_Format_DIS, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[47] = new FormatInfoNumeric(FormatID.DPA.ToString(), AllTexts.INF_Format_DPA, FormatUsable.PrintOnly, 1, 0, 15);
            Pdp.FiDefaults[48] = new FormatInfoBoolean(FormatID.DPL.ToString(), AllTexts.INF_Format_DPL, FormatUsable.TXPrintOnly, true);
            Pdp.FiDefaults[49] = new FormatInfoNumeric(FormatID.DPR.ToString(), AllTexts.INF_Format_DPR, FormatUsable.PrintOnly, 0, 0, 15);
            Pdp.FiDefaults[50] = new FormatInfoNumeric(FormatID.DPS.ToString(), AllTexts.INF_Format_DPS, FormatUsable.PrintOnly, 2, 0, 15);
            Pdp.FiDefaults[51] = new FormatInfoNumeric(FormatID.DPT.ToString(), AllTexts.INF_Format_DPT, FormatUsable.PrintOnly, 0, 0, 15);
            Pdp.FiDefaults[52] = new FormatInfoNumeric(FormatID.DPW.ToString(), AllTexts.INF_Format_DPW, FormatUsable.PrintOnly, 5, 0, 15);
            Pdp.FiDefaults[53] = new FormatInfoBoolean(FormatID.EMS.ToString(), AllTexts.INF_Format_EMS, FormatUsable.CLExecute, false);
            Pdp.FiDefaults[54] = new FormatInfoNumeric(FormatID.EMU.ToString(), AllTexts.INF_Format_EMU, FormatUsable.CLCompile, 10000, 0, 10000);
            Pdp.FiDefaults[55] = new FormatInfoBoolean(FormatID.ESR.ToString(), AllTexts.INF_Format_ESR, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[56] = new FormatInfoBoolean(FormatID.ESS.ToString(), AllTexts.INF_Format_ESS, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[57] = new FormatInfoBoolean(FormatID.EVR.ToString(), AllTexts.INF_Format_EVR, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[58] = new FormatInfoBoolean(FormatID.FAZ.ToString(), AllTexts.INF_Format_FAZ, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[59] = new FormatInfoBoolean(FormatID.FNZ.ToString(), AllTexts.INF_Format_FNZ, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[60] = new FormatInfoBoolean(FormatID.FSL.ToString(), AllTexts.INF_Format_FSL, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[61] = new FormatInfoBoolean(FormatID.FTC.ToString(), AllTexts.INF_Format_FTC, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[62] = new FormatInfoBoolean(FormatID.FTL.ToString(), AllTexts.INF_Format_FTL, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[63] = new FormatInfoBoolean(FormatID.FUV.ToString(), AllTexts.INF_Format_FUV, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[64] = new FormatInfoBoolean(FormatID.HAL.ToString(), AllTexts.INF_Format_HAL, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[65] = new FormatInfoNumeric(FormatID.HLS.ToString(), AllTexts.INF_Format_HLS, FormatUsable.TXPrintOnly, 1, 0, 10);
            Pdp.FiDefaults[66] = new FormatInfoBoolean(FormatID.HTN.ToString(), AllTexts.INF_Format_HTN, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[67] = new FormatInfoNumeric(FormatID.IAJ.ToString(), AllTexts.INF_Format_IAJ, FormatUsable.TXPrintOnly, 25, 0, 1000);
            Pdp.FiDefaults[68] = new FormatInfoNumeric(FormatID.IAT.ToString(), AllTexts.INF_Format_IAT, FormatUsable.TXPrintOnly, 28, 0, 1000);
            Pdp.FiDefaults[69] = new FormatInfoNumeric(FormatID.IBF.ToString(), AllTexts.INF_Format_IBF, FormatUsable.TXPrintOnly, 0, 0, 1000);
            Pdp.FiDefaults[70] = new FormatInfoNumeric(FormatID.IBH.ToString(), AllTexts.INF_Format_IBH, FormatUsable.TXPrintOnly, 0, 0, 1000);
            Pdp.FiDefaults[71] = new FormatInfoNumeric(FormatID.IBJ.ToString(), AllTexts.INF_Format_IBJ, FormatUsable.TXPrintOnly, 25, 0, 1000);
            Pdp.FiDefaults[72] = new FormatInfoNumeric(FormatID.IBM.ToString(), AllTexts.INF_Format_IBM, FormatUsable.TXPrintOnly, 0, 0, 1000);
            Pdp.FiDefaults[73] = new FormatInfoNumeric(FormatID.IBR.ToString(), AllTexts.INF_Format_IBR, FormatUsable.TXPrintOnly, 0, 0, 100);
            Pdp.FiDefaults[74] = new FormatInfoNumeric(FormatID.IBT.ToString(), AllTexts.INF_Format_IBT, FormatUsable.TXPrintOnly, 28, 0, 1000);
            Pdp.FiDefaults[75] = new FormatInfoBoolean(FormatID.ICC.ToString(), AllTexts.INF_Format_ICC, FormatUsable.CLExecute, false);
            Pdp.FiDefaults[76] = new FormatInfoNumeric(FormatID.ICT.ToString(), AllTexts.INF_Format_ICT, FormatUsable.ExecuteAndPrint, 0, 0, 3);
            Pdp.FiDefaults[77] = new FormatInfoNumeric(FormatID.IFB.ToString(), AllTexts.INF_Format_IFB, FormatUsable.CLExecute, 0, -10000, 10000);
            Pdp.FiDefaults[78] = new FormatInfoNumeric(FormatID.IFF.ToString(), AllTexts.INF_Format_IFF, FormatUsable.CLExecute, long.MinValue, -10000, 10000);
            Pdp.FiDefaults[79] = new FormatInfoNumeric(FormatID.ILE.ToString(), AllTexts.INF_Format_ILE, FormatUsable.PrintOnly, 0, 0, 100);
            Pdp.FiDefaults[80] = new FormatInfoBoolean(FormatID.ILH.ToString(), AllTexts.INF_Format_ILH, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[81] = new FormatInfoBoolean(FormatID.ILL.ToString(), AllTexts.INF_Format_ILL, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[82] = new FormatInfoBoolean(FormatID.IMB.ToString(), AllTexts.INF_Format_IMB, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[83] = new FormatInfoNumeric(FormatID.IRO.ToString(), AllTexts.INF_Format_IRO, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiDefaults[84] = new FormatInfoBoolean(FormatID.ITB.ToString(), AllTexts.INF_Format_ITB, FormatUsable.ExecuteOnly, true);
            Pdp.FiDefaults[85] = new FormatInfoBoolean(FormatID.ITC.ToString(), AllTexts.INF_Format_ITC, FormatUsable.ExecuteOnly, true);
            Pdp.FiDefaults[86] = new FormatInfoBoolean(FormatID.ITR.ToString(), AllTexts.INF_Format_ITR, FormatUsable.ExecuteOnly, true);
            Pdp.FiDefaults[87] = new FormatInfoBoolean(FormatID.JUX.ToString(), AllTexts.INF_Format_JUX, FormatUsable.Obsolete, false);
            Pdp.FiDefaults[88] = new FormatInfoBoolean(FormatID.KST.ToString(), AllTexts.INF_Format_KST, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[89] = new FormatInfoNumeric(FormatID.LAB.ToString(), AllTexts.INF_Format_LAB, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiDefaults[90] = new FormatInfoNumeric(FormatID.LAH.ToString(), AllTexts.INF_Format_LAH, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiDefaults[91] = new FormatInfoNumeric(FormatID.LBB.ToString(), AllTexts.INF_Format_LBB, FormatUsable.TXPrintOnly, 1, 0, 20);
            Pdp.FiDefaults[92] = new FormatInfoNumeric(FormatID.LBF.ToString(), AllTexts.INF_Format_LBF, FormatUsable.TXPrintOnly, 1, 0, 20);
            Pdp.FiDefaults[93] = new FormatInfoNumeric(FormatID.LBH.ToString(), AllTexts.INF_Format_LBH, FormatUsable.TXPrintOnly, 1, 0, 20);
            Pdp.FiDefaults[94] = new FormatInfoNumeric(FormatID.LBJ.ToString(), AllTexts.INF_Format_LBJ, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiDefaults[95] = new FormatInfoNumeric(FormatID.LBR.ToString(), AllTexts.INF_Format_LBR, FormatUsable.TXPrintOnly, 1, 0, 20);
            Pdp.FiDefaults[96] = new FormatInfoNumeric(FormatID.LBS.ToString(), AllTexts.INF_Format_LBS, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiDefaults[97] = new FormatInfoNumeric(FormatID.LBT.ToString(), AllTexts.INF_Format_LBT, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiDefaults[98] = new FormatInfoNumeric(FormatID.LMA.ToString(), AllTexts.INF_Format_LMA, FormatUsable.PrintOnly, 0, 0, 10000);
            Pdp.FiDefaults[99] = new FormatInfoNumeric(FormatID.LMB.ToString(), AllTexts.INF_Format_LMB, FormatUsable.PrintOnly, 0, 0, 10000);
            Pdp.FiDefaults[100] = new FormatInfoNumeric(FormatID.LPP.ToString(), AllTexts.INF_Format_LPP, FormatUsable.TXPrintOnly, 57, -1, 10000);
            Pdp.FiDefaults[101] = new FormatInfoBoolean(FormatID.LST.ToString(), AllTexts.INF_Format_LST, FormatUsable.CLCompile, true);
            Pdp.FiDefaults[102] = new FormatInfoNumeric(FormatID.MCB.ToString(), AllTexts.INF_Format_MCB, FormatUsable.PrintOnly, 0, 0, 10000);
            Pdp.FiDefaults[103] = new FormatInfoNumeric(FormatID.MCF.ToString(), AllTexts.INF_Format_MCF, FormatUsable.PrintOnly, 0, 0, 10000);
            Pdp.FiDefaults[104] = new FormatInfoNumeric(FormatID.MCM.ToString(), AllTexts.INF_Format_MCM, FormatUsable.PrintOnly, 2, 1, 100);
            Pdp.FiDefaults[105] = new FormatInfoNumeric(FormatID.MCS.ToString(), AllTexts.INF_Format_MCS, FormatUsable.PrintOnly, 0, 0, 10000);
            Pdp.FiDefaults[106] = new FormatInfoNumeric(FormatID.MCT.ToString(), AllTexts.INF_Format_MCT, FormatUsable.PrintOnly, 30, 1, 100);
            Pdp.FiDefaults[107] = new FormatInfoNumeric(FormatID.MDR.ToString(), AllTexts.INF_Format_MDR, FormatUsable.CLExecute, 0, 0, 100);
            Pdp.FiDefaults[108] = new FormatInfoBoolean(FormatID.MED.ToString(), AllTexts.INF_Format_MED, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[109] = new FormatInfoNumeric(FormatID.MMC.ToString(), AllTexts.INF_Format_MMC, FormatUsable.CLPrint, 0, 0, 0);
            Pdp.FiDefaults[110] = new FormatInfoBoolean(FormatID.MOD.ToString(), AllTexts.INF_Format_MOD, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[111] = new FormatInfoNumeric(FormatID.MPS.ToString(), AllTexts.INF_Format_MPS, FormatUsable.PrintOnly, 0, 0, 1000);
            Pdp.FiDefaults[112] = new FormatInfoNumeric(FormatID.MRC.ToString(), AllTexts.INF_Format_MRC, FormatUsable.TXPrintOnly, 0, 0, 100);
            Pdp.FiDefaults[113] = new FormatInfoBoolean(FormatID.MSE.ToString(), AllTexts.INF_Format_MSE, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[114] = new FormatInfoBoolean(FormatID.MWW.ToString(), AllTexts.INF_Format_MWW, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[115] = new FormatInfoBoolean(FormatID.OBJ.ToString(), AllTexts.INF_Format_OBJ, FormatUsable.CLCompile, false);
            Pdp.FiDefaults[116] = new FormatInfoNumeric(FormatID.OFD.ToString(), AllTexts.INF_Format_OFD, FormatUsable.CLExecute, 0, 0, 15);
            Pdp.FiDefaults[117] = new FormatInfoCharacter(FormatID.OFO.ToString(), AllTexts.INF_Format_OFO, FormatUsable.CLExecute, ' ');
            Pdp.FiDefaults[118] = new FormatInfoCharacter(FormatID.OFU.ToString(), AllTexts.INF_Format_OFU, FormatUsable.CLExecute, ' ');
            Pdp.FiDefaults[119] = new FormatInfoBoolean(FormatID.ONO.ToString(), AllTexts.INF_Format_ONO, FormatUsable.TXPrintOnly, true);
            Pdp.FiDefaults[120] = new FormatInfoBoolean(FormatID.PBL.ToString(), AllTexts.INF_Format_PBL, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[121] = new FormatInfoBoolean(FormatID.PBT.ToString(), AllTexts.INF_Format_PBT, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[122] = new FormatInfoBoolean(FormatID.PCB.ToString(), AllTexts.INF_Format_PCB, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[123] = new FormatInfoBoolean(FormatID.PCS.ToString(), AllTexts.INF_Format_PCS, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[124] = new FormatInfoBoolean(FormatID.PCT.ToString(), AllTexts.INF_Format_PCT, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[125] = new FormatInfoBoolean(FormatID.PCZ.ToString(), AllTexts.INF_Format_PCZ, FormatUsable.TXPrintOnly, true);
            Pdp.FiDefaults[126] = new FormatInfoBoolean(FormatID.PEC.ToString(), AllTexts.INF_Format_PEC, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[127] = new FormatInfoBoolean(FormatID.PGN.ToString(), AllTexts.INF_Format_PGN, FormatUsable.TXPrintOnly, true);
            Pdp.FiDefaults[128] = new FormatInfoNumeric(FormatID.PHG.ToString(), AllTexts.INF_Format_PHG, FormatUsable.TXPrintOnly, 1, 0, 3);
            Pdp.FiDefaults[129] = new FormatInfoBoolean(FormatID.PHT.ToString(), AllTexts.INF_Format_PHT, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[130] = new FormatInfoBoolean(FormatID.PLM.ToString(), AllTexts.INF_Format_PLM, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[131] = new FormatInfoBoolean(FormatID.PNL.ToString(), AllTexts.INF_Format_PNL, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[132] = new FormatInfoBoolean(FormatID.PNN.ToString(), AllTexts.INF_Format_PNN, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[133] = new FormatInfoNumeric(FormatID.PNS.ToString(), AllTexts.INF_Format_PNS, FormatUsable.TXPrintOnly, 0, 0, 2);
            Pdp.FiDefaults[134] = new FormatInfoBoolean(FormatID.POP.ToString(), AllTexts.INF_Format_POP, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[135] = new FormatInfoBoolean(FormatID.PRC.ToString(), AllTexts.INF_Format_PRC, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[136] = new FormatInfoNumeric(FormatID.PRO.ToString(), AllTexts.INF_Format_PRO, FormatUsable.TXPrintOnly, 0, 0, 2);
            Pdp.FiDefaults[137] = new FormatInfoNumeric(FormatID.PSD.ToString(), AllTexts.INF_Format_PSD, FormatUsable.PrintOnly, 1, 0, 15);
            Pdp.FiDefaults[138] = new FormatInfoBoolean(FormatID.PSP.ToString(), AllTexts.INF_Format_PSP, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[139] = new FormatInfoBoolean(FormatID.PSV.ToString(), AllTexts.INF_Format_PSV, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[140] = new FormatInfoBoolean(FormatID.PTB.ToString(), AllTexts.INF_Format_PTB, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[141] = new FormatInfoBoolean(FormatID.PTC.ToString(), AllTexts.INF_Format_PTC, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[142] = new FormatInfoBoolean(FormatID.PTP.ToString(), AllTexts.INF_Format_PTP, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[143] = new FormatInfoBoolean(FormatID.PTR.ToString(), AllTexts.INF_Format_PTR, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[144] = new FormatInfoBoolean(FormatID.PUC.ToString(), AllTexts.INF_Format_PUC, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[145] = new FormatInfoBoolean(FormatID.PVT.ToString(), AllTexts.INF_Format_PVT, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[146] = new FormatInfoBoolean(FormatID.RBA.ToString(), AllTexts.INF_Format_RBA, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[147] = new FormatInfoBoolean(FormatID.RBL.ToString(), AllTexts.INF_Format_RBL, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[148] = new FormatInfoNumeric(FormatID.RHW.ToString(), AllTexts.INF_Format_RHW, FormatUsable.TXPrintOnly, 45, 5, 1000);
            Pdp.FiDefaults[149] = new FormatInfoNumeric(FormatID.RLW.ToString(), AllTexts.INF_Format_RLW, FormatUsable.PrintOnly, 30, 5, 1000);
            Pdp.FiDefaults[150] = new FormatInfoNumeric(FormatID.RMN.ToString(), AllTexts.INF_Format_RMN, FormatUsable.TXPrintOnly, 0, 0, 20);
            Pdp.FiDefaults[151] = new FormatInfoNumeric(FormatID.RMX.ToString(), AllTexts.INF_Format_RMX, FormatUsable.TXPrintOnly, 20, 1, 20);
            Pdp.FiDefaults[152] = new FormatInfoBoolean(FormatID.RNA.ToString(), AllTexts.INF_Format_RNA, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[153] = new FormatInfoBoolean(FormatID.RNB.ToString(), AllTexts.INF_Format_RNB, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[154] = new FormatInfoNumeric(FormatID.RNC.ToString(), AllTexts.INF_Format_RNC, FormatUsable.PrintOnly, 0, 0, 1000);
            Pdp.FiDefaults[155] = new FormatInfoNumeric(FormatID.RNI.ToString(), AllTexts.INF_Format_RNI, FormatUsable.TXPrintOnly, 0, 0, 10);
            Pdp.FiDefaults[156] = new FormatInfoNumeric(FormatID.RNK.ToString(), AllTexts.INF_Format_RNK, FormatUsable.PrintOnly, 1, 0, 2);
            Pdp.FiDefaults[157] = new FormatInfoNumeric(FormatID.RNS.ToString(), AllTexts.INF_Format_RNS, FormatUsable.PrintOnly, 0, 0, 2);
            Pdp.FiDefaults[158] = new FormatInfoBoolean(FormatID.RTH.ToString(), AllTexts.INF_Format_RTH, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[159] = new FormatInfoBoolean(FormatID.RTI.ToString(), AllTexts.INF_Format_RTI, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[160] = new FormatInfoBoolean(FormatID.RTT.ToString(), AllTexts.INF_Format_RTT, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[161] = new FormatInfoBoolean(FormatID.RTV.ToString(), AllTexts.INF_Format_RTV, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[162] = new FormatInfoBoolean(FormatID.RWU.ToString(), AllTexts.INF_Format_RWU, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[163] = new FormatInfoBoolean(FormatID.SDV.ToString(), AllTexts.INF_Format_SDV, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[164] = new FormatInfoBoolean(FormatID.SER.ToString(), AllTexts.INF_Format_SER, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[165] = new FormatInfoNumeric(FormatID.SFR.ToString(), AllTexts.INF_Format_SFR, FormatUsable.TXPrintOnly, 100, 1, 10000);
            Pdp.FiDefaults[166] = new FormatInfoNumeric(FormatID.SFX.ToString(), AllTexts.INF_Format_SFX, FormatUsable.TXPrintOnly, 1, 1, 10000);
            // SHG goes to slot 168 and SGP to slot 167 on the next line. Only the index decides
            // placement, so the order of these two statements has no effect.
            Pdp.FiDefaults[168] = new FormatInfoNumeric(FormatID.SHG.ToString(), AllTexts.INF_Format_SHG, FormatUsable.PrintOnly, 11, 0, 13);
            Pdp.FiDefaults[167] = new FormatInfoNumeric(FormatID.SGP.ToString(), AllTexts.INF_Format_SGP, FormatUsable.PrintOnly, 0, 0, 3);
            Pdp.FiDefaults[169] = new FormatInfoNumeric(FormatID.SIG.ToString(), AllTexts.INF_Format_SIG, FormatUsable.PrintOnly, 0, 0, 10);
            Pdp.FiDefaults[170] = new FormatInfoNumeric(FormatID.SLA.ToString(), AllTexts.INF_Format_SLA, FormatUsable.PrintOnly, 95, 50, 101);
            Pdp.FiDefaults[171] = new FormatInfoNumeric(FormatID.SLB.ToString(), AllTexts.INF_Format_SLB, FormatUsable.PrintOnly, 99, 50, 101);
            Pdp.FiDefaults[172] = new FormatInfoNumeric(FormatID.SLC.ToString(), AllTexts.INF_Format_SLC, FormatUsable.PrintOnly, 101, 50, 101);
            Pdp.FiDefaults[173] = new FormatInfoNumeric(FormatID.SLD.ToString(), AllTexts.INF_Format_SLD, FormatUsable.PrintOnly, 101, 50, 101);
            Pdp.FiDefaults[174] = new FormatInfoCharacter(FormatID.SMA.ToString(), AllTexts.INF_Format_SMA, FormatUsable.PrintOnly, '+');
            Pdp.FiDefaults[175] = new FormatInfoCharacter(FormatID.SMB.ToString(), AllTexts.INF_Format_SMB, FormatUsable.PrintOnly, '+');
            Pdp.FiDefaults[176] = new FormatInfoNumeric(FormatID.SMS.ToString(), AllTexts.INF_Format_SMS, FormatUsable.TXPrintOnly, 0, 0, 99);
            Pdp.FiDefaults[177] = new FormatInfoNumeric(FormatID.SPL.ToString(), AllTexts.INF_Format_SPL, FormatUsable.TXPrintOnly, 131, 50, 10000);
            Pdp.FiDefaults[178] = new FormatInfoNumeric(FormatID.SPN.ToString(), AllTexts.INF_Format_SPN, FormatUsable.TXPrintOnly, 0, 0, 10000);
            Pdp.FiDefaults[179] = new FormatInfoBoolean(FormatID.SSQ.ToString(), AllTexts.INF_Format_SSQ, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[180] = new FormatInfoNumeric(FormatID.STN.ToString(), AllTexts.INF_Format_STN, FormatUsable.TXPrintOnly, 0, 0, 10000);
            Pdp.FiDefaults[181] = new FormatInfoBoolean(FormatID.SUM.ToString(), AllTexts.INF_Format_SUM, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[182] = new FormatInfoBoolean(FormatID.TID.ToString(), AllTexts.INF_Format_TID, FormatUsable.TXPrintOnly, true);
            Pdp.FiDefaults[183] = new FormatInfoBoolean(FormatID.TLT.ToString(), AllTexts.INF_Format_TLT, FormatUsable.ExecuteOnly, false);
            Pdp.FiDefaults[184] = new FormatInfoBoolean(FormatID.TOC.ToString(), AllTexts.INF_Format_TOC, FormatUsable.TXPrintOnly, true);
            Pdp.FiDefaults[185] = new FormatInfoBoolean(FormatID.TPC.ToString(), AllTexts.INF_Format_TPC, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[186] = new FormatInfoBoolean(FormatID.TRU.ToString(), AllTexts.INF_Format_TRU, FormatUsable.Obsolete, false);
            Pdp.FiDefaults[187] = new FormatInfoBoolean(FormatID.TTB.ToString(), AllTexts.INF_Format_TTB, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[188] = new FormatInfoBoolean(FormatID.TTF.ToString(), AllTexts.INF_Format_TTF, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[189] = new FormatInfoBoolean(FormatID.TTR.ToString(), AllTexts.INF_Format_TTR, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[190] = new FormatInfoNumeric(FormatID.TTT.ToString(), AllTexts.INF_Format_TTT, FormatUsable.TXPrintOnly, 0, 0, 2);
            Pdp.FiDefaults[191] = new FormatInfoNumeric(FormatID.TTV.ToString(), AllTexts.INF_Format_TTV, FormatUsable.PrintOnly, 1, 0, 5);
            Pdp.FiDefaults[192] = new FormatInfoBoolean(FormatID.UAU.ToString(), AllTexts.INF_Format_UAU, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[193] = new FormatInfoBoolean(FormatID.UCB.ToString(), AllTexts.INF_Format_UCB, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[194] = new FormatInfoBoolean(FormatID.UCH.ToString(), AllTexts.INF_Format_UCH, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[195] = new FormatInfoBoolean(FormatID.UCL.ToString(), AllTexts.INF_Format_UCL, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[196] = new FormatInfoBoolean(FormatID.UCR.ToString(), AllTexts.INF_Format_UCR, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[197] = new FormatInfoBoolean(FormatID.UCS.ToString(), AllTexts.INF_Format_UCS, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[198] = new FormatInfoBoolean(FormatID.UNC.ToString(), AllTexts.INF_Format_UNC, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[199] = new FormatInfoBoolean(FormatID.UNE.ToString(), AllTexts.INF_Format_UNE, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[200] = new FormatInfoBoolean(FormatID.UNO.ToString(), AllTexts.INF_Format_UNO, FormatUsable.TXPrintOnly, true);
            Pdp.FiDefaults[201] = new FormatInfoBoolean(FormatID.UNR.ToString(), AllTexts.INF_Format_UNR, FormatUsable.PrintOnly, true);
            Pdp.FiDefaults[202] = new FormatInfoBoolean(FormatID.UPC.ToString(), AllTexts.INF_Format_UPC, FormatUsable.PrintOnly, false);
            Pdp.FiDefaults[203] = new FormatInfoBoolean(FormatID.URH.ToString(), AllTexts.INF_Format_URH, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[204] = new FormatInfoBoolean(FormatID.URS.ToString(), AllTexts.INF_Format_URS, FormatUsable.TXPrintOnly, false);
            Pdp.FiDefaults[205] = new FormatInfoBoolean(FormatID.UZA.ToString(), AllTexts.INF_Format_UZA, FormatUsable.CLExecute, false);
            Pdp.FiDefaults[206] = new FormatInfoBoolean(FormatID.VNL.ToString(), AllTexts.INF_Format_VNL, FormatUsable.CLExecute, true);
            Pdp.FiDefaults[207] = new FormatInfoBoolean(FormatID.VWL.ToString(), AllTexts.INF_Format_VWL, FormatUsable.CLExecute, true);
            Pdp.FiDefaults[208] = new FormatInfoBoolean(FormatID.WBJ.ToString(), AllTexts.INF_Format_WBJ, FormatUsable.CLCompile, true);
            Pdp.FiDefaults[209] = new FormatInfoBoolean(FormatID.WBP.ToString(), AllTexts.INF_Format_WBP, FormatUsable.Obsolete, false);
            Pdp.FiDefaults[210] = new FormatInfoBoolean(FormatID.WBZ.ToString(), AllTexts.INF_Format_WBZ, FormatUsable.CLCompile, true);
            Pdp.FiDefaults[211] = new FormatInfoBoolean(FormatID.WET.ToString(), AllTexts.INF_Format_WET, FormatUsable.CLCompile, true);
            Pdp.FiDefaults[212] = new FormatInfoBoolean(FormatID.WFS.ToString(), AllTexts.INF_Format_WFS, FormatUsable.CLCompile, true);
            Pdp.FiDefaults[213] = new FormatInfoBoolean(FormatID.WOF.ToString(), AllTexts.INF_Format_WOF, FormatUsable.CLCompile, false);
            Pdp.FiDefaults[214] = new FormatInfoBoolean(FormatID.WRT.ToString(), AllTexts.INF_Format_WRT, FormatUsable.CLCompile, false);
            Pdp.FiDefaults[215] = new FormatInfoBoolean(FormatID.WRV.ToString(), AllTexts.INF_Format_WRV, FormatUsable.CLCompile, false);
            Pdp.FiDefaults[216] = new FormatInfoBoolean(FormatID.WSH.ToString(), AllTexts.INF_Format_WSH, FormatUsable.CLPrint, false);
            Pdp.FiDefaults[217] = new FormatInfoBoolean(FormatID.WST.ToString(), AllTexts.INF_Format_WST, FormatUsable.CLPrint, false);
            Pdp.FiDefaults[218] = new FormatInfoBoolean(FormatID.WVT.ToString(), AllTexts.INF_Format_WVT, FormatUsable.CLCompile, false);
            Pdp.FiDefaults[219] = new FormatInfoBoolean(FormatID.ZBD.ToString(), AllTexts.INF_Format_ZBD, FormatUsable.TXPrintOnly, false);
            // The flags below are set by slot number, so they must stay after the assignments that
            // create those entries. Slot 178 is the SPN entry and 180 the STN entry. If an entry
            // moves to another slot, the number here must change too, or the flag lands on a
            // different entry, or on a null slot and throws NullReferenceException.
            Pdp.FiDefaults[178].NotAllowedInGlobal = true;
            Pdp.FiDefaults[180].NotAllowedInGlobal = true;
            // Slots 84, 85, 86 and 212 hold the ITB, ITC, ITR and WFS entries.
            Pdp.FiDefaults[84].AllowedOnOverlay = true;
            Pdp.FiDefaults[85].AllowedOnOverlay = true;
            Pdp.FiDefaults[86].AllowedOnOverlay = true;
            Pdp.FiDefaults[212].AllowedOnOverlay = true;
            // Slots 149, 31, 51, 49, 47 and 50 hold the RLW, CLW, DPT, DPR, DPA and DPS entries.
            // The order of these six assignments does not matter.
            Pdp.FiDefaults[149].AskForSTP = true;
            Pdp.FiDefaults[31].AskForSTP = true;
            Pdp.FiDefaults[51].AskForSTP = true;
            Pdp.FiDefaults[49].AskForSTP = true;
            Pdp.FiDefaults[47].AskForSTP = true;
            Pdp.FiDefaults[50].AskForSTP = true;
        }
        /// <summary>
        /// Maps name to slot number by walking Pdp.FiDefaults, so it must run after
        /// MakeFormatInfoArray; while FiDefaults is still null, reading Length throws
        /// NullReferenceException. Each call starts a new dictionary, so the map matches the array
        /// only as it stood at the time of the call.
        /// </summary>
        public static void MakeFormatDictionary(ProjectDetailsPortable Pdp)
        {
            Pdp.DictFormats = new Dictionary<string, int>();
            for (int n = 0; n < Pdp.FiDefaults.Length; n++)
            {
                // Null slots, such as slot 0 and any slot past the last assigned index, have no
                // entry and get no key.
                if (Pdp.FiDefaults[n] != null)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so two entries
                    // with the same StrName would stop the build part way through. Example: the
                    // ABF entry at slot 1 adds its StrName mapped to 1.
                    Pdp.DictFormats.Add(Pdp.FiDefaults[n].StrName, n);
                }
            }
        }
                // New info array creation //
        public static FormatInfo[] NewArrayUpdateFromList(FormatInfo[] fiArrayStart, FormatSettingList fsl)
        {
            // Works on a copy, so the slots of fiArrayStart keep their objects, and a null list
            // returns the plain copy. A setting that does not match its slot's kind is skipped
            // silently, because the bool from InfoArrayUpdateFromSetting is ignored here, unlike
            // in FormatArrayUpdateFromList.
            FormatInfo[] fiNew = CopyFormatArray(fiArrayStart);
            if (fsl != null)
            {
                // Settings are applied in list order, so when two settings target the same format,
                // the later one is applied last.
                foreach (FormatSetting fs in fsl)
                {
                    InfoArrayUpdateFromSetting(fiNew, fs);
                }
            }
            return fiNew;
        }
        /// <summary>
        /// Creates a MaxFormats-length array and copies the element references into it from index
        /// 0, giving a new array that shares the same FormatInfo objects. A source shorter than
        /// MaxFormats leaves the tail null, a longer one makes CopyTo throw ArgumentException, and
        /// a null source throws NullReferenceException.
        /// </summary>
        public static FormatInfo[] CopyFormatArray(FormatInfo[] fiArrayToCopy)
        {
            FormatInfo[] fiNew = new FormatInfo[EntryConstants.MaxFormats];
            fiArrayToCopy.CopyTo(fiNew, 0);
            return fiNew;
        }
        /// <summary>
        /// Changes fiToChange in place and reports whether every setting found a slot of the
        /// matching kind. A failing setting does not stop the loop, so the settings after it are
        /// still applied. An empty list returns true. fsl must not be null, since foreach over a
        /// null reference throws NullReferenceException.
        /// </summary>
        public static bool FormatArrayUpdateFromList(FormatInfo[] fiToChange, FormatSettingList fsl)
        {
            bool bUpdateOkay = true;
            foreach (FormatSetting fs in fsl)
            {
                if (!InfoArrayUpdateFromSetting(fiToChange, fs))
                {
                    bUpdateOkay = false;
                }
            }
            return bUpdateOkay;
        }
        /// <summary>
        /// Writes one setting into the slot numbered fs.WhichFormat, which must be a valid index or
        /// IndexOutOfRangeException is thrown. The kinds are tried in the order boolean, numeric,
        /// character, and each branch needs both the setting and the slot to be of that kind. On
        /// success the slot is replaced by what NewValue returns. Returns false and leaves the
        /// array unchanged when no branch matches, e.g. a FormatSettingNumeric aimed at a
        /// FormatInfoBoolean slot, or any setting aimed at the null slot 0.
        /// </summary>
        public static bool InfoArrayUpdateFromSetting(FormatInfo[] fiToChange, FormatSetting fs)
        {
            // Read once and used as the slot index by all three branches.
            int iFormat = fs.WhichFormat;
            {
                // The bare braces limit each pair of cast variables to their block. A boolean
                // setting whose slot is not boolean falls through to the next blocks, where the
                // setting casts give null, and ends at return false.
                FormatSettingBoolean fsBoolean = fs as FormatSettingBoolean;
                if (fsBoolean != null)
                {
                    // The 'as' cast yields null instead of throwing when the slot is null or holds
                    // another kind, and that null is what performs the kind check.
                    FormatInfoBoolean fiBoolean = fiToChange[iFormat] as FormatInfoBoolean;
                    if (fiBoolean != null)
                    {
                        // The slot is reassigned rather than changed through fiBoolean. For an
                        // array from CopyFormatArray, the array it was copied from therefore keeps
                        // its old object in that slot.
                        fiToChange[iFormat] = fiBoolean.NewValue(fsBoolean.ValueBool);
                        return true;
                    }
                }
            }
            {
                FormatSettingNumeric fsNumeric = fs as FormatSettingNumeric;
                if (fsNumeric != null)
                {
                    FormatInfoNumeric fiNumeric = fiToChange[iFormat] as FormatInfoNumeric;
                    if (fiNumeric != null)
                    {
                        // Same replacement as the boolean branch; the setting's long value is
                        // handed to NewValue unchanged.
                        fiToChange[iFormat] = fiNumeric.NewValue(fsNumeric.ValueLong);
                        return true;
                    }
                }
            }
            {
                FormatSettingCharacter fsCharacter = fs as FormatSettingCharacter;
                if (fsCharacter != null)
                {
                    FormatInfoCharacter fiCharacter = fiToChange[iFormat] as FormatInfoCharacter;
                    if (fiCharacter != null)
                    {
                        // Same replacement for character slots, using the setting's char.
                        fiToChange[iFormat] = fiCharacter.NewValue(fsCharacter.ValueChar);
                        return true;
                    }
                }
            }
            return false;
        }
        // Get format value or value
        public static bool? GetFormatValueBoolean(FormatID fid, FormatSettingList fsl)
        {
            // Looks at the list only and never at an array, so null means the list is null, holds
            // no setting for fid, or holds only non-boolean settings for it. A matching setting of
            // another kind does not end the search, so a later boolean setting with the same
            // WhichFormat is still found.
            if(fsl != null)
            {
                foreach(FormatSetting fs in fsl)
                {
                    // Settings are matched by integer only, so lists must store (int)FormatID in
                    // WhichFormat, as AddFormatValueBoolean does.
                    if(fs.WhichFormat == (int)fid)
                    {
                        FormatSettingBoolean fsb = fs as FormatSettingBoolean;
                        if(fsb != null)
                        {
                            return fsb.ValueBool;

                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same lookup as the next overload, with the out flag discarded for callers that need only
        /// the value.
        /// </summary>
        public static bool GetFormatValueBoolean(FormatInfo[] fiArray, FormatID fid, FormatSettingList fsl)
        {
            bool bSetFromList;
            return GetFormatValueBoolean(fiArray, fid, fsl, out bSetFromList);
        }
        /// <summary>
        /// Checks the list first, then the array. The first boolean setting in fsl whose
        /// WhichFormat equals (int)fid wins and sets setFromList to true. Otherwise the value comes
        /// from fiArray and setFromList stays false, because it is cleared before any other work.
        /// </summary>
        public static bool GetFormatValueBoolean(FormatInfo[] fiArray, FormatID fid, FormatSettingList fsl, out bool setFromList)
        {
            setFromList = false;
            if (fsl != null)
            {
                foreach (FormatSetting fs in fsl)
                {
                    if (fs.WhichFormat == (int)fid)
                    {
                        FormatSettingBoolean fsb = fs as FormatSettingBoolean;
                        if (fsb != null)
                        {
                            setFromList = true;
                            return fsb.ValueBool;

                        }
                    }
                }
            }
            // Reached when fsl is null or no boolean setting in it matches.
            return GetFormatValueBoolean(fiArray, fid);
        }
        /// <summary>
        /// Reads slot (int)fid directly. A null slot or one holding another kind gives false, so a
        /// false result does not show whether the format exists. An ID whose integer is past the
        /// array's end throws IndexOutOfRangeException.
        /// </summary>
        public static bool GetFormatValueBoolean(FormatInfo[] fiArray, FormatID fid)
        {
            FormatInfoBoolean fib = fiArray[(int)fid] as FormatInfoBoolean;
            return fib == null ? false : fib.ValueBool;
        }
        /// <summary>
        /// Reads the numeric value (list first, then array) and maps it. Values below 50 or above
        /// 100 give 101.0, exactly 100 gives 99.9, and 50 through 99 are returned unchanged.
        /// Examples: 95 gives 95.0, 100 gives 99.9, 101 gives 101.0, and 0, which is also what a
        /// missing numeric slot yields, gives 101.0.
        /// </summary>
        public static double GetSigValueAsDouble(FormatInfo[] fiArray, FormatID fid, FormatSettingList fsl)
        {
            long iRawValue = GetFormatValueNumeric(fiArray, fid, fsl);
            // Both 50 and 100 count as inside the range here, and 100 gets its own case in the
            // next branch.
            if (iRawValue < 50 || iRawValue > 100)
            {
                return 101.0;
            }
            else if (iRawValue == 100)
            {
                return 99.9;
            }
            else
            {
                return (double)iRawValue;
            }
        }
        /// <summary>
        /// Numeric counterpart of the boolean lookup: the first FormatSettingNumeric in fsl with
        /// WhichFormat equal to (int)fid wins, otherwise the array value is used. There is no out
        /// flag, so a caller cannot tell whether the value came from the list.
        /// </summary>
        public static long GetFormatValueNumeric(FormatInfo[] fiArray, FormatID fid, FormatSettingList fsl)
        {
            if (fsl != null)
            {
                foreach (FormatSetting fs in fsl)
                {
                    // A matching setting of another kind is passed over and the search continues,
                    // as in the boolean getters.
                    if (fs.WhichFormat == (int)fid)
                    {
                        FormatSettingNumeric fsn = fs as FormatSettingNumeric;
                        if (fsn != null)
                        {
                            return fsn.ValueLong;

                        }
                    }
                }
            }
            return GetFormatValueNumeric(fiArray, fid);
        }
        /// <summary>
        /// A null or non-numeric slot gives 0, which cannot be told apart from a stored 0. An ID
        /// past the array's end throws IndexOutOfRangeException.
        /// </summary>
        public static long GetFormatValueNumeric(FormatInfo[] fiArray, FormatID fid)
        {
            FormatInfoNumeric fin = fiArray[(int)fid] as FormatInfoNumeric;
            return fin == null ? 0 : fin.ValueLong;
        }
        // Add or remove format values
        public static void AddFormatValueBoolean(FormatID fid, bool valueBool, FormatSettingList fsl)
        {
            // Sets or adds a boolean override in fsl, and does nothing when the list is null. Only
            // the first setting with a matching WhichFormat is considered. If it is boolean, its
            // value is overwritten in place; if it is another kind, the method returns without
            // changing it or adding a new entry.
            if(fsl != null)
            {
                foreach(FormatSetting fs in fsl)
                {
                    if(fs.WhichFormat == (int)fid)
                    {
                        FormatSettingBoolean fsb = fs as FormatSettingBoolean;
                        if(fsb != null)
                        {
                            fsb.ValueBool = valueBool;
                        }
                        // Returning on the first match also keeps this method from adding a second
                        // setting for a format that already has one.
                        return;
                    }
                }
                // Reached only when no setting matched. The new setting stores the enum's integer
                // as WhichFormat and its ToString() name. Example: on an empty list, calling this
                // with fid and true adds one FormatSettingBoolean for (int)fid, and the getters
                // then return true for fid ahead of the array value.
                FormatSettingBoolean fsNew = new FormatSettingBoolean((int)fid, fid.ToString(), valueBool);
                fsl.Add(fsNew);
            }
            return;
        }
        /// <summary>
        /// Removes the first setting whose WhichFormat equals (int)fid, whatever its kind. A null
        /// list or no match does nothing.
        /// </summary>
        public static void RemoveFormatValue(FormatID fid, FormatSettingList fsl)
        {
            if (fsl != null)
            {
                foreach (FormatSetting fs in fsl)
                {
                    if (fs.WhichFormat == (int)fid)
                    {
                        // The method returns right after Remove, so the loop never advances over
                        // the changed list. Any later setting for the same format stays in the
                        // list.
                        fsl.Remove(fs);
                        return;
                    }
                }
            }
        }
    }
}
